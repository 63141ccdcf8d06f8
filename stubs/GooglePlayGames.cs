// Stand-in for the Google Play Games plugin (GooglePlayGames..., Com.Google.Android.Gms...): a sign-in service whose local
// player signs in on the next frame, as a network would answer; the other types the plugin interface files name are bare.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public interface TokenClient { }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform s_instance;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance => s_instance ?? (s_instance = new PlayGamesPlatform());

        // Records for the host: "achievement <id> <progress>", "score <score> <board>", "achievements UI", "leaderboard UI".
        public readonly List<string> Reported = new List<string>();

        readonly LocalPlayer m_user;
        PlayGamesAnswers m_answers;

        PlayGamesPlatform() { m_user = new LocalPlayer(this); }

        // A fresh platform once EngineHost.Reset has cleared Social.Active, as for a new run of the game.
        public static PlayGamesPlatform Activate()
        {
            if (!(Social.Active is PlayGamesPlatform)) s_instance = null;
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => m_user;

        public void SignOut() { m_user.Signed = false; }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // The service refuses reports while the local user is signed out.
            if (m_user.Signed) Reported.Add("achievement " + achievementID + " " + progress);
            callback?.Invoke(m_user.Signed);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (m_user.Signed) Reported.Add("score " + score + " " + board);
            callback?.Invoke(m_user.Signed);
        }

        public void ShowAchievementsUI() { Reported.Add("achievements UI"); }

        public void ShowLeaderboardUI() { Reported.Add("leaderboard UI"); }

        // Runs the answer on the frame after this one, from a small object of its own ("PlayGamesServices").
        internal void AnswerNextFrame(Action answer)
        {
            if (m_answers == null) m_answers = new GameObject("PlayGamesServices").AddComponent<PlayGamesAnswers>();
            m_answers.Pending.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
        }

        class LocalPlayer : ILocalUser
        {
            readonly PlayGamesPlatform m_platform;
            internal bool Signed;
            Texture2D m_image;

            internal LocalPlayer(PlayGamesPlatform platform) { m_platform = platform; }

            public bool authenticated => Signed;
            public string userName => Signed ? "Local Player" : string.Empty;
            public string id => Signed ? "local" : "0";
            public Texture2D image => Signed ? m_image : null;

            public void Authenticate(Action<bool> callback)
            {
                m_platform.AnswerNextFrame(() =>
                {
                    Signed = true;
                    if (m_image == null) m_image = new Texture2D(96, 96);
                    callback?.Invoke(true);
                });
            }
        }
    }

    class PlayGamesAnswers : MonoBehaviour
    {
        internal readonly List<KeyValuePair<int, Action>> Pending = new List<KeyValuePair<int, Action>>();

        void Update()
        {
            List<KeyValuePair<int, Action>> due = Pending.FindAll(p => p.Key < Time.frameCount);
            Pending.RemoveAll(p => p.Key < Time.frameCount);
            foreach (KeyValuePair<int, Action> p in due) p.Value();
        }
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration { }

    public class PlayerStats { }

    public enum CommonStatusCodes { }

    public enum ResponseStatus { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class GoogleApiClient { }

    public class PendingResult<R> { }

    public class Status { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats { }

    public class Stats_LoadPlayerStatsResultObject { }
}
