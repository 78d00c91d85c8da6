// Stand-in for the Unity engine's Bounds and Rect: an axis-aligned box and a 2D rectangle.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        public Vector3 center;
        public Vector3 extents;

        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public override string ToString()
        {
            return "Center: " + center + ", Extents: " + extents;
        }
        #endregion
    }

    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
