namespace SessionManager
{
    /// <summary>How far the player cap may be lifted.</summary>
    internal static class Lift
    {
        private const int Tried = 16;

        /// <summary>MaxPlayers in the settings file.</summary>
        public static int Max => Plugin.Settings.MaxPlayers.Value;

        /// <summary>Sessions bigger than this haven't been tried.</summary>
        public static bool Experimental(int players) => players > Tried;
    }
}
