namespace IcecreamView
{
    /// <summary>
    /// 打开界面时传给模块 OnOpenView 的参数，按位置读取
    /// </summary>
    public class IC_ViewData
    {
        private readonly object[] _msg;

        public IC_ViewData(params object[] msg)
        {
            _msg = msg ?? new object[] { null };
        }

        /// <summary>
        /// The number of values given, null ones included.
        /// </summary>
        public int MsgCount => _msg.Length;

        public T GetValue<T>(int index)
        {
            return (T)_msg[index];
        }
    }
}
