/*
 * A game state that switches the runner to GameHome as soon as it is entered. A certification
 * result with code 500 does the same, and any other code is ignored.
 */
using Framework.Asset;
using Framework.FSMLite;
using UnityEngine;

namespace System.StateSystem.State
{
    public class StateCertification : StateMachine<GameState>
    {
        public bool useTimeLimit = true;
        public bool usePaymentLimit = true;
        public bool showSwitchAccount = true;

        protected override async void OnEnter(params object[] args)
        {
            EnterGame();
        }

        void OnCertification(int code, string errorMsg)
        {
            if (code == 500)
            {
                EnterGame();
                return;
            }
        }

        protected override void OnExit()
        {
        }

        protected void EnterGame()
        {
            Debug.Log("开始进入游戏");
            stateMachineRunner.OpenState(GameState.GameHome);
        }
    }

}
