/*
 * The link to the Name Designer mod, which designs coloured names. It keeps its side in AppDomain
 * data under a fixed key, the way ShellLink shares the console's table, so that mods loaded apart
 * find each other: an object array of two delegates, one that opens the designer and one that,
 * while it is open, draws its box beside a panel, reading the name through read and handing a
 * designed one back through write.
 */
using System;
using UnityEngine;

namespace OnTogetherMods.Shared
{
    internal static class SessionNameLink
    {
        public const string DesignerKey = "OnTogetherMods.NameDesigner.Link";
        public const int OpenIndex = 0;
        public const int BoxIndex = 1;

        private static object[] Designer => AppDomain.CurrentDomain.GetData(DesignerKey) as object[];

        public static bool HasDesigner => Designer != null;

        public static void OpenDesigner() => (Designer?[OpenIndex] as Action)?.Invoke();

        /// <summary>Lets the designer, if it is open, draw its box beside the panel.</summary>
        public static void ShowBox(Rect panel, Func<string> read, Action<string> write, int limit)
            => (Designer?[BoxIndex] as Action<Rect, Func<string>, Action<string>, int>)?.Invoke(panel, read, write, limit);
    }
}
