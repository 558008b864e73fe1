/// <summary>
/// Marks the Singleton&lt;T&gt; classes.
/// </summary>
public interface ISingleton
{
}
