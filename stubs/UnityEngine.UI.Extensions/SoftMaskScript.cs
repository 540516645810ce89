// Stand-in for UI Extensions' SoftMaskScript (UnityEngine.UI.Extensions): an inert component.
namespace UnityEngine.UI.Extensions
{
    public sealed class SoftMaskScript : MonoBehaviour
    {
    }
}
