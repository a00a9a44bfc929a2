// Stand-in for the Google Play Games plug-in (GooglePlayGames): Activate installs the platform as Unity's social
// platform (Social.Active), as the plug-in does. There are no Play services here, so signing in fails: its local
// user's Authenticate answers false.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        readonly ILocalUser user = new PlayGamesLocalUser();

        PlayGamesPlatform() { }

        public ILocalUser localUser { get { return user; } }

        public static PlayGamesPlatform Activate()
        {
            PlayGamesPlatform platform = Social.Active as PlayGamesPlatform;
            if (platform == null)
            {
                platform = new PlayGamesPlatform();
                Social.Active = platform;
            }
            return platform;
        }

        sealed class PlayGamesLocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback) { callback(false); }
        }
    }
}
