namespace System.StateSystem
{
    /// <summary>
    /// 游戏的全局状态，由 GameStateManager 运行
    /// </summary>
    public enum GameState
    {
        GameBegin,
        GameCertification,
        GameHome,
        GameRoom,
        GameExit
    }
}
