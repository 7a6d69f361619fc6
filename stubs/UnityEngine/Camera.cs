// Stand-in for the Unity engine: Camera with a plain perspective (or orthographic) projection
// onto a Screen.width x Screen.height screen.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField]
        float m_FieldOfView = 60f;
        [SerializeField]
        bool m_Orthographic;
        [SerializeField]
        float m_OrthographicSize = 5f;
        [SerializeField]
        float m_NearClipPlane = 0.3f;
        [SerializeField]
        float m_FarClipPlane = 1000f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera cam = (Camera)o;
                    if (cam.enabled && cam.CompareTag("MainCamera"))
                        return cam;
                }
                return null;
            }
        }

        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public float nearClipPlane
        {
            get { return m_NearClipPlane; }
            set { m_NearClipPlane = value; }
        }

        public float farClipPlane
        {
            get { return m_FarClipPlane; }
            set { m_FarClipPlane = value; }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        /// <summary>World units per pixel at the given depth in front of the camera.</summary>
        float UnitsPerPixel(float depth)
        {
            float halfHeight = m_Orthographic ? m_OrthographicSize : depth * System.MathF.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            return halfHeight / (pixelHeight * 0.5f);
        }

        /// <summary>Pixels from the lower left corner; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float scale = UnitsPerPixel(local.z);
            if (scale == 0f)
                return new Vector3(pixelWidth * 0.5f, pixelHeight * 0.5f, local.z);
            return new Vector3(pixelWidth * 0.5f + local.x / scale, pixelHeight * 0.5f + local.y / scale, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float scale = UnitsPerPixel(position.z);
            Vector3 local = new Vector3((position.x - pixelWidth * 0.5f) * scale, (position.y - pixelHeight * 0.5f) * scale, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
