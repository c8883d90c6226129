// Stand-in for UnityEngine.Transform: the hierarchy and its local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            List<GameObject> before = wasActive ? Engine.ActiveSubtree(gameObject) : null;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = newParent;
            if (newParent != null) newParent.m_children.Add(this);
            // Only position and rotation are carried over. localScale is left unchanged, whereas
            // Unity's SetParent with worldPositionStays also adjusts the local scale to keep the
            // world scale.
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive && !isActive) Engine.OnDeactivated(before);
            else if (!wasActive && isActive) Engine.OnActivated(gameObject);
        }

        public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index) { return m_children[index]; }

        /// <summary>
        /// Matches only direct children by exact name. Unity's Find also accepts a slash-separated
        /// path to deeper descendants, such as "a/b".
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform child in m_children)
                if (child && child.name == n) return child;
            return null;
        }

        public Transform FindChild(string n) { return Find(n); }

        public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir);
        }
    }
}
