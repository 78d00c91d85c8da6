// Stand-in for the Unity engine's social API player (UnityEngine.SocialPlatforms.ILocalUser), as PlayGamesPlatform.localUser returns it.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}
