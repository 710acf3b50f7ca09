/*
 * Holds ini file data as recent file entries with a key and a path, pinned flags per key, and a
 * file order string.
 */
using System.Collections.Generic;

namespace SelreNex.Entities.CobraIniFile
{
    public class IniFileData
    {
        /// <summary>
        /// Both lists start empty, so entries can be added without a null check.
        /// </summary>
        public List<RecentFile> RecentFiles { get; set; } = new List<RecentFile>();
        public List<PinnedStatus> PinnedEntries { get; set; } = new List<PinnedStatus>();
        public string FileOrder { get; set; }
    }

    public class PinnedStatus
    {
        public string Key { get; set; }
        public bool IsPinned { get; set; }
    }

    public class RecentFile
    {
        public string Key { get; set; }
        public string Path { get; set; }
    }
}
