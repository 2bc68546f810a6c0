// Stand-in for the Tekla Structures Open API (not the real product): only the members this
// project calls.
using System.Collections.Generic;

namespace Tekla.Structures.Catalogs
{
    /// <summary>
    /// The profile catalog of the running program; it holds the profiles added to Profiles.
    /// </summary>
    public class CatalogHandler
    {
        public static readonly List<LibraryProfileItem> Profiles = new List<LibraryProfileItem>();

        public bool GetConnectionStatus()
        {
            return new Model.Model().GetConnectionStatus();
        }

        public IEnumerator<LibraryProfileItem> GetLibraryProfileItems()
        {
            return new List<LibraryProfileItem>(Profiles).GetEnumerator();
        }
    }

    public class LibraryProfileItem
    {
        public string ProfileName { get; set; }
        public string ProfileItemType { get; set; } = "";
        public string ProfileItemSubType { get; set; } = "";
    }
}
