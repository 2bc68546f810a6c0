/*
 * Maps a model part's material, profile, position, name, class, prefixes and boolean sub-parts to
 * GUID-keyed properties on the underlying DObject. Typed getters build new Position, Material,
 * Profile and Part wrappers around the stored values on each read. SetNameAndDataOptions picks
 * user or default naming values according to the putUserDefInpParam flag. Compare starts from an
 * existence comparison and adds per-property results for four properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Tekla.Model {
    public class Part : ModelObject {
        #region Declaration
        public static DGuidProp material = new DGuidProp("{380FEDB8-2DE1-45B9-B95B-98E710B00895}", "Material");
        public static DGuidProp profile = new DGuidProp("{67060E5D-41F7-43CD-A8E5-18B0B2CE39DF}", "Profile");
        public static DGuidProp position = new DGuidProp("{26DA1EFD-5EBD-41CE-AFB0-84DD277BA5F5}", "Position");
        public static DGuidProp name = new DGuidProp("{CE9B1F4C-747E-4F39-AE33-C35562109FEC}", "Name");
        public static DGuidProp booleanParts = new DGuidProp("{51A375E9-BE50-4051-93CA-7B950AD28E0D}", "BooleanParts");
        public static DGuidProp className = new DGuidProp("{820B4C4D-D29D-4A93-A6A8-A86F049D0409}", "Class");

        public static DGuidProp prefixCastUnit = new DGuidProp("{BA185252-1E1C-43EF-B5F3-9BBF62E4C2A4}", "PrefixCastUnit");
        public static DGuidProp prefixPart = new DGuidProp("{BB240318-FF1D-46EA-AD21-82934089CF78}", "PrefixPart");
        public static DGuidProp prefixAssembly = new DGuidProp("{E75D533C-EF71-41FF-8403-6D9F7C339D69}", "PrefixAssembly");
        #endregion

        /// <summary>
        /// Each read wraps the stored value in a new Position, so changing the returned object does
        /// not go through this setter.
        /// </summary>
        public Position Position { get { return new Position(this[position]); } set { this[position] = value; } }
        public Material Material { get { return new Material(this[material]); } set { this[material] = value; } }
        public Profile Profile { get { return new Profile(this[profile]); } set { this[profile] = value; } }
        public string Name { get { return (string)this[name]; } set { this[name] = value; } }

        /// <summary>
        /// Read only by SetNameAndDataOptions; set it before that call to choose between user and
        /// default values.
        /// </summary>
        public bool putUserDefInpParam = false;
        /// <summary>
        /// With putUserDefInpParam set, each null or empty user value falls back to its default,
        /// and an empty class becomes "1". Without it, name and prefixes always take the defaults,
        /// but Class is taken from userClassName as given, even when null.
        /// </summary>
        public void SetNameAndDataOptions(string userObjectName, string userClassName, string userPrefixPartName, string userPrefixAssemblyName, string defaultName, string defaultPrefixPartName, string defaultPrefixAssemblyName) {
            if (putUserDefInpParam) {
                //Name
                if (userObjectName == null || userObjectName == "") {
                    Name = defaultName;
                } else {
                    Name = userObjectName;
                }
                //Class
                if (userClassName == null || userClassName == "") {
                    // Class has no default parameter, so the fixed value "1" stands in when the
                    // user value is null or empty.
                    Class = "1";
                } else {
                    Class = userClassName;
                }
                //PrefixPart
                if (userPrefixPartName == null || userPrefixPartName == "") {
                    PrefixPart = defaultPrefixPartName;
                } else {
                    PrefixPart = userPrefixPartName;
                }
                //PrefixAssembly
                if (userPrefixAssemblyName == null || userPrefixAssemblyName == "") {
                    PrefixAssembly = defaultPrefixAssemblyName;
                } else {
                    PrefixAssembly = userPrefixAssemblyName;
                }
            } else {
                Name = defaultName;
                PrefixPart = defaultPrefixPartName;
                PrefixAssembly = defaultPrefixAssemblyName;
                Class = userClassName;
            }
        }


        public string Class { get { return (string)this[className]; } set { this[className] = value; } }
        public string PrefixCastUnit { get { return (string)this[prefixCastUnit]; } set { this[prefixCastUnit] = value; } }
        public string PrefixAssembly { get { return (string)this[prefixAssembly]; } set { this[prefixAssembly] = value; } }
        public string PrefixPart { get { return (string)this[prefixPart]; } set { this[prefixPart] = value; } }
        /// <summary>
        /// Stored as a DArray of parts, and a null or empty list clears the property instead of
        /// storing an empty array.
        /// </summary>
        public IList<Part> BooleanParts {
            get {
                DObject o = this[booleanParts];
                // Any stored value that is not a DArray, including an unset one, reads as a new
                // empty list, so this getter never returns null.
                if (DArray.IsIt(o))
                    return new DArray(o).AsList.Select(p => new Part(p)).ToList();
                else
                    return new List<Part>();
            }
            set {
                if (value != null && value.Count() > 0) {
                    // Elements go to consecutive indices from 0 in enumeration order; for three
                    // parts that means indices 0, 1 and 2.
                    DArray da = new DArray(Repository);
                    int i = 0;
                    foreach (var bp in value)
                        da[i++] = bp;
                    this[booleanParts] = da;
                } else
                    this[booleanParts] = null;
            }
        }

        public Part(DObject other) : base(other) { }
        public Part(IRepository repository, ModelObjectEnum type) : base(repository, type) { }

        /// <summary>
        /// Name, Class and the prefix properties take no part in the comparison; only position,
        /// material, profile and boolean parts are added to it.
        /// </summary>
        public override DComparison Compare(DObject other) {
            DComparison cmp = CompareExistence(this, other);
            // Wraps other as a Part so its typed properties are read the same way as this part's.
            Part o = new Part(other);
            cmp.Add(position, Position.Compare(o.Position));
            cmp.Add(material, Material.Compare(o.Material));
            cmp.Add(profile, Profile.Compare(o.Profile));
            // Boolean parts are compared as lists, with the lambda building a Part around Null for
            // the list comparison to use.
            cmp.Add(booleanParts, Compare(BooleanParts, o.BooleanParts, () => new Part(Null)));
            return cmp;
        }
    }
}
