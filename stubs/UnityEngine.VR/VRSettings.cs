// Stand-in for Unity's VR settings and head tracking (UnityEngine.VR): the head's rotation is what the Player turns it to.
namespace UnityEngine.VR
{
    public enum VRNode
    {
        LeftEye,
        RightEye,
        CenterEye,
        Head,
    }

    public static class VRSettings
    {
        public static bool enabled;
        public static float renderScale = 1f;
    }

    public static class InputTracking
    {
        internal static Quaternion head = Quaternion.identity;

        public static Quaternion GetLocalRotation(VRNode _node)
        {
            return head;
        }
    }
}
