/*
 * Stand-in for the game's own code, written from what the mod reads and patches: whether you are
 * in a world, the chat being typed into, the HUD hidden, the players present (network ID, Steam ID,
 * in-game name), sending a player away, the server's ban list (Steam IDs and nicks, with a fixed
 * capacity), join requests waiting for the host ("Ask to join"), the text filter, and the player's
 * input. Hosting, joining and asking are here so the example host can play the game's part. The
 * methods the mod patches are kept from being inlined.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using PurrNet;
using Steamworks;
using UnityEngine;

public sealed class SessionPlayer
{
    public PlayerID Id;
    public CSteamID SteamId;
    public string Name;
    /// <summary>A client that ignores being told to leave.</summary>
    public bool Stays;
}

/// <summary>The server's ban list: Steam IDs, and the nick each was banned under.</summary>
public sealed class BanData
{
    public const int Capacity = 100;

    public List<string> BanServerPlayers = new List<string>();
    public List<string> BanServerNicks = new List<string>();

    /// <summary>The file the server keeps its list in, one "SteamID TAB nick" a line; none when null.</summary>
    public static string FilePath;

    public static BanData Load()
    {
        var data = new BanData();
        if (FilePath == null || !File.Exists(FilePath)) return data;
        foreach (var line in File.ReadAllLines(FilePath).Select(l => l.Split('\t')))
        {
            data.BanServerPlayers.Add(line[0]);
            data.BanServerNicks.Add(line.Length > 1 ? line[1] : "");
        }
        return data;
    }

    public bool Add(string steamId, string nick)
    {
        if (BanServerPlayers.Contains(steamId)) return true;
        if (BanServerPlayers.Count >= Capacity) return false;
        BanServerPlayers.Add(steamId);
        BanServerNicks.Add(nick ?? "");
        Save();
        return true;
    }

    public void Remove(string steamId)
    {
        var i = BanServerPlayers.IndexOf(steamId);
        if (i < 0) return;
        BanServerPlayers.RemoveAt(i);
        if (i < BanServerNicks.Count) BanServerNicks.RemoveAt(i);
        Save();
    }

    private void Save()
    {
        if (FilePath != null) File.WriteAllLines(FilePath, BanServerPlayers.Select((id, i) => id + "\t" + BanServerNicks[i]));
    }
}

/// <summary>The session you are in: its Steam lobby, the world, who is there, and its bans.</summary>
public static class GameSession
{
    public static CSteamID Lobby = CSteamID.Nil;
    public static bool InWorld;
    public static readonly List<SessionPlayer> Players = new List<SessionPlayer>();
    public static BanData Bans;
    /// <summary>What the game did, line by line, for whoever plays it to read.</summary>
    public static readonly List<string> Events = new List<string>();

    static GameSession()
    {
        NetworkManager.main.onPlayerLeft += id =>
        {
            var player = Players.FirstOrDefault(p => p.Id == id);
            if (player == null) return;
            Players.Remove(player);
            SteamStandIn.Leave(Lobby, player.SteamId);
            Events.Add(player.Name + " left");
        };
    }

    /// <summary>Starts a session of your own, as the game's Host button does, and enters its world.</summary>
    public static void Host(string name, string sessionName, int limit)
    {
        Leave();
        var lobby = SteamStandIn.CreateLobby(SteamUser.GetSteamID(), ELobbyType.k_ELobbyTypePublic, limit);
        lobby.Data["Name"] = sessionName;
        lobby.Data["Listed"] = "1";
        Enter(lobby.Id, name);
        // The server's ban list outlives each session.
        if (Bans == null) Bans = BanData.Load();
    }

    /// <summary>Joins someone else's session as a guest.</summary>
    public static void Visit(CSteamID owner, string ownerName, string name)
    {
        Leave();
        var lobby = SteamStandIn.CreateLobby(owner, ELobbyType.k_ELobbyTypePublic, 8);
        lobby.Data["Name"] = ownerName + "'s session";
        Players.Add(new SessionPlayer { Id = NetworkManager.main.Connect(), SteamId = owner, Name = ownerName });
        SteamStandIn.Join(lobby.Id, SteamUser.GetSteamID());
        Enter(lobby.Id, name);
    }

    private static void Enter(CSteamID lobby, string name)
    {
        Lobby = lobby;
        InWorld = true;
        Players.Add(new SessionPlayer { Id = NetworkManager.main.Connect(), SteamId = SteamUser.GetSteamID(), Name = name });
        new GameObject("Player").AddComponent<PlayerInput>();
    }

    public static void Leave()
    {
        foreach (var input in PlayerInput.Live.ToList()) UnityEngine.Object.Destroy(input.gameObject);
        Players.Clear();
        JoinRequestPopup.Waiting.Clear();
        Lobby = CSteamID.Nil;
        InWorld = false;
    }

    /// <summary>Someone tries to join: refused when banned, asked when the session asks to join,
    /// else let in if Steam lets them into the lobby.</summary>
    public static string TryJoin(CSteamID steamId, string name)
    {
        if (Bans != null && Bans.BanServerPlayers.Contains(steamId.ToString())) return name + " is banned";
        if (SteamMatchmaking.GetLobbyData(Lobby, "AskToJoin") == "1")
        {
            JoinRequestPopup.Show(steamId, name);
            return JoinRequestPopup.Waiting.Any(r => r.SteamId == steamId) ? name + " asks to join" : name + "'s request was answered";
        }
        return Arrive(steamId, name) ? name + " joined" : "Steam didn't let " + name + " in";
    }

    public static bool Arrive(CSteamID steamId, string name)
    {
        if (!SteamStandIn.Join(Lobby, steamId)) return false;
        Players.Add(new SessionPlayer { Id = NetworkManager.main.Connect(), SteamId = steamId, Name = name });
        return true;
    }

    /// <summary>Tells a player's client to leave; it does, unless it ignores the game.</summary>
    public static void SendAway(PlayerID id)
    {
        var player = Players.FirstOrDefault(p => p.Id == id);
        if (player == null) return;
        Events.Add(player.Name + " was told to leave");
        if (!player.Stays) NetworkManager.main.KickPlayer(id);
    }
}

/// <summary>Join requests waiting for the host's answer, as the game's popup shows them.</summary>
public static class JoinRequestPopup
{
    public sealed class Request
    {
        public CSteamID SteamId;
        public string Name;
        public DateTime Asked;
    }

    public static readonly List<Request> Waiting = new List<Request>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Show(CSteamID steamId, string name)
    {
        if (Waiting.Any(r => r.SteamId == steamId)) return;
        Waiting.Add(new Request { SteamId = steamId, Name = name, Asked = DateTime.UtcNow });
    }

    /// <summary>False when that request is no longer waiting.</summary>
    public static bool Respond(CSteamID steamId, bool accept)
    {
        var request = Waiting.FirstOrDefault(r => r.SteamId == steamId);
        if (request == null) return false;
        Waiting.Remove(request);
        GameSession.Events.Add(accept
            ? (GameSession.Arrive(steamId, request.Name) ? request.Name + " was let in" : "Steam didn't let " + request.Name + " in")
            : request.Name + " was turned down");
        return true;
    }
}

public static class ChatBox
{
    public static bool IsTyping;
}

public static class Hud
{
    public static bool Hidden;

    /// <summary>How the player list shows a name.</summary>
    public static string ListName(string name) => "<b>" + name + "</b>";
}

public static class TextFilter
{
    private static readonly string[] Words = { "darn", "heck", "crud" };

    /// <summary>Words on the game's list become asterisks, whatever their case.</summary>
    public static string Filter(string text)
    {
        if (string.IsNullOrEmpty(text)) return text ?? "";
        foreach (var word in Words)
        {
            var i = text.IndexOf(word, StringComparison.OrdinalIgnoreCase);
            while (i >= 0)
            {
                text = text.Substring(0, i) + new string('*', word.Length) + text.Substring(i + word.Length);
                i = text.IndexOf(word, i + word.Length, StringComparison.OrdinalIgnoreCase);
            }
        }
        return text;
    }
}

/// <summary>The player's own keys and clicks, which move and act in the world.</summary>
public sealed class PlayerInput : MonoBehaviour
{
    public static readonly List<PlayerInput> Live = new List<PlayerInput>();
    /// <summary>Every key and click the game acted on.</summary>
    public static readonly List<string> Actions = new List<string>();

    private static readonly KeyCode[] Keys =
    {
        KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.E, KeyCode.Q, KeyCode.F, KeyCode.R,
        KeyCode.Space, KeyCode.Tab, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3,
    };

    private void Awake() => Live.Add(this);

    private void OnDestroy() => Live.Remove(this);

    private void Update()
    {
        if (ChatBox.IsTyping) return;
        foreach (var key in Keys)
            if (Input.GetKeyDown(key)) Key(key);
        if (Input.GetMouseButtonDown(0)) Click();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Key(KeyCode key) => Actions.Add("key " + key);

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Click() => Actions.Add("click");
}
