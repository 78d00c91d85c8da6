// Stand-in for the Unity engine's Camera: draws nothing, but keeps its settings and does the
// projection math between world, viewport and screen points from its Transform.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        private float _aspect = -1f;

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        public RenderTexture targetTexture;
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// The viewport always covers the whole target texture or screen here; Unity scales
        /// pixelWidth and pixelHeight by the camera's rect.
        /// </summary>
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public float aspect
        {
            get { return _aspect > 0f ? _aspect : (float)pixelWidth / pixelHeight; }
            // A value above zero fixes the aspect, and zero or less brings back width over height;
            // Unity restores the automatic aspect through ResetAspect instead.
            set { _aspect = value; }
        }

        // Half the view's height and width at distance 1 (perspective) or at any distance (orthographic).
        private Vector2 HalfExtents(float depth)
        {
            float halfHeight = orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtents(local.z);
            return new Vector3(0.5f + local.x / (2f * half.x), 0.5f + local.y / (2f * half.y), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents(position.z);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }
        #endregion
    }
}
