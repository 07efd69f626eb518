/*
 * The example host: does the mod loader's part (finds the plugin class in the mod's assembly and
 * starts it on a GameObject, as the loader does) and the game's part (Steam, a session, players
 * joining, leaving and asking to join, the frames and the player's input), reading one line at a
 * time from standard input. "help" lists the lines it takes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using Steamworks;
using UnityEngine;

internal static class Program
{
    /// <summary>
    /// Each line is one command that Run takes, and "help" prints the text exactly as written.
    /// </summary>
    private const string Help = @"host [session name]      start a session of your own and enter its world
visit <host>             join someone else's session instead
join <name> [friend] [stays]   a player joins (or asks to, when the session asks); friend: a Steam friend; stays: ignores being sent away
leave <name>             a player leaves
key <KeyCode>            press a key (F7 opens the window)
click <text> [#n]        click what shows that text (the n-th, from #0); shift-click the same with Shift held
type <field> <text>      type into a named field (SessionManager.Name, SessionManager.Note)
mouse <x> <y>            move the pointer (screen pixels from the top left)
wait <seconds>           let time pass
overlay on|off           Steam's overlay
console <command line>   run a console command; complete <line> lists its completions
screen                   print what is drawn; lobby: the lobby's state; game: what the game did
quit";

    /// <summary>
    /// Maps each typed name to the Steam ID that Person gave it, so the same name always means the
    /// same account.
    /// </summary>
    private static readonly Dictionary<string, CSteamID> People = new Dictionary<string, CSteamID>();
    /// <summary>
    /// Counts the GameSession events already printed, so each pass prints only the ones added
    /// since.
    /// </summary>
    private static int _eventsShown;

    private static void Main(string[] args)
    {
        // The first argument, when given, is the folder that holds config and game-bans.txt;
        // otherwise it is BepInEx under the working folder.
        var folder = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "BepInEx");
        Paths.ConfigPath = Path.Combine(folder, "config");
        BanData.FilePath = Path.Combine(folder, "game-bans.txt");
        Directory.CreateDirectory(folder);
        SteamStandIn.Names[SteamStandIn.Me] = "You";

        // The peer mod that designs names, and then this mod, as the loader starts them.
        NameDesignerStandIn.Install();
        var mod = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SessionManager.Mod.dll"));
        // Every type marked BepInPlugin is added to its own new GameObject.
        foreach (var type in mod.GetTypes().Where(t => t.IsDefined(typeof(BepInPlugin), false)))
            new GameObject("BepInEx_Manager").AddComponent(type);
        StandInPlayer.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Trailing spaces stay: "complete ban " asks for the word after ban.
            line = line.TrimStart();
            // Blank lines and lines starting with # are skipped and not echoed.
            if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Rest is the whole line after the command word with its inner spacing kept, so names
            // and typed text may hold spaces.
            var rest = line.Substring(words[0].Length).TrimStart();
            try
            {
                // Run returns false only for quit, so the loop ends on quit or at the end of
                // input. An exception from any command is printed after "! ", and the frames below
                // still run.
                if (!Run(words[0].ToLowerInvariant(), words.Skip(1).ToArray(), rest)) break;
            }
            catch (Exception e) { Console.WriteLine("! " + e.Message); }
            // Input lands in the next frame, and the window acts on its clicks in the frame after.
            for (var i = 0; i < 3; i++) StandInPlayer.Frame();
            foreach (var e in GameSession.Events.Skip(_eventsShown)) Console.WriteLine("  game: " + e);
            _eventsShown = GameSession.Events.Count;
        }
    }

    private static bool Run(string command, string[] words, string rest)
    {
        switch (command)
        {
            case "help": Console.WriteLine(Help); break;
            case "quit": return false;
            // With no name given, the session is called "You's session".
            case "host": GameSession.Host("You", rest.Trim().Length > 0 ? rest.Trim() : "You's session", 8); break;
            case "visit": GameSession.Visit(Person(words[0]), words[0], "You"); break;
            case "join":
                // "friend" and "stays" are flags wherever they appear, and the other words joined
                // by single spaces form the name; for example "join Ann Lee friend" joins "Ann
                // Lee" as a friend.
                var name = string.Join(" ", words.Where(w => w != "friend" && w != "stays"));
                var id = Person(name);
                // The friend entry is added before TryJoin, so the join already sees that account
                // as a friend.
                if (words.Contains("friend")) SteamStandIn.Friends.Add(id);
                Console.WriteLine("  game: " + GameSession.TryJoin(id, name));
                // Stays is set only on players already in the session with that ID, so a request
                // still waiting for an answer gets no flag.
                if (words.Contains("stays")) GameSession.Players.Where(p => p.SteamId == id).ToList().ForEach(p => p.Stays = true);
                break;
            case "leave":
                // Matches the exact name, and the leave goes through the network manager's
                // KickPlayer.
                var player = GameSession.Players.FirstOrDefault(p => p.Name == rest.Trim()) ?? throw new Exception(rest.Trim() + " isn't here");
                PurrNet.NetworkManager.main.KickPlayer(player.Id);
                break;
            // The key name is parsed ignoring case, and an unknown name throws, which Main
            // reports.
            case "key": StandInPlayer.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[0], true)); break;
            case "click":
            case "shift-click":
                // A "#n" word counts only when it is last and not alone. "click Ban #1" clicks the
                // second "Ban", while "click #3" looks for the text "#3".
                var numbered = words.Length > 1 && words.Last().StartsWith("#");
                var nth = numbered ? int.Parse(words.Last().Substring(1)) : 0;
                var text = numbered ? string.Join(" ", words.Take(words.Length - 1)) : rest.Trim();
                if (!StandInPlayer.Click(text, command == "shift-click", nth)) Console.WriteLine("! Nothing shows " + text);
                break;
            case "type":
                // The first word names the field, and everything after it, trimmed, is the text.
                if (!StandInPlayer.Type(words[0], rest.Substring(words[0].Length).Trim())) Console.WriteLine("! No field " + words[0]);
                break;
            case "mouse": StandInPlayer.MoveMouse(new Vector2(float.Parse(words[0]), float.Parse(words[1]))); break;
            case "wait": StandInPlayer.Wait(float.Parse(words[0])); break;
            // Any word other than "on" turns the overlay off.
            case "overlay": SteamStandIn.OverlayEnabled = words[0] == "on"; break;
            case "console": Console.WriteLine(RunCommand(words)); break;
            case "complete": Console.WriteLine(Complete(rest)); break;
            case "screen": Console.WriteLine(StandInPlayer.Print()); break;
            case "lobby": Console.WriteLine(Lobby()); break;
            case "game": Console.WriteLine("  acted on: " + string.Join(", ", PlayerInput.Actions)); break;
            default: Console.WriteLine("! Unknown: " + command + " (help lists them)"); break;
        }
        return true;
    }

    // Each name stands for one Steam account, whose persona name is that name.
    private static CSteamID Person(string name)
    {
        if (!People.TryGetValue(name, out var id))
        {
            // IDs count up from the base in order of first use: the first new name gets the base,
            // and the second gets the base plus 1.
            People[name] = id = new CSteamID(76561190000000100 + (ulong)People.Count);
            SteamStandIn.Names[id] = name;
        }
        return id;
    }

    // The console mod's part: the shared command table in AppDomain data, as ShellLink keeps it.
    private static object[] Entry(string name)
        => (AppDomain.CurrentDomain.GetData("OnTogetherMods.BubbleShell.Commands") as Hashtable)?[name.ToLowerInvariant()] as object[];

    /// <summary>
    /// Runs a command through the fourth element of its entry in the shared table, found by Entry
    /// with its name in lower case.
    /// </summary>
    private static string RunCommand(string[] words)
    {
        // Stores the current frame number under the console's TypingFrame key before the command
        // is looked up.
        AppDomain.CurrentDomain.SetData("OnTogetherMods.BubbleShell.TypingFrame", Time.frameCount);
        var entry = Entry(words[0]);
        return entry == null ? "! No command " + words[0] : ((Func<string[], string>)entry[3])(words.Skip(1).ToArray());
    }

    /// <summary>
    /// Asks the command's completer, the fifth element of its entry, for the word being typed. For
    /// "ban " the trailing space makes typing 1, so the completer gets no arguments and index 0;
    /// "ban al" also gives index 0, with "al" as the argument.
    /// </summary>
    private static string Complete(string line)
    {
        var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        var typing = line.EndsWith(" ") ? words.Length : words.Length - 1;
        var complete = words.Length > 0 ? Entry(words[0])?[4] as Func<string[], int, string[]> : null;
        // An empty line or an unknown command leaves complete null, and that prints "(nothing to
        // offer)".
        var offered = complete?.Invoke(words.Skip(1).ToArray(), typing - 1);
        return offered == null ? "(nothing to offer)" : string.Join(", ", offered);
    }

    /// <summary>
    /// Reports the current lobby's type, joinability, member count against its limit, its data
    /// pairs, the ban nicks and the overlay when one is shown.
    /// </summary>
    private static string Lobby()
    {
        var lobby = SteamStandIn.Find(GameSession.Lobby);
        if (lobby == null) return "  no lobby";
        return "  lobby " + lobby.Id + ": " + lobby.Type + ", " + (lobby.Joinable ? "joinable" : "not joinable") + ", "
               + lobby.Members.Count + " of " + lobby.Limit + "\n  " + string.Join(", ", lobby.Data.Select(d => d.Key + "=" + d.Value))
               + "\n  bans: " + string.Join(", ", GameSession.Bans?.BanServerNicks ?? new List<string>())
               + (SteamStandIn.OverlayShown != null ? "\n  overlay: " + SteamStandIn.OverlayShown : "");
    }
}
