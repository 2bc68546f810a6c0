/*
 * GridPlane stores one grid plane through the indexer: an origin and two axis points, a label,
 * four extensions, and magnetic and drawing-visibility flags. Point getters wrap the stored value
 * in a new Point on each read, and the other getters cast it to string, double or bool. Compare
 * returns the Part comparison unchanged, so none of these plane values affect the result.
 */
namespace PribeDex.Tekla.Model
{
    public class GridPlane : Part
    {
        /// <summary>
        /// Keys for the stored values; the origin key's name is lowercase "origin", unlike the
        /// others.
        /// </summary>
        public static DGuidProp origin  =    new DGuidProp("{3DAE1ECC-1FD5-49C5-85AC-6B9950E4EC79}", "origin");
        public static DGuidProp axisX =      new DGuidProp("{9C471B90-5B4C-442E-AD27-B0159A4158A6}", "AxisX");
        public static DGuidProp axisY =      new DGuidProp("{595DE501-A987-4826-BB6C-196C253883FB}", "AxisY");
        public static DGuidProp label =      new DGuidProp("{55DCA528-375A-4BB6-8798-73D498C7914D}", "Label");
        public static DGuidProp isMagnetic = new DGuidProp("{2B43B259-AAC7-4AE8-A69E-45D566F90413}", "IsMagnetic");

        /// <summary>
        /// Each side has a single double extension, unlike Grid, which keeps one per axis.
        /// </summary>
        public static DGuidProp extensionLeft = new DGuidProp("{6DB8AA6D-2C59-428E-9E6A-68A91F96D848}", "ExtensionLeft");
        public static DGuidProp extensionRight = new DGuidProp("{8B65B9C6-020D-4683-83D6-1307FD598BCF}", "ExtensionRight");
        public static DGuidProp extensionBelow = new DGuidProp("{D088C03D-6B9D-4A02-B871-48FD12BFE16E}", "ExtensionBelow");
        public static DGuidProp extensionAbove = new DGuidProp("{A75A1837-C84D-416D-B6DD-8C756388034F}", "ExtensionAbove");
        public static DGuidProp drawingVisibility = new DGuidProp("{6048488D-E675-46BC-BB2F-FDD8B72C2980}", "DrawingVisibility");

        /// <summary>
        /// Origin, AxisX and AxisY are all stored as Point values; nothing here checks that the
        /// axes are independent or of unit length.
        /// </summary>
        public Point Origin
        {
            set { this[GridPlane.origin] = value; }
            get { return new Point(this[GridPlane.origin]); }
        }

        public Point AxisX
        {
            set { this[GridPlane.axisX] = value; }
            get { return new Point(this[GridPlane.axisX]); }
        }

        public Point AxisY
        {
            set { this[GridPlane.axisY] = value; }
            get { return new Point(this[GridPlane.axisY]); }
        }

        public string Label
        {
            set { this[GridPlane.label] = value; }
            get { return (string)this[GridPlane.label]; }
        }

        public bool IsMagnetic
        {
            set { this[GridPlane.isMagnetic] = value; }
            get { return (bool)this[GridPlane.isMagnetic]; }
        }

        public double ExtensionLeft
        {
            set { this[GridPlane.extensionLeft] = value; }
            get { return (double)this[GridPlane.extensionLeft]; }
        }

        public double ExtensionRight
        {
            set { this[GridPlane.extensionRight] = value; }
            get { return (double)this[GridPlane.extensionRight]; }
        }

        public double ExtensionBelow
        {
            set { this[GridPlane.extensionBelow] = value; }
            get { return (double)this[GridPlane.extensionBelow]; }
        }

        public double ExtensionAbove
        {
            set { this[GridPlane.extensionAbove] = value; }
            get { return (double)this[GridPlane.extensionAbove]; }
        }

        public bool DrawingVisibility
        {
            set { this[GridPlane.drawingVisibility] = value; }
            get { return (bool)this[GridPlane.drawingVisibility]; }
        }





        /// <summary>
        /// Wraps an existing object so its stored values read through the GridPlane properties.
        /// </summary>
        public GridPlane(DObject other) : base(other) { }

        /// <summary>
        /// Creates a new object in the repository with the GRIDPLANE kind.
        /// </summary>
        public GridPlane(IRepository repository) 
            : base(repository, ModelObject.ModelObjectEnum.GRIDPLANE) { }

        /// <summary>
        /// Only the Part fields are compared; origin, axes, label, extensions and flags are not
        /// added.
        /// </summary>
        public override DComparison Compare(DObject other)
        {
            return base.Compare(other);
        }



    }
}
