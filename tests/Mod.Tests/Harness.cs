using System;
using System.Collections;
using System.IO;
using System.Linq;
using BepInEx;
using SessionManager;
using Steamworks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mod.Tests
{
    /// <summary>Starts the mod as the loader does, plays the game's part, and reads the screen.</summary>
    internal static class Harness
    {
        /// <summary>
        /// The folder holds the plugin's config and saved data. Start with keepFolder reuses it to
        /// act out a restart.
        /// </summary>
        public static string Folder;

        public static void Start(bool host = true, bool keepFolder = false)
        {
            StandInPlayer.Reset();
            GameSession.Leave();
            GameSession.Events.Clear();
            SteamStandIn.Reset();
            PlayerInput.Actions.Clear();
            ChatBox.IsTyping = false;
            // The command table is cleared so that Command sees only what this start's plugin
            // registers.
            AppDomain.CurrentDomain.SetData("OnTogetherMods.BubbleShell.Commands", null);
            if (!keepFolder)
            {
                // A fresh folder also drops the game's ban list, while keepFolder keeps both so
                // that a restart sees the earlier bans.
                GameSession.Bans = null;
                Folder = Path.Combine(Path.GetTempPath(), "sm-" + Guid.NewGuid().ToString("N"));
            }
            Paths.ConfigPath = Path.Combine(Folder, "config");
            new GameObject("BepInEx_Manager").AddComponent<Plugin>();
            // One frame runs before any session exists, then hosting (cap 8) and three more frames
            // follow.
            StandInPlayer.Frame();
            if (host) GameSession.Host("You", "Club", 8);
            Frames();
        }

        /// <summary>Input lands in the next frame, and the window acts on a click in the one after.</summary>
        public static void Frames(int count = 3)
        {
            for (var i = 0; i < count; i++) StandInPlayer.Frame();
        }

        public static void Wait(float seconds) => StandInPlayer.Wait(seconds);

        public static string Shown => StandInPlayer.Print();

        public static void Click(string text, bool shift = false, int nth = 0)
        {
            // When no shown text matches, the assertion message includes the whole screen, to help
            // find the cause.
            Assert.True(StandInPlayer.Click(text, shift, nth), "Nothing shows " + text + ":\n" + Shown);
            Frames();
        }

        public static void Key(KeyCode key)
        {
            StandInPlayer.PressKey(key);
            Frames();
        }

        public static void Type(string field, string text)
        {
            Assert.True(StandInPlayer.Type("SessionManager." + field, text), "No field " + field + ":\n" + Shown);
            Frames();
        }

        private static readonly System.Collections.Generic.List<string> Named = new System.Collections.Generic.List<string>();

        /// <summary>The Steam ID that stands for a name.</summary>
        public static CSteamID Id(string name)
        {
            // An id is a fixed base plus the order in which names are first seen: the first name
            // gets the base, the second the base plus 1. The list is never cleared, so a name
            // keeps its id across starts.
            if (!Named.Contains(name)) Named.Add(name);
            return new CSteamID(76561190000000100 + (ulong)Named.IndexOf(name));
        }

        /// <summary>A player tries to join, as the game takes them.</summary>
        public static CSteamID Join(string name, bool friend = false)
        {
            var id = Id(name);
            SteamStandIn.Names[id] = name;
            if (friend) SteamStandIn.Friends.Add(id);
            // The session decides whether the player gets in, so ask-to-join, a lock or a ban can
            // keep them out.
            GameSession.TryJoin(id, name);
            Frames();
            return id;
        }

        public static bool Here(string name) => GameSession.Players.Any(p => p.Name == name);

        public static string Lobby(string key) => SteamMatchmaking.GetLobbyData(GameSession.Lobby, key);

        public static SteamStandIn.Lobby SteamLobby => SteamStandIn.Find(GameSession.Lobby);

        /// <summary>Opens the window on a tab.</summary>
        public static void Open(string tab)
        {
            Key(KeyCode.F7);
            Click(tab);
        }

        public static SaveFile Saved()
        {
            var file = new SaveFile();
            file.Load();
            return file;
        }

        /// <summary>
        /// Yields null when there is no table or no such command, and Run then throws.
        /// </summary>
        private static object[] Command(string name)
            => (AppDomain.CurrentDomain.GetData("OnTogetherMods.BubbleShell.Commands") as Hashtable)?[name] as object[];

        /// <summary>A console line, as the console runs it: the words after the command's name.</summary>
        public static string Run(string line)
        {
            // The first word names the command and the rest are its arguments. For example, "ban
            // Big Tom 1w" passes Big, Tom and 1w.
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var reply = ((Func<string[], string>)Command(words[0])[3])(words.Skip(1).ToArray());
            Frames();
            return reply;
        }

        public static string[] Complete(string line)
        {
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // "typing" counts the words including the one being typed. For "ban " it is 1, so
            // index 0, the first argument, is passed. "ban Tom " passes index 1.
            var typing = line.EndsWith(" ") ? words.Length : words.Length - 1;
            return ((Func<string[], int, string[]>)Command(words[0])[4])(words.Skip(1).ToArray(), typing - 1);
        }
    }
}
