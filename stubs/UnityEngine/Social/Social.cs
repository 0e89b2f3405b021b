// Stand-in for the Unity engine's Social API: no sign-in service, the local user never authenticates.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static readonly ILocalUser s_localUser = new LocalUserStandIn();

        public static ILocalUser localUser
        {
            get { return s_localUser; }
        }

        class LocalUserStandIn : ILocalUser
        {
            public bool authenticated
            {
                get { return false; }
            }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social: no sign-in service, authentication failed.");
                callback?.Invoke(false);
            }
        }
    }
}
