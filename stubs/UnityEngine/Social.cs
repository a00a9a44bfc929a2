// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the active social platform
// and its local user. There is no sign-in service here: whichever platform is active (the local one, or one a
// plug-in installs, such as Google Play Games), Authenticate answers false. A reset puts the local platform back.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        static Social()
        {
            EngineHost.Resetting += () => active = null;
        }

        public static ISocialPlatform Active
        {
            get
            {
                if (active == null) active = new LocalPlatform();
                return active;
            }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        sealed class LocalPlatform : ISocialPlatform
        {
            readonly ILocalUser user = new LocalUser();

            public ILocalUser localUser { get { return user; } }
        }

        sealed class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback) { callback(false); }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}
