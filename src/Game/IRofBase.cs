namespace Game
{
    /// <summary>
    /// 配置表的一行：ReadBody 从 nOffset 读出本行，返回下一行的起点
    /// </summary>
    public interface IRofBase
    {
        int ID { get; }

        int ReadBody(byte[] rData, int nOffset);
    }
}
