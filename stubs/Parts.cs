// Stand-in for the Tekla Structures Open API (not the real product): only the members this
// project calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class NumberingSeries
    {
        public string Prefix { get; set; }
    }

    public class Material
    {
        public string MaterialString { get; set; }
    }

    public class Profile
    {
        public string ProfileString { get; set; }
    }

    public class Position
    {
        public enum DepthEnum { FRONT, BEHIND, MIDDLE }
        public enum PlaneEnum { LEFT, MIDDLE, RIGHT }
        public enum RotationEnum { BACK, FRONT, TOP, BELOW }

        public DepthEnum Depth { get; set; }
        public PlaneEnum Plane { get; set; }
        public RotationEnum Rotation { get; set; }
        public double DepthOffset { get; set; }
        public double PlaneOffset { get; set; }
        public double RotationOffset { get; set; }
    }

    public class Offset
    {
        public double Dx { get; set; }
        public double Dy { get; set; }
        public double Dz { get; set; }
    }

    public abstract class Part : ModelObject
    {
        protected Part()
        {
            AssemblyNumber = new NumberingSeries();
            PartNumber = new NumberingSeries();
            Material = new Material();
            Profile = new Profile();
            Position = new Position();
        }

        public string Name { get; set; }
        public string Class { get; set; }
        public NumberingSeries AssemblyNumber { get; private set; }
        public NumberingSeries PartNumber { get; private set; }
        public Material Material { get; private set; }
        public Profile Profile { get; private set; }
        public Position Position { get; private set; }

        public bool Insert()
        {
            return InsertObject();
        }

        public bool Modify()
        {
            // In this stub Modify writes nothing and only reports whether the part is in the
            // model, since the in-memory object already carries its changes; Tekla writes the
            // changed properties to the model.
            return IsInModel;
        }

        /// <summary>
        /// The cuts made in this part.
        /// </summary>
        public IEnumerable GetBooleans()
        {
            var objects = Model.Objects;
            // This stub gives a list of the cuts whose father is this part, or an empty list when
            // not connected; Tekla returns a ModelObjectEnumerator.
            return objects == null ? new List<BooleanPart>() : objects.OfType<BooleanPart>().Where(b => b.Parent == this).ToList();
        }
    }

    public class Beam : Part
    {
        public enum BeamTypeEnum { BEAM, PANEL, STRIP_FOOTING, PAD_FOOTING, COLUMN }

        public Beam(BeamTypeEnum type)
        {
            Type = type;
            StartPoint = new Point();
            EndPoint = new Point();
            StartPointOffset = new Offset();
            EndPointOffset = new Offset();
        }

        public BeamTypeEnum Type { get; private set; }
        public Point StartPoint { get; private set; }
        public Point EndPoint { get; private set; }
        public Offset StartPointOffset { get; private set; }
        public Offset EndPointOffset { get; private set; }
    }

    public class ContourPlate : Part
    {
        public enum ContourPlateTypeEnum { PLATE, SLAB, UNKNOWN }

        public ContourPlate()
        {
            Contour = new Contour();
        }

        public Contour Contour { get; set; }
        public ContourPlateTypeEnum Type { get; set; }
    }

    public class Contour
    {
        private readonly ArrayList points = new ArrayList();

        public void AddContourPoint(ContourPoint point)
        {
            points.Add(point);
        }

        public ArrayList ContourPoints { get { return points; } }
    }

    public class ContourPoint : Point
    {
        public ContourPoint()
        {
            Chamfer = new Chamfer();
        }

        public Chamfer Chamfer { get; private set; }
    }

    public class Chamfer
    {
        public enum ChamferTypeEnum
        {
            CHAMFER_NONE, CHAMFER_LINE, CHAMFER_ROUNDING, CHAMFER_ARC, CHAMFER_ARC_POINT, CHAMFER_SQUARE,
            CHAMFER_SQUARE_PARALLEL, CHAMFER_LINE_AND_ARC
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double DZ1 { get; set; }
        public double DZ2 { get; set; }
        public ChamferTypeEnum Type { get; set; }
    }

    /// <summary>
    /// A cut: the operative part is taken out of the father part.
    /// </summary>
    public class BooleanPart : ModelObject
    {
        /// <summary>
        /// In this stub Father can only be set, unlike Tekla, where it can also be read.
        /// </summary>
        public Part Father { set { Parent = value; } }

        public Part OperativePart { get; private set; }

        public bool SetOperativePart(Part part)
        {
            OperativePart = part;
            return part != null;
        }

        public bool Insert()
        {
            return OperativePart != null && Parent != null && InsertObject();
        }
    }

    public class Grid : ModelObject
    {
        public string CoordinateX { get; set; }
        public string CoordinateY { get; set; }
        public string CoordinateZ { get; set; }
        public string LabelX { get; set; }
        public string LabelY { get; set; }
        public string LabelZ { get; set; }
        public double ExtensionLeftX { get; set; }
        public double ExtensionLeftY { get; set; }
        public double ExtensionLeftZ { get; set; }
        public double ExtensionRightX { get; set; }
        public double ExtensionRightY { get; set; }
        public double ExtensionRightZ { get; set; }

        public bool Insert()
        {
            return InsertObject();
        }
    }

    public class GridPlane : ModelObject
    {
        public Plane Plane { get; set; }
        public string Label { get; set; }

        public Grid Father { set { Parent = value; } }

        public bool Insert()
        {
            return Parent != null && InsertObject();
        }
    }
}
