/*
 * On entry, releases the save system's data and then quits the application; on exit it does
 * nothing.
 */
using Framework.FSMLite;
using Framework.Save;
using Framework.Utils.SingletonTemplate;
using UnityEngine;

namespace System.StateSystem.State
{
    public class StateExit : StateMachine<GameState>
    {
        protected override void OnEnter(params object[] args)
        {
            SingletonBase<SaveControl<SaveData>, SaveManager>.Instance.Release();
            Application.Quit();
        }

        protected override void OnExit()
        {
        }
    }

}
