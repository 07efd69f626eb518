/*
 * Player and session names as typed hold rich-text tags (colours, bold). These give the plain name,
 * and a typed name the way the game shows it.
 */
using System.Text.RegularExpressions;

namespace OnTogetherMods.Shared
{
    internal static class PlayerNames
    {
        private static readonly Regex Tag = new Regex("<[^<>]*>");

        public static string WithoutTags(string text) => string.IsNullOrEmpty(text) ? text ?? "" : Tag.Replace(text, "");

        /// <summary>The game filters what players type before anyone sees it; the tags still show.</summary>
        public static string ForText(string typed) => Game.Filter(typed ?? "");
    }
}
