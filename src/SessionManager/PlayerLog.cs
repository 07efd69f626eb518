using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;

namespace SessionManager
{
    /// <summary>A player seen in this session.</summary>
    internal sealed class LoggedPlayer
    {
        public string SteamId;
        /// <summary>The in-game name, which may hold rich-text tags.</summary>
        public string Name;
        /// <summary>The Steam name.</summary>
        public string Nick;
        public DateTime Joined;
        public DateTime Left;
    }

    /// <summary>
    /// Who else is in the session and since when, and who left it and when. A player who comes back
    /// moves from Left to Here again. A new lobby, or Nil, starts the log over.
    /// </summary>
    internal sealed class PlayerLog
    {
        public readonly List<LoggedPlayer> Here = new List<LoggedPlayer>();
        public readonly List<LoggedPlayer> Left = new List<LoggedPlayer>();
        private CSteamID _lobby = CSteamID.Nil;

        public void Update(CSteamID lobby)
        {
            if (lobby != _lobby)
            {
                _lobby = lobby;
                Here.Clear();
                Left.Clear();
            }
            if (lobby == CSteamID.Nil) return;

            var now = DateTime.UtcNow;
            var me = SteamUser.GetSteamID();
            var present = GameSession.Players.Where(p => p.SteamId != me).ToList();

            for (var i = Here.Count - 1; i >= 0; i--)
            {
                var player = Here[i];
                if (present.Any(p => p.SteamId.ToString() == player.SteamId)) continue;
                Here.RemoveAt(i);
                player.Left = now;
                // The latest to leave comes first.
                Left.Insert(0, player);
            }

            foreach (var p in present)
            {
                var id = p.SteamId.ToString();
                var logged = Here.FirstOrDefault(l => l.SteamId == id);
                if (logged != null) { logged.Name = p.Name; continue; }
                Left.RemoveAll(l => l.SteamId == id);
                Here.Add(new LoggedPlayer { SteamId = id, Name = p.Name, Nick = SteamFriends.GetFriendPersonaName(p.SteamId), Joined = now });
            }
        }
    }
}
