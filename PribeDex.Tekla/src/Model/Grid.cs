/*
 * Grid stores a grid through the indexer: its name, X, Y and Z coordinates and labels as strings,
 * left and right extensions per axis as doubles, and a magnetic flag. Every property reads and
 * writes its own DGuidProp key with no parsing or checks, so coordinate strings are kept exactly
 * as given. Compare adds one DComparison per property to the Part comparison, each built from the
 * two objects' values.
 */
namespace PribeDex.Tekla.Model
{
    public class Grid : Part
    {
        #region data props
        /// <summary>
        /// Fourteen keys, one per property below. The coordinate and label keys hold strings, the
        /// extension keys doubles and isMagnetic a bool.
        /// </summary>
        public static DGuidProp gridName = new DGuidProp("{93CF876F-4CFF-4DFB-816C-CE1A512E5DC7}", "Name");
        public static DGuidProp coordinateX = new DGuidProp("{1B807FFE-DDC3-4702-BC3C-87EBE4F7026E}", "CoordinateX");
        public static DGuidProp coordinateY = new DGuidProp("{4AF9C789-9EAD-4FF2-904C-41EC02ED53C1}", "CoordinateY");
        public static DGuidProp coordinateZ = new DGuidProp("{64F78209-2914-437D-81E5-C152A59F74B0}", "CoordinateZ");
        public static DGuidProp labelX = new DGuidProp("{01330408-CCE6-4144-8B8D-3E3ACA3A9650}", "LabelX");
        public static DGuidProp labelY = new DGuidProp("{A4DB4E70-002B-42A2-80D5-304F32756B59}", "LabelY");
        public static DGuidProp labelZ = new DGuidProp("{82874EBD-B5AF-4209-8589-74C1804B5973}", "LabelZ");
        public static DGuidProp extensionLeftX = new DGuidProp("{95FDEDDE-8A1E-4D1A-96C8-8149FC72F72A}", "ExtensionLeftX");
        public static DGuidProp extensionLeftY = new DGuidProp("{4F4BE704-C281-45D6-B92C-2D6D2D8A201D}", "ExtensionLeftY");
        public static DGuidProp extensionLeftZ = new DGuidProp("{673B1492-DB95-4E91-90E9-950D562AA156}", "ExtensionLeftZ");
        public static DGuidProp extensionRightX = new DGuidProp("{69BE7723-8F48-4861-A1F7-DC775FC0013F}", "ExtensionRightX");
        public static DGuidProp extensionRightY = new DGuidProp("{D07F3CBF-3464-4BF2-94AB-2A5FFA58B685}", "ExtensionRightY");
        public static DGuidProp extensionRightZ = new DGuidProp("{5DDB9C6D-2552-4F66-8EEB-9CC4484F4852}", "ExtensionRightZ");
        public static DGuidProp isMagnetic = new DGuidProp("{C82C9361-2233-42E3-8271-4D751433BA23}", "IsMagnetic");
#endregion

        #region properties
        /// <summary>
        /// Stored under the key whose name is "Name".
        /// </summary>
        public string GridName
        {
            set { this[Grid.gridName] = value; }
            get { return (string)this[Grid.gridName]; }
        }

        /// <summary>
        /// Coordinates are strings, one per axis, holding whatever the caller supplied, since
        /// nothing here splits or converts them.
        /// </summary>
        public string CoordinateX
        {
            set { this[Grid.coordinateX] = value; }
            get { return (string)this[Grid.coordinateX]; }
        }

        public string CoordinateY
        {
            set { this[Grid.coordinateY] = value; }
            get { return (string)this[Grid.coordinateY]; }
        }

        public string CoordinateZ
        {
            set { this[Grid.coordinateZ] = value; }
            get { return (string)this[Grid.coordinateZ]; }
        }

        /// <summary>
        /// Labels, like coordinates, are plain strings per axis.
        /// </summary>
        public string LabelX
        {
            set { this[Grid.labelX] = value; }
            get { return (string)this[Grid.labelX]; }
        }

        public string LabelY
        {
            set { this[Grid.labelY] = value; }
            get { return (string)this[Grid.labelY]; }
        }

        public string LabelZ
        {
            set { this[Grid.labelZ] = value; }
            get { return (string)this[Grid.labelZ]; }
        }

        /// <summary>
        /// Extensions are kept as doubles, one per axis and side; each getter casts the stored
        /// value to double, unlike the string-typed coordinates.
        /// </summary>
        public double ExtensionLeftX
        {
            set { this[Grid.extensionLeftX] = value; }
            get { return (double)this[Grid.extensionLeftX]; }
        }

        public double ExtensionLeftY
        {
            set { this[Grid.extensionLeftY] = value; }
            get { return (double)this[Grid.extensionLeftY]; }
        }

        public double ExtensionLeftZ
        {
            set { this[Grid.extensionLeftZ] = value; }
            get { return (double)this[Grid.extensionLeftZ]; }
        }

        public double ExtensionRightX
        {
            set { this[Grid.extensionRightX] = value; }
            get { return (double)this[Grid.extensionRightX]; }
        }

        public double ExtensionRightY
        {
            set { this[Grid.extensionRightY] = value; }
            get { return (double)this[Grid.extensionRightY]; }
        }

        public double ExtensionRightZ
        {
            set { this[Grid.extensionRightZ] = value; }
            get { return (double)this[Grid.extensionRightZ]; }
        }

        /// <summary>
        /// Read by casting the stored value to bool.
        /// </summary>
        public bool IsMagnetic
        {
            set { this[Grid.isMagnetic] = value; }
            get { return (bool)this[Grid.isMagnetic]; }
        }
#endregion


        /// <summary>
        /// Wraps an existing object so its stored values read through the Grid properties; Compare
        /// uses this on the other object.
        /// </summary>
        public Grid(DObject other) : base(other) { }

        /// <summary>
        /// Creates a new object in the repository with the GRID kind.
        /// </summary>
        public Grid(IRepository repository) 
            : base(repository, ModelObject.ModelObjectEnum.GRID) { }

        /// <summary>
        /// The base Part fields are compared, then the grid's name, coordinates, labels,
        /// extensions and magnetic flag.
        /// </summary>
        public override DComparison Compare(DObject other)
        {
            // Wrapping the other object lets its values be read through the same properties.
            var other2 = new Grid(other);

            var result = base.Compare(other);
            // Each entry pairs this grid's value with the other's under the matching key, in the
            // order the keys are declared.
            result.Add(gridName, new DComparison(GridName, other2.GridName));
            result.Add(coordinateX, new DComparison(CoordinateX, other2.CoordinateX));
            result.Add(coordinateY, new DComparison(CoordinateY, other2.CoordinateY));
            result.Add(coordinateZ, new DComparison(CoordinateZ, other2.CoordinateZ));
            result.Add(labelX, new DComparison(LabelX, other2.LabelX));
            result.Add(labelY, new DComparison(LabelY, other2.LabelY));
            result.Add(labelZ, new DComparison(LabelZ, other2.LabelZ));
            result.Add(extensionLeftX, new DComparison(ExtensionLeftX, other2.ExtensionLeftX));
            result.Add(extensionLeftY, new DComparison(ExtensionLeftY, other2.ExtensionLeftY));
            result.Add(extensionLeftZ, new DComparison(ExtensionLeftZ, other2.ExtensionLeftZ));
            result.Add(extensionRightX, new DComparison(ExtensionRightX, other2.ExtensionRightX));
            result.Add(extensionRightY, new DComparison(ExtensionRightY, other2.ExtensionRightY));
            result.Add(extensionRightZ, new DComparison(ExtensionRightZ, other2.ExtensionRightZ));
            result.Add(isMagnetic, new DComparison(IsMagnetic, other2.IsMagnetic));
            return result;
        }
    }
}
