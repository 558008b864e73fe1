/// <summary>
/// 单例模式
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> : ISingleton where T : new()
{

    protected Singleton()
    {
    }

    public static T instance
    {
        get
        {
           // The first read runs Nested's static constructor, so T is built lazily on first use
           // and then shared.
           return  Nested.instance;
        }
    }

    /// <summary>
    /// 定义一个嵌套类，里面定义一个静态成员变量。
    /// 这样就不会导致加载外层类的时候还没有调用静态构造函数，但是又引用了静态变量的问题
    /// 否则有可能导致两次new变量
    /// </summary>
    class Nested
    {
        internal static readonly T instance;

        public Nested()
        {
        }

        static Nested()
        {
            // Runs once per closed type T, under the runtime's type-initializer guarantee.
            instance = new T();
        }
    }
}
