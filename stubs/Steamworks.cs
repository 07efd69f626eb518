/*
 * Stand-in for the Steamworks.NET binding, so the mod builds and runs without Steam. Written from
 * what the mod calls: one player's own Steam ID, a friends list with persona names, the overlay
 * (on or off), and lobbies kept in memory with their data, member limit, members, owner, type and
 * joinable flag. As on Steam, a change to a lobby by anyone but its owner is refused. The members
 * under "Stand-in only" let the example host and the tests play Steam's part.
 */
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public struct CSteamID : System.IEquatable<CSteamID>
    {
        public static readonly CSteamID Nil = new CSteamID(0);

        public ulong m_SteamID;

        public CSteamID(ulong id) { m_SteamID = id; }

        public bool Equals(CSteamID other) => m_SteamID == other.m_SteamID;
        public override bool Equals(object obj) => obj is CSteamID other && Equals(other);
        public override int GetHashCode() => m_SteamID.GetHashCode();
        public override string ToString() => m_SteamID.ToString();
        public static bool operator ==(CSteamID a, CSteamID b) => a.m_SteamID == b.m_SteamID;
        public static bool operator !=(CSteamID a, CSteamID b) => a.m_SteamID != b.m_SteamID;
    }

    public enum ELobbyType { k_ELobbyTypePrivate, k_ELobbyTypeFriendsOnly, k_ELobbyTypePublic, k_ELobbyTypeInvisible }

    public enum EFriendFlags { k_EFriendFlagImmediate = 4 }

    public static class SteamUser
    {
        public static CSteamID GetSteamID() => SteamStandIn.Me;
    }

    public static class SteamFriends
    {
        public static bool HasFriend(CSteamID id, EFriendFlags flags) => SteamStandIn.Friends.Contains(id);

        // Steam answers "[unknown]" for someone it has never seen.
        public static string GetFriendPersonaName(CSteamID id)
            => SteamStandIn.Names.TryGetValue(id, out var name) ? name : "[unknown]";

        public static void ActivateGameOverlayInviteDialog(CSteamID lobby)
        {
            if (SteamUtils.IsOverlayEnabled()) SteamStandIn.OverlayShown = "invite:" + lobby;
        }

        public static void ActivateGameOverlayToUser(string dialog, CSteamID id)
        {
            if (SteamUtils.IsOverlayEnabled()) SteamStandIn.OverlayShown = dialog + ":" + id;
        }
    }

    public static class SteamUtils
    {
        public static bool IsOverlayEnabled() => SteamStandIn.OverlayEnabled;
    }

    public static class SteamMatchmaking
    {
        public static string GetLobbyData(CSteamID lobby, string key)
            => SteamStandIn.Find(lobby) is SteamStandIn.Lobby l && l.Data.TryGetValue(key, out var value) ? value : "";

        public static bool SetLobbyData(CSteamID lobby, string key, string value)
        {
            var l = Owned(lobby);
            if (l == null || key == null || value == null) return false;
            l.Data[key] = value;
            return true;
        }

        public static int GetLobbyMemberLimit(CSteamID lobby) => SteamStandIn.Find(lobby)?.Limit ?? 0;

        public static bool SetLobbyMemberLimit(CSteamID lobby, int limit)
        {
            var l = Owned(lobby);
            if (l == null || limit < 1 || limit > SteamStandIn.MaxLobbySize) return false;
            l.Limit = limit;
            return true;
        }

        public static int GetNumLobbyMembers(CSteamID lobby) => SteamStandIn.Find(lobby)?.Members.Count ?? 0;

        public static CSteamID GetLobbyMemberByIndex(CSteamID lobby, int index)
        {
            var l = SteamStandIn.Find(lobby);
            return l != null && index >= 0 && index < l.Members.Count ? l.Members[index] : CSteamID.Nil;
        }

        public static CSteamID GetLobbyOwner(CSteamID lobby) => SteamStandIn.Find(lobby)?.Owner ?? CSteamID.Nil;

        public static bool SetLobbyType(CSteamID lobby, ELobbyType type)
        {
            var l = Owned(lobby);
            if (l == null) return false;
            l.Type = type;
            return true;
        }

        public static bool SetLobbyJoinable(CSteamID lobby, bool joinable)
        {
            var l = Owned(lobby);
            if (l == null) return false;
            l.Joinable = joinable;
            return true;
        }

        // Steam refuses a change from anyone but the lobby's owner.
        private static SteamStandIn.Lobby Owned(CSteamID lobby)
        {
            var l = SteamStandIn.Find(lobby);
            return l != null && l.Owner == SteamStandIn.Me ? l : null;
        }
    }

    /// <summary>Stand-in only: Steam's side of things, set by the example host and the tests.</summary>
    public static class SteamStandIn
    {
        public const int MaxLobbySize = 250;

        public sealed class Lobby
        {
            public CSteamID Id;
            public CSteamID Owner;
            public int Limit;
            public ELobbyType Type;
            public bool Joinable = true;
            public readonly List<CSteamID> Members = new List<CSteamID>();
            public readonly Dictionary<string, string> Data = new Dictionary<string, string>();
        }

        public static CSteamID Me = new CSteamID(76561190000000001);
        public static readonly HashSet<CSteamID> Friends = new HashSet<CSteamID>();
        public static readonly Dictionary<CSteamID, string> Names = new Dictionary<CSteamID, string>();
        public static bool OverlayEnabled = true;
        /// <summary>The overlay window last opened: "invite:lobby" or "steamid:player".</summary>
        public static string OverlayShown;

        private static readonly List<Lobby> Lobbies = new List<Lobby>();
        private static ulong _nextLobby = 109775240000000001;

        public static Lobby Find(CSteamID id) => Lobbies.FirstOrDefault(l => l.Id == id);

        public static Lobby CreateLobby(CSteamID owner, ELobbyType type, int limit)
        {
            var lobby = new Lobby { Id = new CSteamID(_nextLobby++), Owner = owner, Type = type, Limit = limit };
            lobby.Members.Add(owner);
            Lobbies.Add(lobby);
            return lobby;
        }

        /// <summary>Steam lets nobody into a full or unjoinable lobby.</summary>
        public static bool Join(CSteamID lobby, CSteamID member)
        {
            var l = Find(lobby);
            if (l == null || !l.Joinable || l.Members.Count >= l.Limit) return false;
            if (!l.Members.Contains(member)) l.Members.Add(member);
            return true;
        }

        public static void Leave(CSteamID lobby, CSteamID member) => Find(lobby)?.Members.Remove(member);

        public static void Reset()
        {
            Lobbies.Clear();
            Friends.Clear();
            Names.Clear();
            OverlayEnabled = true;
            OverlayShown = null;
        }
    }
}
