using System;
using Steamworks;

namespace SessionManager
{
    /// <summary>
    /// The session's settings as its Steam lobby holds them: the name, tags and switches in the
    /// lobby's data, the cap as its member limit. Refresh reads them; each Set writes Steam and
    /// returns whether Steam took it, which it does only from the lobby's owner.
    /// </summary>
    internal sealed class Session
    {
        public static readonly string[] TagKeys = { "TagCasual", "TagChat", "TagBuild", "TagEvents" };
        public static readonly string[] TagNames = { "Casual", "Chatty", "Building", "Events" };

        private const string NameKey = "Name";
        private const string ListedKey = "Listed";
        private const string AskKey = "AskToJoin";
        private const string LockedKey = "Locked";

        public CSteamID Lobby { get; private set; } = CSteamID.Nil;
        public string Name { get; private set; } = "";
        public int Cap { get; private set; }
        public int Members { get; private set; }
        public bool Listed { get; private set; }
        public bool AskToJoin { get; private set; }
        public bool Locked { get; private set; }
        public bool[] Tags { get; } = new bool[TagKeys.Length];

        /// <summary>Nil leaves nothing to show.</summary>
        public void Refresh(CSteamID lobby)
        {
            Lobby = lobby;
            var known = lobby != CSteamID.Nil;
            Name = known ? SteamMatchmaking.GetLobbyData(lobby, NameKey) : "";
            Cap = known ? SteamMatchmaking.GetLobbyMemberLimit(lobby) : 0;
            Members = known ? SteamMatchmaking.GetNumLobbyMembers(lobby) : 0;
            Listed = known && Flag(ListedKey);
            AskToJoin = known && Flag(AskKey);
            Locked = known && Flag(LockedKey);
            for (var i = 0; i < TagKeys.Length; i++) Tags[i] = known && Flag(TagKeys[i]);
        }

        public bool SetName(string name)
        {
            if (!SteamMatchmaking.SetLobbyData(Lobby, NameKey, name)) return false;
            Name = name;
            return true;
        }

        public bool SetCap(int cap)
        {
            if (!SteamMatchmaking.SetLobbyMemberLimit(Lobby, cap)) return false;
            Cap = cap;
            return true;
        }

        /// <summary>Public lobbies show in everyone's session list; the others only to friends.</summary>
        public bool SetListed(bool listed)
        {
            var type = listed ? ELobbyType.k_ELobbyTypePublic : ELobbyType.k_ELobbyTypeFriendsOnly;
            if (!SteamMatchmaking.SetLobbyType(Lobby, type) || !Write(ListedKey, listed)) return false;
            Listed = listed;
            return true;
        }

        public bool SetAskToJoin(bool ask)
        {
            if (!Write(AskKey, ask)) return false;
            AskToJoin = ask;
            return true;
        }

        /// <summary>A locked lobby can't be joined, so it also leaves the session list.</summary>
        public bool SetLocked(bool locked)
        {
            if (!SteamMatchmaking.SetLobbyJoinable(Lobby, !locked) || !Write(LockedKey, locked)) return false;
            Locked = locked;
            return true;
        }

        public bool SetTag(int i, bool on)
        {
            if (!Write(TagKeys[i], on)) return false;
            Tags[i] = on;
            return true;
        }

        private bool Flag(string key) => SteamMatchmaking.GetLobbyData(Lobby, key) == "1";

        private bool Write(string key, bool on) => SteamMatchmaking.SetLobbyData(Lobby, key, on ? "1" : "0");
    }
}
