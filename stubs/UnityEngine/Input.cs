// Stand-in for the Unity engine's Input, Touch and KeyCode: keys and one pointer fed by the host through Engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
    }

    public static class Input
    {
        #region FIELDS
        private static readonly HashSet<KeyCode> _queuedKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        private static bool _queuedHeld;
        private static Vector3 _queuedPosition;
        private static bool _held;
        private static bool _wasHeld;
        private static Touch _touch;
        #endregion

        #region PROPERTIES
        public static Vector3 mousePosition { get; private set; }

        public static int touchCount
        {
            // The pointer counts as one touch while held and for one frame after release; Unity
            // reports no touches for mouse input on desktop.
            get { return _held || _wasHeld ? 1 : 0; }
        }
        #endregion

        #region METHODS
        public static bool GetKeyDown(KeyCode key)
        {
            return _keysDown.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 is ever down here; Unity also reports the right and middle buttons.
            return button == 0 && _held;
        }

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount)
            {
                throw new System.ArgumentException("Index out of bounds.");
            }
            return _touch;
        }
        #endregion

        #region ENGINE
        internal static void QueueKey(KeyCode key)
        {
            _queuedKeys.Add(key);
        }

        internal static void QueuePointer(bool held, Vector3 position)
        {
            _queuedHeld = held;
            if (held)
            {
                _queuedPosition = position;
            }
        }

        internal static void Advance()
        {
            _keysDown.Clear();
            _keysDown.UnionWith(_queuedKeys);
            _queuedKeys.Clear();
            _wasHeld = _held;
            _held = _queuedHeld;
            mousePosition = _queuedPosition;
            _touch = new Touch { fingerId = 0, position = new Vector2(mousePosition.x, mousePosition.y) };
        }

        internal static void Reset()
        {
            _queuedKeys.Clear();
            _keysDown.Clear();
            _queuedHeld = false;
            _queuedPosition = Vector3.zero;
            _held = false;
            _wasHeld = false;
            mousePosition = Vector3.zero;
            _touch = new Touch();
        }
        #endregion
    }
}
