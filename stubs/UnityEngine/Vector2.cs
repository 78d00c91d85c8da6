// Stand-in for the Unity engine's Vector2 and Vector4: 2D and 4D vectors of floats.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        public float x;
        public float y;

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

        public override bool Equals(object other)
        {
            return other is Vector2 && x == ((Vector2)other).x && y == ((Vector2)other).y;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
        #endregion
    }

    [Serializable]
    public struct Vector4
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        public float x;
        public float y;
        public float z;
        public float w;

        public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w);
        }
        #endregion
    }
}
