/*
 * When its GameObject awakes, activates the global game state manager in the GameBegin state.
 */
using System.StateSystem;
using UnityEngine;

namespace System
{
	public class GameSetup : MonoBehaviour
	{
	    private void Awake()
	    {
            global::StateSystem.GameStateManager.Instance.Active(GameState.GameBegin);
        }
	}
}
