// Stand-in for Unity's Camera and Screen (UnityEngine): a plain perspective for the screen and viewport conversions.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>
        /// The first enabled camera of an active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled && go.tag == "MainCamera")
                        return cam;
                }
                return null;
            }
        }

        float HalfHeight()
        {
            return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        float Aspect()
        {
            return (float)Screen.width / Screen.height;
        }

        public Vector3 WorldToViewportPoint(Vector3 _position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (_position - transform.position);
            float h = HalfHeight() * local.z;
            return new Vector3(0.5f + local.x / (2f * h * Aspect()), 0.5f + local.y / (2f * h), local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 _position)
        {
            Vector3 v = WorldToViewportPoint(_position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 _position)
        {
            float x = (_position.x / Screen.width - 0.5f) * 2f * HalfHeight() * Aspect();
            float y = (_position.y / Screen.height - 0.5f) * 2f * HalfHeight();
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }
    }
}
