/*
 * Lazy singleton where a helper subclass, Tbase, decides how the T instance is made and runs setup
 * once after it exists.
 */
namespace Framework.Utils.SingletonTemplate
{
    /// <summary>
    /// 单例
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class SingletonBase<T, Tbase> where T : new() where Tbase : SingletonBase<T, Tbase>, new()
    {
        protected static Tbase _baseObject;

        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The helper is created first, then builds the instance, and OnInit runs only
                    // after _instance is set, so OnInit can read Instance without creating it
                    // again. The helper stays in _baseObject for later use.
                    _baseObject = new Tbase();
                    _instance = _baseObject.CreateInstance();
                    _baseObject.OnInit();
                }

                return _instance;
            }
        }

        protected virtual T CreateInstance()
        {
            return new T();
        }

        /// <summary>
        /// 每次因string只有一个的关系，此句只在第一次创建时使用
        /// </summary>
        protected virtual void OnInit()
        {
        }
    }
}
