/*
 * Beam wraps a stored DObject. Start and end points, their offsets and the type name are read and
 * written through the indexer with DGuidProp keys. Thickness, contour corners, bounding box,
 * LocalX, alignment offset, max thickness, height and contour are plain in-memory fields that
 * calling code sets. SetBoundingBox turns the four contour corners, the two thicknesses, LocalX
 * and Position.Plane into eight box corners, so those must be filled first. isValidContour1 and
 * isValidContour2 walk a point list against the corners, and Compare extends the base comparison
 * with the stored points and offsets only.
 */
using System;
using System.Collections.Generic;

using PribeDex.Geometry;

namespace PribeDex.Tekla.Model
{
    public class Beam : Part
    {
        #region data props
        /// <summary>
        /// Keys for the stored values; each pairs a fixed GUID string with a name, and the
        /// properties below pass them to the indexer.
        /// </summary>
        public static DGuidProp startPoint = new DGuidProp("{29A57358-FE8C-49D6-9923-EA7B0FD5C41D}", "StartPoint");
        public static DGuidProp startPointOffset = new DGuidProp("{C596D062-E02A-4063-A277-D2D8D9F3D9BF}", "StartPointOffset");
        public static DGuidProp endPoint = new DGuidProp("{A5BBCAC9-0977-4FBD-922A-5FFF0A575A7D}", "EndPoint");
        public static DGuidProp endPointOffset = new DGuidProp("{A9F20BB3-83DA-4E47-9A96-35EB449A17C7}", "EndPointOffset");
        public static DGuidProp type = new DGuidProp("{02A63667-6A35-465A-8EBE-C5A006A5DB63}", "Type");
        #endregion

        #region enums
        /// <summary>
        /// Starts at -1, so BEAM is 0 and COLUMN is 4; the Type property stores the member's name,
        /// not this number.
        /// </summary>
        public enum TypeEnum
        {
            UNKNOWN = -1,
            BEAM,
            PANEL,
            STRIP_FOOTING,
            PAD_FOOTING,
            COLUMN
        };
        #endregion

        /// <summary>
        /// In SetBoundingBox, thickness[1] sets the offset of the left corners (contour points 0
        /// and 1) and thickness[0] that of the right corners (2 and 3).
        /// </summary>
        double[] thickness = new double[2];
        BoundingBox3D contourBound = new BoundingBox3D();
        /// <summary>
        /// Both arrays start with null elements. The contour accessors just return them, and
        /// SetBoundingBox writes X, Y and Z into existing BoundingBox elements, so each of the
        /// eight needs an instance before it runs.
        /// </summary>
        ContourPoint[] contourPoints = new ContourPoint[4];
        ContourPoint[] boundingBox = new ContourPoint[8];


        #region contour accessors
        /// <summary>
        /// Index map used throughout: 0 left bottom, 1 left top, 2 right top, 3 right bottom. The
        /// accessors go through ContourPoints, so replacing that array changes what they see.
        /// </summary>
        public ContourPoint ContourPointRightTop
        {
            set { ContourPoints[2] = value; }
            get { return ContourPoints[2]; }
        }

        public ContourPoint ContourPointRightBottom
        {
            set { ContourPoints[3] = value; }
            get { return ContourPoints[3]; }
        }

        public ContourPoint ContourPointLeftBottom
        {
            set { ContourPoints[0] = value; }
            get { return ContourPoints[0]; }
        }

        public ContourPoint ContourPointLeftTop
        {
            set { ContourPoints[1] = value; }
            get { return ContourPoints[1]; }
        }
        #endregion

        #region properties to calculation
        public double[] Thickness
        {
            set { thickness = value; }
            get { return thickness; }
        }

        public BoundingBox3D ContourBound
        {
            set { contourBound = value; }
            get { return contourBound; }
        }

        public ContourPoint[] ContourPoints
        {
            set { contourPoints = value; }
            get { return contourPoints; }
        }

        public ContourPoint[] BoundingBox
        {
            set { boundingBox = value; }
            get { return boundingBox; }
        }

        Point3D localX;
        public Point3D LocalX
        {
            set { localX = value; }
            get { return localX; }
        }

        double alignmentOffset;
        public double AlignmentOffset
        {
            set { alignmentOffset = value; }
            get { return alignmentOffset; }
        }
        #endregion

        #region increasing properties

        /// <summary>
        /// Name lookups for Type. The static constructor fills typeToString as the inverse of
        /// stringToType, so a new enum member needs only one new entry there.
        /// </summary>
        static Dictionary<string, TypeEnum> stringToType;
        static Dictionary<TypeEnum, string> typeToString;

        static Beam ()
        {
            Beam.stringToType = new Dictionary<string, TypeEnum>() {
                {"UNKNOWN", TypeEnum.UNKNOWN}
                ,{"BEAM", TypeEnum.BEAM}
                ,{"PANEL", TypeEnum.PANEL}
                ,{"STRIP_FOOTING", TypeEnum.STRIP_FOOTING}
                ,{"PAD_FOOTING", TypeEnum.PAD_FOOTING}
                ,{"COLUMN", TypeEnum.COLUMN}
            };
            Beam.typeToString = new Dictionary<TypeEnum, string>();
            foreach (var kv in Beam.stringToType)
            {
                Beam.typeToString[kv.Value] = kv.Key;
            }
        }

        /// <summary>
        /// Picks a default class name from Type and passes it with the other arguments to the
        /// seven-argument SetNameAndDataOptions. PANEL maps to "Wall", while STRIP_FOOTING,
        /// PAD_FOOTING and UNKNOWN keep the empty string.
        /// </summary>
        public void SetNameAndDataOptions(
            string userObjectName, string userClassName, string userPrefixPartName, 
            string userPrefixAssemblyName, 
            string defaultPrefixPartName, string defaultPrefixAssemblyName
            )
        {
            string defaultClassName = "";
            switch (Type)
            {
                case TypeEnum.BEAM:
                    defaultClassName = "BEAM";
                    break;
                case TypeEnum.COLUMN:
                    defaultClassName = "COLUMN";
                    break;
                case TypeEnum.PANEL:
                    defaultClassName = "Wall";

                    break;
            }

            this.SetNameAndDataOptions(
                userObjectName, userClassName, userPrefixPartName, 
                userPrefixAssemblyName, 
                defaultClassName, defaultPrefixPartName, defaultPrefixAssemblyName
                );
        }

        #endregion


        /// <summary>
        /// Wraps an existing object so its stored values read through the Beam properties; Compare
        /// uses this on the other object.
        /// </summary>
        public Beam(DObject other)
            : base(other)
        {

        }

        /// <summary>
        /// Creates a new object in the repository tagged with the BEAM kind.
        /// </summary>
        public Beam(IRepository repository)
            : base(repository, ModelObject.ModelObjectEnum.BEAM)
        {

        }

        #region properties
        /// <summary>
        /// Each read wraps the stored value in a new Point; the setter stores the given Point under
        /// the key.
        /// </summary>
        public Point EndPoint
        {
            get { return new Point(this[endPoint]); }
            set { this[endPoint] = value; }
        }

        public Offset EndPointOffset
        {
            get { return new Offset(this[endPointOffset]); }
            set { this[endPointOffset] = value; }
        }

        public Point StartPoint
        {
            get { return new Point(this[startPoint]); }
            set { this[startPoint] = value; }
        }

        public Offset StartPointOffset
        {
            get { return new Offset(this[startPointOffset]); }
            set { this[startPointOffset] = value; }
        }

        /// <summary>
        /// No stored value, or a stored string missing from the lookup, reads as UNKNOWN. Writing a
        /// value outside the enum, such as (TypeEnum)7, stores "UNKNOWN".
        /// </summary>
        public TypeEnum Type
        {
            get
            {
                var str = (string)this[type];
                if (str != null && stringToType.ContainsKey(str)) return stringToType[str];
                else return TypeEnum.UNKNOWN;
            }
            set
            {
                if (typeToString.ContainsKey(value)) this[type] = typeToString[value];
                else this[type] = typeToString[TypeEnum.UNKNOWN];
            }
        }
        #endregion 




        /// <summary>
        /// Starts from the Part comparison and adds the start and end points and their offsets,
        /// each compared by its own Compare. Type and the in-memory fields take no part.
        /// </summary>
        public override DComparison Compare(DObject other)
        {
            Beam beam = new Beam(other);

            DComparison ret = base.Compare(other);
            ret.Add(startPoint, StartPoint.Compare(beam.StartPoint));
            ret.Add(endPoint, EndPoint.Compare(beam.EndPoint));
            ret.Add(startPointOffset, StartPointOffset.Compare(beam.StartPointOffset));
            ret.Add(endPointOffset, EndPointOffset.Compare(beam.EndPointOffset));

            return ret;
        }



        /// <summary>
        /// Together with getPerpendicularOffsetY and the signs applied in SetBoundingBox, this
        /// yields value times (-LocalX.Y, LocalX.X), the direction turned 90 degrees in the XY
        /// plane. For LocalX (1, 0) and value 200 the offset is (0, 200).
        /// </summary>
        public double getPerpendicularOffsetX(double value)
        {
            return value * LocalX.Y;
        }

        public double getPerpendicularOffsetY(double value)
        {
            return value * LocalX.X;
        }

        /// <summary>
        /// Corners 0 and 3 come from the bottom contour points and corners 4 and 7 from the top
        /// ones, each shifted by the offset. Corners 1, 2, 5 and 6 are the same points shifted by
        /// the opposite offset, and Z is copied unchanged. By default the whole thickness goes to
        /// the left of LocalX and the opposite corners sit on the contour. MIDDLE splits it half
        /// each way with the side swapped, and RIGHT moves it all to the other side.
        /// </summary>
        public void SetBoundingBox()
        {
            double offsetX1 = -getPerpendicularOffsetX(thickness[1]);
            double offsetY1 =  getPerpendicularOffsetY(thickness[1]);
            double offsetX2 = -getPerpendicularOffsetX(thickness[0]);
            double offsetY2 =  getPerpendicularOffsetY(thickness[0]);

            double oppOffsetX1 = 0;
            double oppOffsetY1 = 0;
            double oppOffsetX2 = 0;
            double oppOffsetY2 = 0;
            
            // Example with LocalX (1, 0), thickness[1] 200 and ContourPoints[0] at (0, 0, 0). The
            // default gives corner 0 at (0, 200, 0) and corner 1 at (0, 0, 0). MIDDLE gives (0,
            // -100, 0) and (0, 100, 0). RIGHT gives (0, -200, 0) and (0, 0, 0).
            switch (Position.Plane)
            {
                case Position.PlaneEnum.MIDDLE:
                    offsetX1 = getPerpendicularOffsetX(thickness[1] / 2);

                    offsetY1 = -getPerpendicularOffsetY(thickness[1] / 2);
                    offsetX2 = getPerpendicularOffsetX(thickness[0] / 2);
                    offsetY2 = -getPerpendicularOffsetY(thickness[0] / 2);

                    oppOffsetX1 = -offsetX1;
                    oppOffsetY1 = -offsetY1;
                    oppOffsetX2 = -offsetX2;
                    oppOffsetY2 = -offsetY2;

                    break;
                case Position.PlaneEnum.RIGHT:
                    offsetX1 = -offsetX1;
                    offsetY1 = -offsetY1;
                    offsetX2 = -offsetX2;
                    offsetY2 = -offsetY2;

                    break;
            }

            BoundingBox[0].X = ContourPoints[0].X + offsetX1;
            BoundingBox[0].Y = ContourPoints[0].Y + offsetY1;
            BoundingBox[0].Z = ContourPoints[0].Z;

            BoundingBox[4].X = ContourPoints[1].X + offsetX1;
            BoundingBox[4].Y = ContourPoints[1].Y + offsetY1;
            BoundingBox[4].Z = ContourPoints[1].Z;

            BoundingBox[7].X = ContourPoints[2].X + offsetX2;
            BoundingBox[7].Y = ContourPoints[2].Y + offsetY2;
            BoundingBox[7].Z = ContourPoints[2].Z;

            BoundingBox[3].X = ContourPoints[3].X + offsetX2;
            BoundingBox[3].Y = ContourPoints[3].Y + offsetY2;
            BoundingBox[3].Z = ContourPoints[3].Z;

            BoundingBox[1].X = ContourPoints[0].X + oppOffsetX1;
            BoundingBox[1].Y = ContourPoints[0].Y + oppOffsetY1;
            BoundingBox[1].Z = ContourPoints[0].Z;

            BoundingBox[5].X = ContourPoints[1].X + oppOffsetX1;
            BoundingBox[5].Y = ContourPoints[1].Y + oppOffsetY1;
            BoundingBox[5].Z = ContourPoints[1].Z;

            BoundingBox[6].X = ContourPoints[2].X + oppOffsetX2;
            BoundingBox[6].Y = ContourPoints[2].Y + oppOffsetY2;
            BoundingBox[6].Z = ContourPoints[2].Z;

            BoundingBox[2].X = ContourPoints[3].X + oppOffsetX2;
            BoundingBox[2].Y = ContourPoints[3].Y + oppOffsetY2;
            BoundingBox[2].Z = ContourPoints[3].Z;
        }

        /// <summary>
        /// Exact equality of the rounded X, Y and Z values.
        /// </summary>
        private bool isEqualCoordinate(ContourPoint p, ContourPoint p1) {
            return ((p.XRounded == p1.XRounded) && (p.YRounded == p1.YRounded) && (p.ZRounded == p1.ZRounded));
        }

        /// <summary>
        /// True when the point shares rounded X and Y with the left-top or right-top corner, or its
        /// rounded Z equals that of the left-bottom or left-top corner.
        /// </summary>
        private bool inContourLine(ContourPoint point) {
            if ((point.XRounded == ContourPointLeftTop.XRounded && point.YRounded == ContourPointLeftTop.YRounded) || 
                (point.XRounded == ContourPointRightTop.XRounded && point.YRounded == ContourPointRightTop.YRounded) || 
                point.ZRounded == ContourPointLeftBottom.ZRounded || 
                point.ZRounded == ContourPointLeftTop.ZRounded)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks cPoints from index 0 up to the first point whose rounded Z equals the right-top
        /// corner's. On the way it notes whether the right-bottom corner is passed and stops early
        /// at any point that fails inContourLine. It returns false only when no point failed,
        /// right-bottom was passed and the stop point equals right-top; every other case returns
        /// true. If no point reaches that Z, the loop indexes past the end of the list, which for a
        /// List&lt;T&gt; throws ArgumentOutOfRangeException.
        /// </summary>
        public bool isValidContour1(IList<ContourPoint> cPoints)
        {
            bool isValid = true;
            bool isFound = false;
            int counter = 0;

            for (counter = 0; cPoints[counter].ZRounded != ContourPointRightTop.ZRounded; counter++) {

                if (isEqualCoordinate(cPoints[counter], ContourPointRightBottom)) {
                    isFound = true;
                }

                if (!inContourLine(cPoints[counter])) {
                    isValid = false;
                    break;
                }
            }

            // After an early break, counter still points at the failing point; the result is true
            // either way because isValid is false.
            var isLast = isEqualCoordinate(cPoints[counter], ContourPointRightTop);

            if (isValid && isFound && isLast) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Mirror of isValidContour1: it stops at the left-bottom corner's Z and looks for the
        /// left-top corner on the way. It returns false only when the stop point equals
        /// left-bottom, and the same past-the-end read happens when no point has that Z.
        /// </summary>
        public bool isValidContour2(IList<ContourPoint> cPoints)
        {
            bool isValid = true;
            bool isFound = false;
            int counter = 0;

            for (counter = 0; cPoints[counter].ZRounded != ContourPointLeftBottom.ZRounded; counter++) {

                if (isEqualCoordinate(cPoints[counter], ContourPointLeftTop)) {
                    isFound = true;
                }

                if (!inContourLine(cPoints[counter])) {
                    isValid = false;
                    break;
                }
            }

            var isLast = isEqualCoordinate(cPoints[counter], ContourPointLeftBottom);

            if (isValid && isFound && isLast) {
                return false;
            }

            return true;
        }
        #region fields
        /// <summary>
        /// In-memory only, like the fields above; nothing here is written through the indexer or
        /// compared.
        /// </summary>
        double maxThickness;
        string height;
        Contour contour;
        #endregion

        public double MaxThickness
        {
            set { maxThickness = value; }
            get { return maxThickness; }
        }

        public string Height
        {
            set { height = value; }
            get { return height; }
        }

        public Contour Contour
        {
            set { contour = value; }
            get { return contour; }
        }

        


    }
}
