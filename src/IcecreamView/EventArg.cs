/*
 * Wraps the values that were sent; a null array becomes empty, and reading past the end or casting
 * to the wrong type throws.
 */
namespace IcecreamView
{
    /// <summary>
    /// 事件参数：发送事件时给出的值，按位置读取
    /// </summary>
    public class EventArg
    {
        private readonly object[] _args;

        public EventArg(object[] args)
        {
            _args = args ?? new object[0];
        }

        public object this[int index] => _args[index];

        public T GetValue<T>(int index)
        {
            return (T)_args[index];
        }
    }
}
