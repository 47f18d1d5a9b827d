// Stand-in for the Unity engine: the transform hierarchy. Poses are real math; nothing is drawn.
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform m_parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        /// <summary>
        /// Only position and rotation are restored here; the local scale is left as it was, unlike
        /// Unity, which also adjusts it to keep the world scale.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var p = position;
            var r = rotation;
            m_parent?.children.Remove(this);
            m_parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }

        public Matrix4x4 localToWorldMatrix => new Matrix4x4
        {
            m = N.Matrix4x4.CreateScale(localScale) * N.Matrix4x4.CreateFromQuaternion(localRotation)
                * N.Matrix4x4.CreateTranslation(localPosition) * (parent ? parent.localToWorldMatrix.m : N.Matrix4x4.Identity)
        };

        public Vector3 position
        {
            get { return parent ? parent.localToWorldMatrix.MultiplyPoint(localPosition) : localPosition; }
            set
            {
                N.Matrix4x4.Invert(parent ? parent.localToWorldMatrix.m : N.Matrix4x4.Identity, out var toLocal);
                localPosition = N.Vector3.Transform(value, toLocal);
            }
        }

        public Quaternion rotation
        {
            get { return parent ? parent.rotation * localRotation : localRotation; }
            set { localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value; }
        }

        /// <summary>
        /// Set-only in this stub; Unity also has a getter.
        /// </summary>
        public Vector3 localEulerAngles
        {
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }
    }

    public class RectTransform : Transform
    {
    }
}
