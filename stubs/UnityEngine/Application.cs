// Stand-in for Unity's Application: data paths under data/, scenes loaded by name.
namespace UnityEngine
{
    public static class Application
    {
        internal static void RunPendingLoads() { }
    }
}
