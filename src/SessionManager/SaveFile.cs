using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BepInEx;

namespace SessionManager
{
    /// <summary>A session's setup as Save setup keeps it, for Use saved to put back.</summary>
    public sealed class SavedSetup
    {
        public string Name;
        public int Players;
        public bool Listed;
        public bool AskToJoin;
        /// <summary>The keys of the tags that were on.</summary>
        public List<string> Tags = new List<string>();
    }

    /// <summary>What the mod knows of a ban beyond the game's list: when, until when, and a note.</summary>
    public sealed class BanInfo
    {
        public string SteamId;
        public string Name;
        /// <summary>In UTC; default when the record came from a note and not a ban.</summary>
        public DateTime Banned;
        /// <summary>In UTC; none for a ban for good.</summary>
        public DateTime? Until;
        public string Note;
    }

    /// <summary>The saved setup and the ban records, kept in one XML file in the config folder.</summary>
    public sealed class SaveFile
    {
        private static readonly XmlSerializer Xml = new XmlSerializer(typeof(SaveFile));

        public SavedSetup Setup;
        public List<BanInfo> Bans = new List<BanInfo>();

        public static string FilePath => Path.Combine(Paths.ConfigPath, "SessionManager.saved.xml");

        public BanInfo Ban(string steamId) => Bans.FirstOrDefault(b => b.SteamId == steamId);

        /// <summary>A missing file leaves nothing saved; an unreadable one is logged and left alone.</summary>
        public void Load()
        {
            try
            {
                if (!File.Exists(FilePath)) return;
                using (var reader = new StreamReader(FilePath))
                {
                    var read = (SaveFile)Xml.Deserialize(reader);
                    Setup = read.Setup;
                    Bans = read.Bans ?? new List<BanInfo>();
                }
            }
            catch (Exception e) { Plugin.Log.LogError("Couldn't read " + FilePath + ": " + e.Message); }
        }

        /// <summary>False when the file couldn't be written, which is logged.</summary>
        public bool Save()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                using (var writer = new StreamWriter(FilePath)) Xml.Serialize(writer, this);
                return true;
            }
            catch (Exception e)
            {
                Plugin.Log.LogError("Couldn't save " + FilePath + ": " + e.Message);
                return false;
            }
        }
    }
}
