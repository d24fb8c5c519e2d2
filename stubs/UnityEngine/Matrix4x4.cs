// Stand-in for the Unity engine (UnityEngine): Vector4 and Matrix4x4, the affine matrices of a transform and a component's or object's search into a list.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// This stub has only addition, scaling and the conversions. Unity's Vector4 also has
    /// subtraction, equality, magnitude and Dot.
    /// </summary>
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Vector4 operator +(Vector4 a, Vector4 b) => new Vector4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
        public static Vector4 operator *(Vector4 a, float d) => new Vector4(a.x * d, a.y * d, a.z * d, a.w * d);
        public static implicit operator Vector4(Vector3 v) => new Vector4(v.x, v.y, v.z, 0f);
        public static implicit operator Vector4(Vector2 v) => new Vector4(v.x, v.y, 0f, 0f);
        public static implicit operator Vector3(Vector4 v) => new Vector3(v.x, v.y, v.z);
        public static implicit operator Vector2(Vector4 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
    }

    /// <summary>Kept as four columns. As in Unity, a Vector3 multiplied by it becomes a Vector4 with w = 0, so the translation column does not apply.</summary>
    public struct Matrix4x4
    {
        /// <summary>
        /// Only column storage, multiplication by a Vector4 and MultiplyPoint3x4 exist here.
        /// Unity's Matrix4x4 also has indexers, MultiplyVector, inverse, transpose and the TRS
        /// builders.
        /// </summary>
        readonly Vector4 m_column0, m_column1, m_column2, m_column3;

        internal Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
        {
            m_column0 = column0;
            m_column1 = column1;
            m_column2 = column2;
            m_column3 = column3;
        }

        internal static Matrix4x4 Affine(Vector3 origin, Vector3 xAxis, Vector3 yAxis, Vector3 zAxis)
        {
            return new Matrix4x4(xAxis, yAxis, zAxis, new Vector4(origin.x, origin.y, origin.z, 1f));
        }

        public static Vector4 operator *(Matrix4x4 m, Vector4 v)
        {
            return m.m_column0 * v.x + m.m_column1 * v.y + m.m_column2 * v.z + m.m_column3 * v.w;
        }

        /// <summary>A point, so the translation column applies.</summary>
        public Vector3 MultiplyPoint3x4(Vector3 point)
        {
            return this * new Vector4(point.x, point.y, point.z, 1f);
        }
    }

    public partial class Transform
    {
        public Matrix4x4 localToWorldMatrix
        {
            get { return Matrix4x4.Affine(TransformPoint(Vector3.zero), TransformVector(Vector3.right), TransformVector(Vector3.up), TransformVector(Vector3.forward)); }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Vector3 origin = InverseTransformPoint(Vector3.zero);
                return Matrix4x4.Affine(origin, InverseTransformPoint(Vector3.right) - origin, InverseTransformPoint(Vector3.up) - origin, InverseTransformPoint(Vector3.forward) - origin);
            }
        }
    }

    public partial class Component
    {
        public void GetComponentsInChildren<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>());
        }
    }

    public sealed partial class GameObject
    {
        public void GetComponentsInChildren<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>());
        }
    }
}
