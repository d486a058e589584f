/*
 * Holds one global state machine and registers the game's states from begin to exit on
 * initialization.
 */
using System.StateSystem.State;
using Framework.FSMLite;
using StateSystem.State;
using GameState = System.StateSystem.GameState;

namespace StateSystem
{
    /// <summary>
    /// 全局状态机：注册游戏的每个状态
    /// </summary>
    public class GameStateManager : StateMachineRunner<GameState>
    {
        private static GameStateManager _instance;

        /// <summary>
        /// Created on first access.
        /// </summary>
        public static GameStateManager Instance => _instance ??= new GameStateManager();

        public override void OnInit()
        {
            // AppendState returns the runner so the calls chain. Each call pairs a state class
            // with its GameState value.
            AppendState<StateBegin>(GameState.GameBegin)
                .AppendState<StateCertification>(GameState.GameCertification)
                .AppendState<StateHome>(GameState.GameHome)
                .AppendState<StateRoom>(GameState.GameRoom)
                .AppendState<StateExit>(GameState.GameExit);
        }
    }
}
