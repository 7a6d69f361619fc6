// Stand-in for the Unity engine: colliders and trigger contacts. Each collider is a sphere of its
// radius around its object; when two begin to overlap, both objects' behaviours get OnTriggerEnter.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>Radius of the sphere that stands for the collider's shape.</summary>
        internal virtual float SphereRadius
        {
            get { return 0.5f; }
        }
    }

    public sealed class CapsuleCollider : Collider
    {
        [SerializeField]
        float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override float SphereRadius
        {
            get { return m_Radius; }
        }
    }

    internal static class Physics
    {
        // Pairs that overlapped at the last check.
        static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        /// <summary>Step 7 of a frame: OnTriggerEnter on both sides of each new overlap.</summary>
        internal static void UpdateContacts(List<Component> components)
        {
            List<Collider> colliders = new List<Collider>();
            foreach (Component c in components)
            {
                if (c is Collider col && !col.m_destroyed && col.enabled && col.gameObject.activeInHierarchy)
                    colliders.Add(col);
            }
            Vector3[] centers = new Vector3[colliders.Count];
            float[] radii = new float[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                Transform t = colliders[i].transform;
                Vector3 s = t.lossyScale;
                centers[i] = t.position;
                radii[i] = colliders[i].SphereRadius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }

            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Transform a = colliders[i].transform, b = colliders[j].transform;
                    // Colliders of one body (an object and its children) do not touch each other.
                    if (a.IsChildOf(b) || b.IsChildOf(a))
                        continue;
                    float r = radii[i] + radii[j];
                    if ((centers[i] - centers[j]).sqrMagnitude > r * r)
                        continue;
                    (Collider, Collider) pair = (colliders[i], colliders[j]);
                    touching.Add(pair);
                    if (!s_touching.Contains(pair))
                        entered.Add(pair);
                }
            }
            s_touching = touching;

            foreach ((Collider a, Collider b) in entered)
            {
                SendTriggerEnter(a, b);
                SendTriggerEnter(b, a);
            }
        }

        /// <summary>Like Unity, trigger messages also reach disabled behaviours.</summary>
        static void SendTriggerEnter(Collider self, Collider other)
        {
            if (self.m_destroyed)
                return;
            foreach (Component c in self.gameObject.m_components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_destroyed)
                    continue;
                MethodInfo m = Messages.Find(c.GetType(), "OnTriggerEnter", 1);
                if (m != null)
                    Messages.Invoke(c, m, new object[] { other });
            }
        }

        internal static void Clear()
        {
            s_touching.Clear();
        }
    }
}
