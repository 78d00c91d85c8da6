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
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// This stub has no == or arithmetic operators, which Unity's Vector2 has.
        /// </summary>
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
