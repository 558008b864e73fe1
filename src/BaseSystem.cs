/// <summary>
/// 逻辑基类
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class BaseSystem<T>
{
    protected T control = default(T);

    /// <summary>
    /// Keeps the control object this logic works for.
    /// </summary>
    public BaseSystem(T control)
    {
        this.control = control;
    }
}
