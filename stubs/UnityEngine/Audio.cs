// Stand-in for the Unity engine's AudioListener, AudioSource and AudioClip: no sound is made; a source keeps its
// settings and plays its clip for the clip's length (for ever when looping).
using System;

namespace UnityEngine
{
    public enum FFTWindow
    {
        Rectangular,
        Triangle,
        Hamming,
        Hanning,
        Blackman,
        BlackmanHarris
    }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        private bool _playing;
        private float _startTime;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool loop;
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public bool isPlaying
        {
            get
            {
                return _playing && clip != null
                    && (loop || pitch == 0f || Time.unscaledTime - _startTime < clip.length / Math.Abs(pitch));
            }
        }

        public void Play()
        {
            _playing = true;
            _startTime = Time.unscaledTime;
        }

        // Nothing is decoded, so the spectrum is that of silence.
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            Array.Clear(samples, 0, samples.Length);
        }
        #endregion
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}
