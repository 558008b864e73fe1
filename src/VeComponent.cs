// VeComponent is the namespace some files name the keyed collections under; its types are the
// global ones.
namespace VeComponent
{
    public abstract class CollectionSingleton<T1, T2, T3> : global::CollectionSingleton<T1, T2, T3> where T1 : new() where T2 : class, new()
    {
    }
}
