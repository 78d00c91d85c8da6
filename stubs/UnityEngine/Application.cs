// Stand-in for the Unity engine's Application and the enums it reports: platform, language and
// network reachability are set by the host; Quit and OpenURL print what they do.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum SystemLanguage
    {
        Chinese,
        Dutch,
        English,
        French,
        German,
        Italian,
        Japanese,
        Portuguese,
        Russian,
        Spanish,
        Unknown
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        private static string _persistentDataPath = Path.Combine(Path.GetTempPath(), "Ixrito");

        /// <summary>
        /// Settable here by the host, while in Unity these are read-only and reported by the
        /// device.
        /// </summary>
        public static RuntimePlatform platform { get; set; }
        public static SystemLanguage systemLanguage { get; set; }
        public static NetworkReachability internetReachability { get; set; }
        public static bool HasQuit;

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            // Settable in this stub; in Unity persistentDataPath is read-only.
            set { _persistentDataPath = value; }
        }
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        static Application()
        {
            Reset();
        }

        internal static void Reset()
        {
            platform = RuntimePlatform.Android;
            systemLanguage = SystemLanguage.English;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            HasQuit = false;
        }

        /// <summary>
        /// Only prints and sets HasQuit; Unity's Quit ends the player.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("Application.Quit()");
            HasQuit = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }
        #endregion
    }
}
