// Stand-in for the Unity engine's social API player (UnityEngine.SocialPlatforms.ILocalUser), as PlayGamesPlatform.localUser returns it.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }
}
