// Stand-in for the Unity engine's Color, Gradient and its keys: RGBA colours and a colour ramp
// evaluated by linear blending between keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Color
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        public float r;
        public float g;
        public float b;
        public float a;

        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
        public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        /// <summary>
        /// Compares exactly, unlike Unity, whose == treats two colours as equal when they are
        /// within a tiny distance of each other; Equals is exact in both.
        /// </summary>
        public static bool operator ==(Color a, Color b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }
        public static bool operator !=(Color a, Color b) { return !(a == b); }

        public override bool Equals(object other)
        {
            return other is Color && this == (Color)other;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(r, g, b, a);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
        #endregion
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        private GradientColorKey[] _colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] _alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            _colorKeys = (GradientColorKey[])colorKeys.Clone();
            _alphaKeys = (GradientAlphaKey[])alphaKeys.Clone();
            Array.Sort(_colorKeys, (p, q) => p.time.CompareTo(q.time));
            Array.Sort(_alphaKeys, (p, q) => p.time.CompareTo(q.time));
        }

        /// <summary>
        /// Always blends linearly between the two keys around the time; Unity's Gradient also has a
        /// Fixed mode that steps from key to key, which this class does not offer.
        /// </summary>
        public Color Evaluate(float time)
        {
            Color result = Color.white;
            int i = 1;
            if (_colorKeys.Length > 0)
            {
                while (i < _colorKeys.Length && _colorKeys[i].time < time)
                {
                    i++;
                }
                result = i >= _colorKeys.Length ? _colorKeys[i - 1].color
                    : Color.Lerp(_colorKeys[i - 1].color, _colorKeys[i].color, Blend(_colorKeys[i - 1].time, _colorKeys[i].time, time));
            }
            i = 1;
            if (_alphaKeys.Length > 0)
            {
                while (i < _alphaKeys.Length && _alphaKeys[i].time < time)
                {
                    i++;
                }
                result.a = i >= _alphaKeys.Length ? _alphaKeys[i - 1].alpha
                    : Mathf.Lerp(_alphaKeys[i - 1].alpha, _alphaKeys[i].alpha, Blend(_alphaKeys[i - 1].time, _alphaKeys[i].time, time));
            }
            return result;
        }

        private static float Blend(float from, float to, float time)
        {
            return to > from ? Mathf.Clamp01((time - from) / (to - from)) : 1f;
        }
        #endregion
    }
}
