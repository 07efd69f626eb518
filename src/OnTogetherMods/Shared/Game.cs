/*
 * What the mods ask of the game, Steam and the network: the session and whether you host it, the
 * world, typing, friends, the overlay's windows, players present and sending them away, the
 * server's ban list, the game's text filter and how its player list styles a name.
 */
using System;
using System.Linq;
using PurrNet;
using Steamworks;

namespace OnTogetherMods.Shared
{
    internal static class Game
    {
        public static CSteamID Lobby => GameSession.Lobby;

        public static bool IsHost => Lobby != CSteamID.Nil && SteamMatchmaking.GetLobbyOwner(Lobby) == SteamUser.GetSteamID();

        public static bool InWorld => GameSession.InWorld;

        /// <summary>True while the game's chat or the console is being typed into.</summary>
        public static bool IsTyping() => ChatBox.IsTyping || ShellLink.ConsoleTyping;

        public static bool IsFriend(CSteamID id) => SteamFriends.HasFriend(id, EFriendFlags.k_EFriendFlagImmediate);

        /// <summary>False when Steam's overlay is off, so the window can't open.</summary>
        public static bool OpenInviteWindow(CSteamID lobby)
        {
            if (!SteamUtils.IsOverlayEnabled()) return false;
            SteamFriends.ActivateGameOverlayInviteDialog(lobby);
            return true;
        }

        public static bool OpenProfile(string steamId)
        {
            if (!SteamUtils.IsOverlayEnabled() || !ulong.TryParse(steamId, out var id)) return false;
            SteamFriends.ActivateGameOverlayToUser("steamid", new CSteamID(id));
            return true;
        }

        /// <summary>Whether the player with that Steam ID is in the world, and their network ID.</summary>
        public static bool IsHere(string steamId, out PlayerID id)
        {
            var player = GameSession.Players.FirstOrDefault(p => p.SteamId.ToString() == steamId);
            id = player?.Id ?? default;
            return player != null;
        }

        /// <summary>Asks the player's game to leave, as the game's own kick does.</summary>
        public static void SendAway(PlayerID id) => GameSession.SendAway(id);

        /// <summary>Closes the player's connection from the server's side.</summary>
        public static void Disconnect(PlayerID id) => NetworkManager.main.KickPlayer(id);

        /// <summary>The server's ban list, or null before the game has loaded it.</summary>
        public static BanData BanData => GameSession.Bans;

        /// <summary>The nick the i-th ban was made under, or its Steam ID when it has none.</summary>
        public static string BanNick(BanData data, int i)
        {
            var nick = i >= 0 && i < data.BanServerNicks.Count ? data.BanServerNicks[i] : null;
            return string.IsNullOrEmpty(nick) ? data.BanServerPlayers[i] : nick;
        }

        /// <summary>Throws InvalidOperationException with the reason when the list is full.</summary>
        public static void AddBan(string steamId, string nick)
        {
            var data = BanData ?? throw new InvalidOperationException("The game hasn't loaded its ban list yet");
            if (!data.Add(steamId, nick))
                throw new InvalidOperationException("The game's ban list is full (" + BanData.Capacity + " players). Unban someone first");
        }

        public static void RemoveBan(string steamId) => BanData?.Remove(steamId);

        public static bool IsBanned(string steamId) => BanData?.BanServerPlayers?.Contains(steamId) ?? false;

        public static string Filter(string text) => TextFilter.Filter(text);

        /// <summary>A name as the game's player list shows it.</summary>
        public static string Styled(string name) => Hud.ListName(name);
    }
}
