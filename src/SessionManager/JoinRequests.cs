using System;
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using Steamworks;

namespace SessionManager
{
    internal enum Answer { Accept, Reject, Wait }

    /// <summary>Someone waiting for the host to let them in.</summary>
    internal sealed class JoinRequest
    {
        public CSteamID Id;
        public string Name;
        public DateTime Asked;
    }

    /// <summary>
    /// The game's join requests ("Ask to join"). Rule, when set, answers each new one as it comes
    /// in, and Answered tells of each it accepted or rejected; Wait leaves it in the game's popup.
    /// </summary>
    [HarmonyPatch]
    internal static class JoinRequests
    {
        public static Func<CSteamID, Answer> Rule;

        public static event Action<string, Answer> Answered;

        public static void Waiting(List<JoinRequest> list)
        {
            list.Clear();
            list.AddRange(JoinRequestPopup.Waiting.Select(r => new JoinRequest { Id = r.SteamId, Name = r.Name, Asked = r.Asked }));
        }

        /// <summary>False when that request isn't waiting anymore.</summary>
        public static bool Accept(CSteamID id) => JoinRequestPopup.Respond(id, true);

        public static bool Reject(CSteamID id) => JoinRequestPopup.Respond(id, false);

        [HarmonyPatch(typeof(JoinRequestPopup), nameof(JoinRequestPopup.Show)), HarmonyPostfix]
        private static void Asked(CSteamID steamId, string name)
        {
            var answer = Rule?.Invoke(steamId) ?? Answer.Wait;
            if (answer == Answer.Wait) return;
            if (answer == Answer.Accept ? Accept(steamId) : Reject(steamId)) Answered?.Invoke(name, answer);
        }
    }
}
