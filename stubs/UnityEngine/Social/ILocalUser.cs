// Stand-in for the Unity engine's UnityEngine.SocialPlatforms.ILocalUser (authenticated and Authenticate only).
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}
