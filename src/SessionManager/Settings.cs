/*
 * Binds the mod's seven entries in the plugin's config file under the General, Requests and
 * Session sections. A value already in the file that converts to the entry's type replaces the
 * default, and each Bind writes the file back.
 */
using BepInEx.Configuration;
using UnityEngine;

namespace SessionManager
{
    /// <summary>The settings file's entries, bound once at start.</summary>
    internal sealed class Settings
    {
        public readonly ConfigEntry<KeyCode> WindowKey;
        public readonly ConfigEntry<bool> LetFriendsIn;
        public readonly ConfigEntry<bool> ShowNotices;
        public readonly ConfigEntry<bool> ShowIcon;
        public readonly ConfigEntry<int> SizeStep;
        public readonly ConfigEntry<string> Icon;
        public readonly ConfigEntry<int> MaxPlayers;

        public Settings(ConfigFile config)
        {
            WindowKey = config.Bind("General", "WindowKey", KeyCode.F7, "The key that opens and closes the window (None for no key).");
            ShowIcon = config.Bind("General", "ShowIcon", true, "Show the window's icon in the icon bar.");
            Icon = config.Bind("General", "Icon", "Default", "Which icon the icon bar shows.");
            ShowNotices = config.Bind("General", "ShowNotices", true, "Show a notice when a request is answered for you or a ban ends.");
            LetFriendsIn = config.Bind("Requests", "LetFriendsIn", false, "Let Steam friends who ask to join in without asking you.");
            SizeStep = config.Bind("Session", "SizeStep", 4, "How far Shift-clicking - or + moves the player cap.");
            // MaxPlayers only bounds what the window offers: Session.SetCap still returns false
            // when Steam refuses the member limit.
            MaxPlayers = config.Bind("Session", "MaxPlayers", 32, "The highest player cap you can set. Sessions over 16 haven't been tried.");
        }
    }
}
