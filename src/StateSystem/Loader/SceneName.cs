namespace StateSystem.Loader
{
    /// <summary>
    /// 场景名，对应 Assets/GameRes/Scenes/ 下的场景文件
    /// </summary>
    public enum SceneName
    {
        GameScene
    }
}
