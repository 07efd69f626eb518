/*
 * Polls the lobby's "Name" data at most once a second and writes the filtered result into the
 * player panel's private name text through a Harmony field reference. The filtered string is
 * cached against the raw one, so Game.Filter runs only when the name changes. Any exception
 * switches the updater off for good.
 */
using System.Linq;
using HarmonyLib;
using OnTogetherMods.Shared;
using Steamworks;
using TMPro;
using UnityEngine;

namespace SessionManager
{
    // Keeps the session's name in the player list in step with the lobby's "Name" data,
    // filtered the way the game filters it, so a rename shows there without rejoining.
    internal static class LobbyNameText
    {
        private const float CheckInterval = 1f;

        // Looked up once, the first time it's needed; if that fails, this stops and says so once.
        private static AccessTools.FieldRef<PlayerPanelController, TextMeshProUGUI> _text;
        private static bool _broken;

        // CheckSoon makes the next Update read the name again right away.
        private static float _nextCheck;

        // The last name read from the lobby, and what the list shows for it.
        private static string _raw;
        private static string _shown;

        public static void CheckSoon() => _nextCheck = 0f;

        public static void Update(CSteamID lobby)
        {
            // Returning here leaves the timer alone, so a Nil lobby is checked again on the very
            // next call.
            if (_broken || lobby == CSteamID.Nil || Time.unscaledTime < _nextCheck) return;
            // The timer moves on before the read, so an empty name or a missing panel still waits
            // a full second before the next try.
            _nextCheck = Time.unscaledTime + CheckInterval;
            try
            {
                var raw = SteamMatchmaking.GetLobbyData(lobby, "Name");
                // An empty lobby name leaves whatever the list already shows.
                if (string.IsNullOrEmpty(raw)) return;
                if (raw != _raw)
                {
                    _raw = raw;
                    _shown = Game.Filter(raw);
                }

                var panel = NetworkSingleton<PlayerPanelController>.I;
                if (panel == null) return;

                // Looked up lazily because a lookup failure then lands in the catch below and sets
                // _broken.
                if (_text == null) _text = AccessTools.FieldRefAccess<PlayerPanelController, TextMeshProUGUI>("_lobbyNameText");
                var text = _text(panel);
                // Written only on a difference, so an unchanged name never touches the text; a
                // game reset is corrected within a second.
                if (text != null && text.text != _shown) text.text = _shown;
            }
            catch (System.Exception e)
            {
                _broken = true;
                Plugin.Log.LogWarning("Couldn't update the session name in the player list, so a new name shows there only after rejoining: " + e.Message);
            }
        }
    }
}
