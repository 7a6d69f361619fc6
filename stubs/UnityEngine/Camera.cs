// Stand-in for the Unity engine: Camera with a plain perspective projection (60 degrees high)
// onto a Screen.width x Screen.height screen.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        const float FieldOfView = 60f;
        internal const float NearClipPlane = 0.3f;

        // Every camera made, so main need not search the whole world each call (Unity keeps it at hand).
        static readonly System.Collections.Generic.List<Camera> s_cameras = new System.Collections.Generic.List<Camera>();

        public Camera()
        {
            s_cameras.RemoveAll(c => c.m_destroyed);
            s_cameras.Add(this);
        }

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera cam in s_cameras)
                {
                    if (!cam.m_destroyed && !cam.gameObject.m_isAsset && cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.tag == "MainCamera")
                        return cam;
                }
                return null;
            }
        }

        /// <summary>World units per pixel at the given depth in front of the camera.</summary>
        static float UnitsPerPixel(float depth)
        {
            return depth * System.MathF.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad) / (Screen.height * 0.5f);
        }

        /// <summary>Pixels from the lower left corner; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float scale = UnitsPerPixel(local.z);
            if (scale == 0f)
                return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, local.z);
            return new Vector3(Screen.width * 0.5f + local.x / scale, Screen.height * 0.5f + local.y / scale, local.z);
        }

        internal Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float scale = UnitsPerPixel(position.z);
            Vector3 local = new Vector3((position.x - Screen.width * 0.5f) * scale, (position.y - Screen.height * 0.5f) * scale, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
