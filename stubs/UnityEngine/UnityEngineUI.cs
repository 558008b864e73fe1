// The namespaces UnityEngine.UI and UnityEngine.Events: src names them in `using` directives only
// (StateRankView.cs, RoomPlayerInfoMenuView.cs) and uses nothing from them; each holds one type so that
// the namespace exists.
namespace UnityEngine.UI
{
    /// <summary>Unity UI's text: holds its text.</summary>
    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
