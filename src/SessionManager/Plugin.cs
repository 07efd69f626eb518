/*
 * Starts the mod when the loader creates the plugin. It keeps the logger and the bound settings in
 * static fields, adds a ManagerWindow component to a GameObject kept across scene loads, registers
 * shell commands, then applies the assembly's Harmony patches.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;

namespace SessionManager
{
    /// <summary>The mod's start: the loader creates this, and it sets the rest up.</summary>
    [BepInPlugin(Guid, "Session Manager", "1.0.0")]
    public sealed class Plugin : BaseUnityPlugin
    {
        public const string Guid = "OnTogetherMods.SessionManager";

        internal static ManualLogSource Log;
        internal static Settings Settings;

        private void Awake()
        {
            // Log is set first because SaveFile reports its read and write errors through
            // Plugin.Log.
            Log = Logger;
            Settings = new Settings(Config);

            var window = new GameObject("SessionManager");
            DontDestroyOnLoad(window);
            window.AddComponent<ManagerWindow>();
            ShellCommands.Register();

            new Harmony(Guid).PatchAll(typeof(Plugin).Assembly);
            Log.LogInfo("Session Manager is ready. " + Settings.WindowKey.Value + " opens it.");
        }
    }
}
