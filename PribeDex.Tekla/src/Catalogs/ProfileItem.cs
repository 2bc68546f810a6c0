/*
 * Exposes three string properties (profile name, item type and item subtype) kept on the
 * underlying DObject under fixed GUID-keyed property descriptors, reading and writing each through
 * the DObject indexer. ProfileItem only passes its two constructors on to DObject, and
 * LibraryProfileItem adds the typed accessors on top of it.
 */
namespace PribeDex.Tekla.Catalogs {
    public class LibraryProfileItem : ProfileItem {
        static DGuidProp profileName = new DGuidProp("{C0A7D723-A60E-402C-9D8D-727C2DA9AA59}", "ProfileName");
        static DGuidProp profileItemType = new DGuidProp("{44F83DC6-CB48-47CE-AA91-56AA796EC206}", "ProfileItemType");
        static DGuidProp profileItemSubType = new DGuidProp("{CE98088D-CDD8-445D-A360-474CE69AA36D}", "ProfileItemSubType");

        public string ProfileName { get { return (string)this[profileName]; } set { this[profileName] = value; } }
        public string ProfileItemType { get { return (string)this[profileItemType]; } set { this[profileItemType] = value; } }
        public string ProfileItemSubType { get { return (string)this[profileItemSubType]; } set { this[profileItemSubType] = value; } }

        /// <summary>
        /// Wraps an existing DObject through the base constructor so its stored values can be read
        /// through the typed properties.
        /// </summary>
        public LibraryProfileItem(DObject other) : base(other) { }
        public LibraryProfileItem(IRepository repository) : base(repository) { }
    }

    public class ProfileItem : DObject {
        public ProfileItem(DObject other) : base(other) { }
        protected ProfileItem(IRepository repository) : base(repository) { }
    }
}
