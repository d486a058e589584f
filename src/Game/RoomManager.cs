/*
 * Tracks whether a room session is in play and whether the room is locked, driven by game states
 * passed to SetGameState. JoinGame registers a per-frame updater; exiting removes it and sends the
 * game state manager back to the home state. StartGame sends an event and then re-enters
 * SetGameState to mark play as running.
 */
using System;
using Framework.Utils.SingletonTemplate;
using UnityEngine.SceneManagement;
using IcecreamView;
using System.StateSystem;
using Framework.Audio;
using Framework.Timer;

namespace Game
{
    public class RoomManager : MgrBase<RoomManager>
    {
        public bool HasGaming { get; private set; }
        public bool HasLock { get; private set; }
        public void JoinGame()
        {
            GameUpdateMgr.Instance.AddUpdater(DoUpdate);
        }


        void OnExitGame()
        {
            GameUpdateMgr.Instance.RemoveUpdater(DoUpdate);
            StateSystem.GameStateManager.Instance.OpenState(System.StateSystem.GameState.GameHome);

        }

        /// <summary>
        /// Only StartGame and ExitGame do more than set HasGaming; pause, revert and over states
        /// just mark play as stopped, and any other value leaves both flags untouched.
        /// </summary>
        public void SetGameState(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.StartGame:
                    StartGame();
                    break;
                case GameState.Gaming:
                    HasGaming = true;
                    break;
                case GameState.PauseGame:
                    HasGaming = false;
                    break;
                case GameState.RevertGame:
                    HasGaming = false;
                    break;
                case GameState.OverGame:
                    HasGaming = false;
                    break;
                case GameState.ExitGame:
                    HasGaming = false;
                    // Exiting stops play, locks the room (only UnLock clears the lock) and leaves it,
                    // which removes the updater added on join.
                    Lock();
                    OnExitGame();
                    break;
            }

        }
        void DoUpdate()
        {
        }
        /// <summary>
        /// The event is sent while HasGaming still holds its previous value; the recursive call
        /// with Gaming then sets it to true.
        /// </summary>
        void StartGame()
        {
            EventManager.Instance.SendEvent(100002);
            SetGameState(GameState.Gaming);
        }
        protected override void OnCreateMgr()
        {
        }

        /// <summary>
        /// True only while the game state manager's current state is GameRoom.
        /// </summary>
        protected override bool InstanceHook()
        {
            return StateSystem.GameStateManager.Instance.CurrentState==System.StateSystem.GameState.GameRoom;
        }


        public void Vibrator(VibratorScale vibratorScale)
        {
            GameManager.Instance.Vibrator(vibratorScale);
        }
        public void Lock()
        {
            HasLock = true;
        }
        public void UnLock()
        {
            HasLock = false;
        }
    }
}
