using HarmonyLib;

namespace SessionManager
{
    /// <summary>
    /// Keeps the game's player input away from what the window is using: its keys while a name or
    /// a note is being typed, and its clicks while the pointer is over the window.
    /// </summary>
    [HarmonyPatch]
    internal static class HoldBack
    {
        [HarmonyPatch(typeof(PlayerInput), nameof(PlayerInput.Key)), HarmonyPrefix]
        private static bool Key() => !ManagerWindow.HoldsKeys;

        [HarmonyPatch(typeof(PlayerInput), nameof(PlayerInput.Click)), HarmonyPrefix]
        private static bool Click() => !ManagerWindow.IsMouseOver;
    }
}
