/*
 * Gives separately loaded mods one shared console command table and two shared signals by keeping
 * them in AppDomain data under fixed string keys. Add stores each command as an object array laid
 * out by the index constants and keyed by its lower-cased name, and Table creates that table on
 * first use. The hand-back value is a counter that only goes up. The typing value is a frame stamp
 * that any mod can compare with the current frame.
 */
using System;
using System.Collections;
using UnityEngine;

namespace OnTogetherMods.Shared
{
    // The console's command table and its flags live in the AppDomain's data, so every mod
    // that carries its own copy of this class reads and writes the same ones.
    internal static class ShellLink
    {
        public const string CommandsKey = "OnTogetherMods.BubbleShell.Commands";

        // Where each part of a command sits in its table entry.
        public const int ModIndex = 0;
        public const int UsageIndex = 1;
        public const int HelpIndex = 2;
        public const int RunIndex = 3;
        public const int CompleteIndex = 4;
        public const int Size = 5;

        public const string HandBackKey = "OnTogetherMods.BubbleShell.HandBack";
        public const string TypingKey = "OnTogetherMods.BubbleShell.TypingFrame";

        /// <summary>
        /// Names are lower-cased and written through the indexer, so registering "Kick" after
        /// "kick" replaces the earlier entry; complete may stay null.
        /// </summary>
        public static void Add(string name, string mod, string usage, string help, Func<string[], string> run, Func<string[], int, string[]> complete = null)
            => Table()[name.ToLowerInvariant()] = new object[] { mod, usage, help, run, complete };

        public static void HandBackKeys()
        {
            // A missing or non-int value counts as zero, so the first call stores 1.
            var count = AppDomain.CurrentDomain.GetData(HandBackKey) is int n ? n : 0;
            AppDomain.CurrentDomain.SetData(HandBackKey, count + 1);
        }

        public static int HandBackCount => AppDomain.CurrentDomain.GetData(HandBackKey) is int n ? n : 0;

        // True while the console was typed into this frame or the one before.
        public static bool ConsoleTyping => AppDomain.CurrentDomain.GetData(TypingKey) is int frame && Time.frameCount - frame <= 1;

        /// <summary>
        /// Needs calling each frame the console is typed into, since ConsoleTyping reports false
        /// once two frames pass without a new stamp.
        /// </summary>
        public static void MarkConsoleTyping() => AppDomain.CurrentDomain.SetData(TypingKey, Time.frameCount);

        public static Hashtable Table()
        {
            var table = AppDomain.CurrentDomain.GetData(CommandsKey) as Hashtable;
            if (table == null)
            {
                table = new Hashtable();
                AppDomain.CurrentDomain.SetData(CommandsKey, table);
            }
            return table;
        }
    }
}
