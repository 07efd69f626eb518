/*
 * Registers the session console commands in the shared table and turns their words into calls on
 * the manager window. Each host-only command first goes through Host, which yields either the
 * manager or a ready error line. Player arguments are joined back into one string and resolved by
 * Find against those present, or for ban also those who left lately. Replies are single lines: a
 * leading "!" marks an error, "~" an empty report, and manager status text passes through Plain.
 * Completion callbacks get the index of the word being typed and offer names, ban lengths or
 * banned names, or null for nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OnTogetherMods.Shared;
using Steamworks;
using HarmonyLib;

namespace SessionManager
{
    // The console commands this mod adds; they all act on the current session.
    internal static class ShellCommands
    {
        public static void Register()
        {
            const string Mod = "Session Manager";
            ShellLink.Add("kick", Mod, "kick <player>", "Host only: sends a player out of your session. They can join again (ban stops that).", Kick, (args, next) => next == 0 ? Names(Here()) : null);
            // Second word completes to the ban lengths; first word to visible names of players
            // present or recently left.
            ShellLink.Add("ban", Mod, "ban <player> [1h | 1d | 1w | forever]", "Host only: bans a player from your session (also one who just left) for an hour, a day (if you don't say), a week or for good, and sends them out. unban lets them back.", Ban,
                (args, next) => next == 1 ? Lengths : next == 0 ? Names(Here().Concat(Left())) : null);
            ShellLink.Add("unban", Mod, "unban <player>", "Host only: takes a player off your ban list. bans lists it.", Unban, (args, next) => next == 0 ? BanList().Select(b => b.name).ToArray() : null);
            ShellLink.Add("bans", Mod, "bans", "Lists your ban list.", args => ListBans(), null);
            ShellLink.Add("lock", Mod, "lock", "Host only: turns away anyone new (the session leaves the session list) until unlock.", args => Lock(true), null);
            ShellLink.Add("unlock", Mod, "unlock", "Host only: lets new players join again.", args => Lock(false), null);
            ShellLink.Add("rename", Mod, "rename <new name>", "Host only: renames your session. Colour tags work, like in Name Designer.", Rename, null);
            ShellLink.Add("cap", Mod, "cap <players>", "Host only: how many players can be in your session.", Cap, null);
        }

        // The manager window, if you're in a world and hosting it; otherwise why not.
        private static ManagerWindow Host(out string why)
        {
            var manager = ManagerWindow.Instance;
            why = null;
            // The world check comes first, so someone outside a world gets the join message even
            // when a manager exists.
            if (manager == null || !Game.InWorld) { why = "! Join a world first."; return null; }
            if (!manager.Hosting) { why = "! Only the session's host can do that."; return null; }
            return manager;
        }

        private static string Kick(string[] args)
        {
            var manager = Host(out var why);
            if (manager == null) return why;
            // Arguments are rejoined with spaces, so "kick Big Tom" looks for "Big Tom".
            var player = Find(Here(), string.Join(" ", args), "in your session", out why);
            return player == null ? why : Plain(manager.CommandKick(player));
        }

        private static string Ban(string[] args)
        {
            var manager = Host(out var why);
            if (manager == null) return why;
            if (args.Length == 0) return "! Usage: ban <player> [1h | 1d | 1w | forever]";
            // Index 1 matches the position of "1d" in Lengths and what Length returns for it.
            var length = 1; // a day, the same as 1d
            var name = args.ToList();
            // Example: "ban Big Tom 1w" gives 2 and the name "Big Tom". "ban 1w" alone keeps 1w as
            // the name, since a lone word is never taken as a length. A last word such as "day" is
            // always read as a length when more words come before it.
            var i = Length(name[name.Count - 1]);
            if (i >= 0 && name.Count > 1) { length = i; name.RemoveAt(name.Count - 1); }
            var target = Find(Here().Concat(Left()), string.Join(" ", name), "here (or here lately)", out why);
            if (target == null) return why;
            // Only InvalidOperationException is caught; its message becomes an error line.
            try { return Plain(manager.CommandBan(target, length)); }
            catch (InvalidOperationException e) { return "! " + e.Message + "."; } // the list is full
        }

        // The name or the Steam ID the ban list shows for them: exact first, then the unique prefix.
        private static string Unban(string[] args)
        {
            var manager = Host(out var why);
            if (manager == null) return why;
            var typed = string.Join(" ", args);
            var bans = BanList();
            // Checked before matching, so an empty list answers this whatever was typed.
            if (bans.Count == 0) return "~ Nobody is banned.";
            // First pass: exact Steam ID or case-insensitive name; second pass: name prefix. With
            // an empty argument every name passes the prefix test, so a single ban is lifted and
            // several give the match count.
            var matches = new[] { (Func<(string id, string name), bool>)(b => b.id == typed || string.Equals(b.name, typed, StringComparison.OrdinalIgnoreCase)),
                                  (Func<(string id, string name), bool>)(b => b.name.StartsWith(typed, StringComparison.OrdinalIgnoreCase)) };
            foreach (var test in matches)
            {
                var hits = bans.Where(test).ToList();
                if (hits.Count == 1) return Plain(manager.CommandUnban(hits[0].id, hits[0].name));
                // An ambiguous exact pass stops here and the prefix pass is not tried.
                if (hits.Count > 1) return "! " + hits.Count + " banned players match " + typed + ". Type more, or their Steam ID (bans lists them).";
            }
            return "! Nobody called " + typed + " is banned. bans lists them.";
        }

        private static string ListBans()
        {
            var bans = BanList();
            if (bans.Count == 0) return "~ Nobody is banned.";
            var report = new System.Text.StringBuilder("Banned:");
            // One entry per line, as indented name followed by Steam ID.
            foreach (var b in bans) report.Append('\n').Append("  " + b.name + "  (" + b.id + ")");
            return report.ToString();
        }

        private static string Lock(bool locked)
        {
            var manager = Host(out var why);
            if (manager == null) return why;
            // CommandLock's bool tells whether the change was taken; only true gives the locked or
            // unlocked line.
            return manager.CommandLock(locked)
                ? locked ? "Locked: nobody new can join until unlock." : "Unlocked: new players can join again."
                : "! Steam didn't take that change.";
        }

        private static string Rename(string[] args)
        {
            var manager = Host(out var why);
            if (manager == null) return why;
            if (args.Length == 0) return "! Usage: rename <new name>";
            return Plain(manager.CommandRename(string.Join(" ", args)));
        }

        private static string Cap(string[] args)
        {
            var manager = Host(out var why);
            if (manager == null) return why;
            // A missing word, a non-number, or zero or less all give the usage line with the range
            // and the current cap.
            if (args.Length == 0 || !int.TryParse(args[0], out var n) || n < 1)
                return "! Usage: cap <players>, from 1 to " + Lift.Max + " (it's " + manager.SessionInfo.Cap + " now).";
            // Kept apart from the usage check so an oversized number names its limit.
            if (n > Lift.Max) return "! At most " + Lift.Max + " (MaxPlayers in the settings file).";
            if (!manager.CommandCap(n)) return "! Steam didn't take that change.";
            // Lift.Experimental only changes the wording; the cap has already been set.
            return Lift.Experimental(n) ? "Up to " + n + " players now. (Sessions over 16 haven't been tried.)" : "Up to " + n + " players now.";
        }

        /// <summary>
        /// With no manager window these yield nothing, so completions are empty and Find reports
        /// nobody.
        /// </summary>
        private static IEnumerable<LoggedPlayer> Here() => ManagerWindow.Instance?.Players.Here ?? Enumerable.Empty<LoggedPlayer>();
        private static IEnumerable<LoggedPlayer> Left() => ManagerWindow.Instance?.Players.Left ?? Enumerable.Empty<LoggedPlayer>();
        // The name without its rich-text tags, falling back to the Steam nick.
        private static string Name(LoggedPlayer player)
            => PlayerNames.WithoutTags(player.Name ?? player.Nick ?? "").Trim();
        private static string[] Names(IEnumerable<LoggedPlayer> players)
            => players.Select(Name).Distinct().ToArray();

        // By Steam ID or exact name, then the unique prefix, then the unique part of a name.
        // A player listed twice counts once. `where` says where the player was looked for.
        private static LoggedPlayer Find(IEnumerable<LoggedPlayer> players, string typed, string where, out string why)
        {
            why = null;
            // Grouping by Steam ID keeps the first entry, so a player in both lists counts once,
            // and their present entry wins because Here is concatenated first.
            var playerList = players.GroupBy(p => p.SteamId).Select(g => g.First()).ToList();
            if (string.IsNullOrWhiteSpace(typed)) { why = "! Which player?"; return null; }
            // Three tiers, tried in order. With "Tom" and "Tommy" present, "tom" picks Tom at the
            // exact tier. "to" fails with two prefix hits. "mm" gets past the prefix tier and
            // finds Tommy by substring.
            var matches = new[] { (Func<LoggedPlayer, bool>)(p => p.SteamId == typed || string.Equals(Name(p), typed, StringComparison.OrdinalIgnoreCase)),
                                  (Func<LoggedPlayer, bool>)(p => Name(p).StartsWith(typed, StringComparison.OrdinalIgnoreCase)),
                                  (Func<LoggedPlayer, bool>)(p => Name(p).IndexOf(typed, StringComparison.OrdinalIgnoreCase) >= 0) };
            foreach (var test in matches)
            {
                var hits = playerList.Where(test).ToList();
                if (hits.Count == 1) return hits[0];
                // An ambiguous tier ends the search, so looser tiers never override it.
                if (hits.Count > 1) { why = "! " + hits.Count + " players match " + typed + ". Type more of the name."; return null; }
            }
            why = "! Nobody called " + typed + " is " + where + ".";
            return null;
        }

        private static List<(string id, string name)> BanList()
        {
            var list = new List<(string, string)>();
            var ban = Game.BanData;
            // No ban data or no player list gives an empty list, which callers report as nobody
            // banned.
            if (ban?.BanServerPlayers == null) return list;
            for (var i = 0; i < ban.BanServerPlayers.Count; i++)
                list.Add((ban.BanServerPlayers[i], PlayerNames.WithoutTags(Game.BanNick(ban, i)).Trim()));
            return list;
        }

        /// <summary>
        /// Order matches the values Length returns, from 0 for an hour to 3 for forever.
        /// </summary>
        private static readonly string[] Lengths = { "1h", "1d", "1w", "forever" };

        private static int Length(string word)
        {
            // Case-insensitive aliases; anything else gives -1, meaning the word is not a length.
            switch (word.ToLowerInvariant()) { case "1h": case "hour": case "h": return 0; case "1d": case "day": case "d": return 1; case "1w": case "week": case "w": return 2; case "perm": case "good": case "forever": case "permanent": return 3; }
            return -1;
        }

        // A status line without its tags, ending in a full stop unless it already ends a sentence.
        private static string Plain(string status)
        {
            // Null or empty status gives an empty reply with no full stop added.
            if (string.IsNullOrEmpty(status)) return "";
            var text = PlayerNames.WithoutTags(status).TrimEnd();
            // Example: "Kicked <b>Tom</b>" becomes "Kicked Tom.", while "Done!" stays as it is.
            return text.EndsWith(".") || text.EndsWith("!") || text.EndsWith("?") ? text : text + ".";
        }
    }
}
