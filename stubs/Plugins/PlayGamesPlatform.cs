// Stands in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi) and the
// Social API that it becomes the platform of (UnityEngine.Social): sign-in as PLAYGAMES_PLAYER
// (fails when offline), scores and achievements kept in playgames.txt in the data folder,
// LoadScores/LoadUsers answered from that file, Show*UI printed to the console.
// Real-time rooms are in RealTimeMultiplayerClient.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>Unity's Social API; Play Games is the active platform (PlayGamesPlatform.Activate).</summary>
    public static class Social
    {
        public static ILocalUser localUser => GooglePlayGames.PlayGamesPlatform.Instance.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, board, callback);
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) => GooglePlayGames.PlayGamesPlatform.Instance.LoadUsers(userIDs, callback);
        public static void ShowAchievementsUI() => GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }
}

namespace GooglePlayGames
{
    public class PlayGamesUserProfile : IUserProfile
    {
        Texture2D picture;
        internal PlayGamesUserProfile(string id, string name) { this.id = id; userName = name; }
        public string id { get; }
        public string userName { get; }
        /// <summary>No picture service here: every profile has a blank image.</summary>
        public Texture2D image => picture ??= new Texture2D(96, 96);
        /// <summary>No avatar is hosted here, so there is no URL.</summary>
        public string AvatarURL => string.Empty;
    }

    public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
    {
        internal PlayGamesLocalUser(string id, string name) : base(id, name) { }
        public void Authenticate(Action<bool> callback) => PlayGamesPlatform.Instance.Authenticate(callback);
    }

    public class PlayGamesScore : IScore
    {
        internal PlayGamesScore(string userID, long value) { this.userID = userID; this.value = value; }
        public string userID { get; }
        public long value { get; }
    }

    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        /// <summary>
        /// Not part of the plug-in: it calls Drop on the real-time client and forgets the instance,
        /// so the next Instance is a fresh one that is signed out.
        /// </summary>
        internal static void ResetStandIn() { instance?.RealTime.Drop(); instance = null; }

        readonly PlayGamesLocalUser user;
        bool authenticated;
        PlayGamesClientConfiguration configuration;

        PlayGamesPlatform()
        {
            // The player's id and display name are both this one string, whereas Play Games
            // assigns its own id.
            string name = Environment.GetEnvironmentVariable("PLAYGAMES_PLAYER");
            if (string.IsNullOrEmpty(name)) name = "Player";
            user = new PlayGamesLocalUser(name, name);
            RealTime = new RealTimeMultiplayerClient();
        }

        /// <summary>Makes Play Games the Social platform (Social forwards to Instance).</summary>
        public static PlayGamesPlatform Activate() => Instance;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance.configuration = configuration;

        public ILocalUser localUser => user;
        public RealTimeMultiplayerClient RealTime { get; }
        internal PlayGamesLocalUser User => user;

        public bool IsAuthenticated() => authenticated;
        public string GetUserId() => authenticated ? user.id : null;
        public void SignOut() { authenticated = false; Debug.Log("Play Games: signed out"); }

        internal void Authenticate(Action<bool> callback)
        {
            // Sign-in succeeds whenever Unity reports any network reachability; no account is
            // asked for.
            bool online = Application.internetReachability != NetworkReachability.NotReachable;
            Engine.Post(() =>
            {
                authenticated = online;
                if (online)
                {
                    var data = PlayGamesData.Load();
                    data.players[user.id] = user.userName;
                    data.Save();
                }
                Debug.Log(online ? "Play Games: signed in as " + user.userName : "Play Games: sign-in failed (offline)");
                callback?.Invoke(online);
            });
        }

        internal void ReportScore(long score, string board, Action<bool> callback)
        {
            // When signed out, nothing is saved and the callback gets false; otherwise only a
            // higher score replaces the stored one.
            bool ok = authenticated;
            if (ok)
            {
                var data = PlayGamesData.Load();
                var key = (board, user.id);
                if (!data.scores.TryGetValue(key, out long best) || score > best) data.scores[key] = score;
                data.Save();
            }
            Engine.Post(() => callback?.Invoke(ok));
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = authenticated;
            if (ok)
            {
                var data = PlayGamesData.Load();
                var key = (achievementID, user.id);
                if (!data.achievements.TryGetValue(key, out double had) || progress > had) data.achievements[key] = Math.Min(progress, 100.0);
                data.Save();
            }
            Engine.Post(() => callback?.Invoke(ok));
        }

        /// <summary>Player centred: the rowCount entries around the player (the top ones if the
        /// player has no score), best first.</summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            // start, collection and timeSpan are ignored; every call gives the player-centred,
            // all-time view of the file.
            var board = PlayGamesData.Load().Board(leaderboardId);
            int at = Math.Max(0, board.FindIndex(s => s.userID == user.id));
            // For example, with 10 scores and rowCount 4, a player at index 6 gives first = max(0,
            // min(4, 6)) = 4, so rows 4 to 7. At index 9 the min clamps first to 6, giving rows 6
            // to 9. A player with no score has a FindIndex of -1, which is raised to 0, so the
            // rows are 0 to 3.
            int first = Math.Max(0, Math.Min(at - rowCount / 2, board.Count - rowCount));
            IScore[] rows = board.Skip(first).Take(rowCount).Select(s => (IScore)s).ToArray();
            Engine.Post(() => callback?.Invoke(new LeaderboardScoreData(rows)));
        }

        /// <summary>Answers the profiles of the ids known in the file (players signed in here or met in a room).</summary>
        internal void LoadUsers(string[] ids, Action<IUserProfile[]> callback)
        {
            var data = PlayGamesData.Load();
            // Unknown and null ids are dropped, so the array can be shorter than ids; its order
            // follows ids.
            IUserProfile[] found = ids.Where(id => id != null && data.players.ContainsKey(id))
                .Select(id => (IUserProfile)new PlayGamesUserProfile(id, data.players[id])).ToArray();
            Engine.Post(() => callback?.Invoke(found));
        }

        internal void RememberPlayer(string id, string name)
        {
            var data = PlayGamesData.Load();
            data.players[id] = name;
            data.Save();
        }

        internal void ShowLeaderboardUI()
        {
            var data = PlayGamesData.Load();
            // The boards are printed to the console instead of the plug-in's overlay, and only
            // boards with at least one score are listed.
            var boards = data.scores.Keys.Select(k => k.Item1).Distinct().OrderBy(b => b, StringComparer.Ordinal).ToList();
            Debug.Log("Leaderboards" + (boards.Count == 0 ? ": no scores yet" : ":"));
            foreach (string b in boards)
            {
                Debug.Log("  " + b);
                int rank = 1;
                foreach (var s in data.Board(b))
                    Debug.Log("    " + rank++ + ". " + (data.players.TryGetValue(s.userID, out string n) ? n : s.userID) + "  " + s.value);
            }
        }

        internal void ShowAchievementsUI()
        {
            var mine = PlayGamesData.Load().achievements.Where(a => a.Key.Item2 == user.id).OrderBy(a => a.Key.Item1, StringComparer.Ordinal).ToList();
            Debug.Log("Achievements of " + user.userName + (mine.Count == 0 ? ": none yet" : ":"));
            foreach (var a in mine)
                Debug.Log("  " + a.Key.Item1 + "  " + (a.Value >= 100.0 ? "unlocked" : a.Value.ToString("0.#", CultureInfo.InvariantCulture) + "%"));
        }
    }

    /// <summary>playgames.txt in the data folder, one tab-separated record a line:
    /// player id name / score board playerId value / achievement id playerId progress.</summary>
    class PlayGamesData
    {
        public readonly Dictionary<string, string> players = new Dictionary<string, string>();
        public readonly Dictionary<(string, string), long> scores = new Dictionary<(string, string), long>();
        public readonly Dictionary<(string, string), double> achievements = new Dictionary<(string, string), double>();

        static string FilePath => Path.Combine(Application.persistentDataPath, "playgames.txt");
        static string Clean(string s) => (s ?? string.Empty).Replace('\t', ' ').Replace('\n', ' ').Replace('\r', ' ');

        public static PlayGamesData Load()
        {
            var d = new PlayGamesData();
            if (!File.Exists(FilePath)) return d;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] f = line.Split('\t');
                if (f[0] == "player" && f.Length == 3) d.players[f[1]] = f[2];
                else if (f[0] == "score" && f.Length == 4 && long.TryParse(f[3], out long v)) d.scores[(f[1], f[2])] = v;
                else if (f[0] == "achievement" && f.Length == 4 && double.TryParse(f[3], NumberStyles.Float, CultureInfo.InvariantCulture, out double p))
                    d.achievements[(f[1], f[2])] = p;
            }
            return d;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            var lines = new List<string>();
            lines.AddRange(players.Select(p => "player\t" + Clean(p.Key) + "\t" + Clean(p.Value)));
            lines.AddRange(scores.Select(s => "score\t" + Clean(s.Key.Item1) + "\t" + Clean(s.Key.Item2) + "\t" + s.Value));
            lines.AddRange(achievements.Select(a => "achievement\t" + Clean(a.Key.Item1) + "\t" + Clean(a.Key.Item2) + "\t" + a.Value.ToString(CultureInfo.InvariantCulture)));
            File.WriteAllLines(FilePath, lines);
        }

        /// <summary>The board's scores, best first (ties: player id).</summary>
        public List<PlayGamesScore> Board(string board) => scores.Where(s => s.Key.Item1 == board)
            .OrderByDescending(s => s.Value).ThenBy(s => s.Key.Item2, StringComparer.Ordinal)
            .Select(s => new PlayGamesScore(s.Key.Item2, s.Value)).ToList();
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { PlayerCentered }
    public enum LeaderboardCollection { Public }
    public enum LeaderboardTimeSpan { AllTime }

    public class LeaderboardScoreData
    {
        internal LeaderboardScoreData(IScore[] scores) { Scores = scores; }
        public IScore[] Scores { get; }
    }

    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

    public class PlayGamesClientConfiguration
    {
        /// <summary>Kept as configured; no invitation ever arrives here (GetAllInvitations: none).</summary>
        internal InvitationReceivedDelegate InvitationDelegate { get; private set; }

        public class Builder
        {
            InvitationReceivedDelegate invitationDelegate;
            public Builder WithInvitationDelegate(InvitationReceivedDelegate d) { invitationDelegate = d; return this; }
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { InvitationDelegate = invitationDelegate };
        }
    }
}
