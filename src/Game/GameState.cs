namespace Game
{
    /// <summary>
    /// 房间内的游戏状态，由 RoomManager.SetGameState 切换
    /// </summary>
    public enum GameState
    {
        StartGame,
        Gaming,
        PauseGame,
        RevertGame,
        OverGame,
        ExitGame
    }
}
