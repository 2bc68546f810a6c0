/*
 * Converts the structural entities of a loaded StruXML file into Tekla model objects and writes
 * them through a Tekla connection. Bars become beams or columns, plate slabs become contour
 * plates, wall slabs become panel beams with cut parts, and axes and storeys become a grid. Create
 * builds the single manager and its progress sink, ConnectTekla reads the model info and options,
 * and LoadStruXmlFile loads the file, the two name-mapping tables and the import record.
 * ImportItems then converts each chosen item, creates, modifies or deletes it in Tekla and
 * commits. Only after a successful commit does it update and save the import record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using PribeDex.Formats.StruXml;
using PribeDex.Geometry;
using PribeDex.Tekla.Catalogs;
using PribeDex.Tekla.Model;
using BoundingBox3D = PribeDex.Geometry.BoundingBox3D;
using Contour = PribeDex.Tekla.Model.Contour;
using MaterialMap = PribeDex.Interop.MaterialMap;
using MaterialType = PribeDex.Formats.StruXml.Material.MaterialType;
using Point = PribeDex.Tekla.Model.Point;
using Point3D = PribeDex.Geometry.Point3D;
using Position = PribeDex.Tekla.Model.Position;
using Vector3D = PribeDex.Geometry.Vector3D;

namespace PribeDex.Tekla.StruXmlImport
{
    /// <summary>
    /// Manager class to moderate imports between StruXml and Tekla data
    /// </summary>
    public class ImportManager : NotifyPropertyChangedBase
    {
        #region Fields

        /// <summary>
        /// Default options folder naming
        /// </summary>
        private const string defaultOptionsFolder = @"Pribedex\TeklaStruXML";

        /// <summary>
        /// Starts as Options.Null, and the Options setter turns null into Options.Null, so reads
        /// through Options never see null. Every public option property reads and writes through
        /// this object.
        /// </summary>
        private Options options = Options.Null;
        /// <summary>
        /// Replaced by ConnectTekla. Its version and model path are passed to every
        /// TeklaConnection.Connect call, and its model path is the root of ValidatedDataFolder.
        /// Until ConnectTekla runs, a default TeklaInfo supplies them.
        /// </summary>
        private TeklaInfo teklaInfo = new TeklaInfo();
        /// <summary>
        /// Starts as an empty list and is exposed read-only through LibraryProfileItems.
        /// </summary>
        private IEnumerable<LibraryProfileItem> libraryProfileItems = new List<LibraryProfileItem>();
        /// <summary>
        /// Holds ImportData.Null until LoadStruXmlFile runs Init. A failed or cancelled load sets
        /// it back to Null through the ImportData setter.
        /// </summary>
        private ImportData importData = ImportData.Null;
        /// <summary>
        /// Base names only. DataFilePath joins them onto the model's import folder to give the
        /// per-model map files.
        /// </summary>
        private static string materialMapFileName = "MaterialMap";
        private static string sectionMapFileName = "SectionMap";
        /// <summary>
        /// Backing field for InProgress, which raises a change notification on each set.
        /// </summary>
        private bool inProgress;
        /// <summary>
        /// The per-model material map, filled by LoadMapping during LoadStruXmlFile. While it is
        /// null, the MaterialMap property returns a fresh empty Mapping on every read, so pairs
        /// written before a load are not kept.
        /// </summary>
        private Mapping materialMap;
        /// <summary>
        /// The shared material map read from the application data folder. Conversions use it
        /// instead of the per-model map when the AutoMaterialMap option is on.
        /// </summary>
        private Mapping allMappedMaterial;
        /// <summary>
        /// Per-model section map, loaded and used in the same way as materialMap, with
        /// AutoSectionMap choosing the shared one.
        /// </summary>
        private Mapping sectionMap;
        private Mapping allMappedSection;
        /// <summary>
        /// The loaded StruXML file. It is null before a load and after a cancelled one, and then
        /// StruXmlDb is null too.
        /// </summary>
        private StruXmlData struXmlData;
        /// <summary>
        /// Filled lazily by ProcessStruXmlEntities on the first read of StruXmlEntityMaterials. The
        /// setter can put null back to force a fresh scan.
        /// </summary>
        private IEnumerable<Guid> struXmlEntityMaterials;
        private IEnumerable<Guid> struXmlEntitySections;
        /// <summary>
        /// Backing field for UpdateInProgress. LoadStruXmlFile sets it true while the import record
        /// is built, and CancelLoad or a completed load sets it false.
        /// </summary>
        private bool updateInProgress;
        /// <summary>
        /// Message sink set by Create. Every Evn report and progress ratio goes through it, so the
        /// converting methods need Create to have run first.
        /// </summary>
        private IProgress progr;

        #region Messages

        /// <summary>
        /// Each Guid below is a key handed to progr.Evn to pick one message. The two saving-error
        /// keys are public so code outside this class can refer to them.
        /// </summary>
        private static readonly Guid cannotExecuteFunctionEvent = new Guid("{204DA34E-3E91-4BD7-A77A-DA3EF7FDA332}");
        private static readonly Guid errorLoadingMaterialMaps = new Guid("{84AEE6A5-B653-4872-9957-AC4A7878A61E}");
        public static readonly Guid errorSavingMaterialMaps = new Guid("{FA96F238-D840-4431-A473-AE073726A675}");
        private static readonly Guid errorLoadingSectionMaps = new Guid("{FC1A5037-5804-49AA-95FF-54F16930E4B6}");
        public static readonly Guid errorSavingSectionMaps = new Guid("{BC9B9B22-1AA4-4950-AD5F-18E8157362BC}");
        private static readonly Guid errorPlacingObjectIntoTekla = new Guid("{6EF96548-CBB6-4169-8EAD-044DA79E26F6}");

        private static readonly Guid unableDeterminingTeklaProfile =
            new Guid("{1E79EFD5-DBDA-471C-BA22-8BBF298A7C17}");

        private static readonly Guid unableDeterminingTeklaMaterial =
            new Guid("{BEF014CE-D421-4F62-B024-4746265CF1D3}");

        private static readonly Guid invalidSectionDefinitionError =
            new Guid("{CCF0F253-5123-4E44-AED4-833FBC0C522C}");

        private static readonly Guid invalidMaterialDefinitionError =
            new Guid("{26E96E88-6DFB-404A-95E0-4318495EE885}");

        private static readonly Guid variableSectionBarsAreNotSupported =
            new Guid("{9889E499-ADD4-4AA1-9D04-B3BC420A2B80}");

        private static readonly Guid unsupportedBarGeometry = new Guid("{61A79461-9776-4BF5-8500-C40AFAE6A2BC}");
        private static readonly Guid updateTeklaDataFails = new Guid("{ABC342B8-124C-43D0-BC7C-9687383C9446}");

        private static readonly Guid variableThicknessSlabFoundWarning =
            new Guid("{B4868656-3ED0-4CAE-94A9-C2D24295CB55}");

        private static readonly Guid importingObjectsCompleted = new Guid("{F481AEEF-1644-4297-93C0-46AC7A714A02}");

        private static readonly Guid importingObjectsCompletedWithError =
            new Guid("{52893A30-29A1-4E18-88E1-56CE7E2F1569}");

        private static readonly Guid notSupportedGeometryInContour = new Guid("{CC9E985B-69D7-46A2-B390-808F76E4E665}");
        private static readonly Guid invalidSlabGeometry = new Guid("{358B01A9-4ED5-45A3-A693-D4080BA231FD}");
        private static readonly Guid invalidSlabThickness = new Guid("{DF6C0462-93E5-49F2-BDC1-442A8B080C59}");
        private static readonly Guid importingItem = new Guid("{54C08F6D-4398-42EC-BF96-61504AD0AD3A}");
        private static readonly Guid noValidItemsSelected = new Guid("{DFC1031C-55B0-44B7-93C9-72EC5CF5A910}");
        private static readonly Guid cannotStoreChangesToTekla = new Guid("{FBD7DBAC-177B-4C41-905D-7E1758A37B9A}");
        private static readonly Guid teklaNotInstalledEvent = new Guid("{367D8C7A-92EC-42ED-9C0C-06BC5F4398CB}");
        private static readonly Guid struXmlFileLoadFailed = new Guid("{303549C7-D4AE-4F70-85F1-8F46CE6BDD37}");

        private static readonly Guid cannotCommunicateWithTekla =
            new Guid("{BC0A4580-9DF9-41EB-AFB4-80B71B9A35B8}");

        private static readonly Guid noValidAxesForImport = new Guid("{2F88BC4B-E1F0-42B7-8DEA-854A1F953532}");
        private static readonly Guid axesImported = new Guid("{837C0713-A841-4E7C-879F-D3E61F62E28B}");

        #endregion

        #endregion

        #region Converting

        /// <summary>
        /// Convert axes into base grid
        /// </summary>
        /// <param name="axes"></param>
        /// <returns></returns>
        private Grid MakeTeklaBaseGrid(IEnumerable<Formats.StruXml.Axis> axes)
        {
            // Starts the base grid at the origin with zero extensions and empty labels.
            // ImportAxesInternal replaces CoordinateZ and LabelZ with the storey levels after this
            // returns.
            var result = new Grid(ImportData.Repository)
            {
                CoordinateX = "0.00",
                CoordinateY = "0.00",
                CoordinateZ = "0.00",
                LabelX = "",
                LabelY = "",
                LabelZ = "",
                ExtensionLeftX = 0f,
                ExtensionLeftY = 0f,
                ExtensionLeftZ = 0f,
                ExtensionRightX = 0f,
                ExtensionRightY = 0f,
                ExtensionRightZ = 0f
            };
            return result;
        }


        /// <summary>
        /// Convert axes into grid plane list
        /// </summary>
        /// <param name="axes"></param>
        /// <returns></returns>
        private IList<GridPlane> ConvertGridPlane(IEnumerable<Formats.StruXml.Axis> axes)
        {
            // Builds one grid plane per axis, in input order. An empty axis sequence gives an
            // empty list.
            var result = new List<GridPlane>();
            foreach (var axis in axes)
            {
                var line = new GridPlane(ImportData.Repository);
                // A non-empty prefix is joined to the ID with a dot, so prefix "X" and ID "4" give
                // "X.4".
                if (axis.Prefix != "")
                {
                    line.Label = axis.Prefix + ".";
                }
                if (axis.IdIsLetter)
                {
                    // Adding 64 to the numeric ID gives the character code of a capital letter:
                    // "1" gives 'A' (65) and "3" gives 'C' (67). A non-numeric ID makes int.Parse
                    // throw. The ImportItems overload for axes catches that and writes it to the
                    // console.
                    var letter = (char)(int.Parse(axis.ID) + 64);
                    line.Label += letter;
                }
                else
                {
                    line.Label += axis.ID;
                }
                // The plane's origin comes from the axis start point and its AxisX from the end
                // point, each wrapped in a new Tekla point.
                line.Origin = new Tekla.Model.Point(axis.StartPoint.ToTeklaPoint(importData.Repository));
                line.AxisX = new Tekla.Model.Point(axis.EndPoint.ToTeklaPoint(importData.Repository));
                result.Add(line);
            }

            return result;
        }


        /// <summary>
        /// Convert storey data to Tekla data
        /// </summary>
        /// <param name="storeys"></param>
        /// <param name="coordinateZ"></param>
        /// <param name="labelZ"></param>
        private void ConvertStoreysData(IEnumerable<Storey> storeys, out string coordinateZ, out string labelZ)
        {
            // Builds space-separated Z levels and "+"-prefixed labels, one per storey, each with a
            // trailing space. For example, levels that ToMilliMeter turns into 0 and 3000 give "0
            // 3000 " and "+0 +3000 ". Convert.ToString(double) uses the current culture, so a
            // fractional level may be written with that culture's decimal separator.
            coordinateZ = "";
            labelZ = "";
            foreach (var storey in storeys)
            {
                coordinateZ += Convert.ToString(storey.Origo.Z.ToMilliMeter()) + " ";
                labelZ += "+" + Convert.ToString(storey.Origo.Z.ToMilliMeter()) + " ";
            }
            // With no storeys the grid still gets one level, 0, labelled "+0".
            if (coordinateZ == "")
            {
                coordinateZ = "0";
                labelZ = "+0";
            }
        }


        /// <summary>
        /// Convert StruXML slab to ContourPlate
        /// </summary>
        /// <param name="slab"></param>
        /// <returns></returns>
        private ContourPlate ConvertSlabToSlabOnly(Formats.StruXml.Slab slab)
        {
            // Returns null after reporting an event when the material, the thickness or the outer
            // contour can't be resolved. The first contour is the outline and each further contour
            // is a hole.
            var slabPart = slab.SlabPart;

            // The Tekla material comes from the type name of the effective material.
            var effectiveMaterial = StruXmlDb.GetEffectiveMaterial(slabPart.ComplexMaterial);
            var materialTypeName = effectiveMaterial?.GetMaterialTypeName();
            // With AutoMaterialMap on, the shared map translates the StruXML material type name;
            // otherwise the per-model map does. An empty or whitespace result means no mapping,
            // and the slab is skipped.
            string tMaterial = options.AutoMaterialMap ? AllMappedMaterial.Map(materialTypeName) : materialMap.Map(materialTypeName);

            if (string.IsNullOrWhiteSpace(tMaterial))
            {
                progr.Evn(unableDeterminingTeklaMaterial);
                return null;
            }

            // EvaluateThickness returns the largest thickness as a millimetre string, or null when
            // no thickness is positive.
            string tProfile = EvaluateThickness(slabPart.Thickness);

            if (string.IsNullOrWhiteSpace(tProfile))
            {
                progr.Evn(invalidSlabThickness);
                return null;
            }

            // Depth and depth offset come from the slab's alignment. The same Position is later
            // reused for every hole plate.
            Position teklaPosition = EvaluateSlabPosition(slab);

            // A slab with no contours has no outline, so it is rejected here before contourList[0]
            // is read.
            if (slabPart.Contours.Count < 1)
            {
                progr.Evn(invalidSlabGeometry);
                return null;
            }

            IList<Formats.StruXml.Contour> contourList = slabPart.Contours;

            // ConvertContour returns null for an outline that has a circle edge, an edge with no
            // points or an unsupported edge type. In those cases the slab is dropped without a
            // further event from this method.
            Contour teklaContour = ConvertContour(contourList[0]);
            if (teklaContour == null)
            {
                return null;
            }
            var teklaSlab = new ContourPlate(ImportData.Repository);
            teklaSlab.Type = ContourPlate.TypeEnum.PLATE;

            teklaSlab.putUserDefInpParam = PutUserDefInpParam.Value;

            // Name, class and prefixes follow the effective material type. Unknown types, or a
            // null material, leave the plate's own defaults in place.
            switch (effectiveMaterial?.GetMaterialType())
            {
                case MaterialType.Concrete:
                    teklaSlab.SetNameAndDataOptions(ConcretePlateName, ConcretePlateClass, ConcretePlatePrefix, "", "S", "");
                    break;
                case MaterialType.Steel:
                    teklaSlab.SetNameAndDataOptions(SteelPlateName, SteelPlateClass, SteelPlatePrefixAss, SteelPlatePrefix, "A", "");
                    break;
                case MaterialType.Timber:
                    teklaSlab.SetNameAndDataOptions("", "1", "A", "P", "", "");
                    break;
            }

            teklaSlab.Material.MaterialString = tMaterial;
            teklaSlab.Profile.ProfileString = tProfile;
            teklaSlab.Position = teklaPosition;
            teklaSlab.Contour = teklaContour;

            // When the option is on, the StruXML part name is stored in user field 4 of the Tekla
            // object.
            if (Options.UseStruXmlEntityId)
            {
                teklaSlab.StringProperties[StringProperties.UserField4] = slabPart.Name;
            }

            // Each hole becomes cut parts on the slab. A straight-edged hole becomes an
            // ANTIMATERIAL plate with the slab's profile and position. Each circle edge becomes a
            // round cutting beam from MakeSlabHoleBeam. A hole with a circle edge makes
            // ConvertContour return null, so it gets only the beams.
            var booleanParts = new List<Part>();

            for (int i = 1; i < contourList.Count; i++)
            {
                Contour tHoleContour = ConvertContour(contourList[i]);
                if (tHoleContour != null)
                {
                    var holeSlab = new ContourPlate(ImportData.Repository);
                    holeSlab.Type = ContourPlate.TypeEnum.PLATE;

                    holeSlab.Material.MaterialString = "ANTIMATERIAL";
                    holeSlab.Profile.ProfileString = tProfile;
                    holeSlab.Position = teklaPosition;
                    holeSlab.Contour = tHoleContour;
                    booleanParts.Add(holeSlab);
                }
                foreach (var edge in contourList[i].Edges)
                {
                    if (edge.Type == Edge.EdgeType.Circle)
                    {
                        booleanParts.Add(MakeSlabHoleBeam(contourList[i], slab.SlabPart, edge));
                    }
                }
            }
            teklaSlab.BooleanParts = booleanParts;

            return teklaSlab;
        }

        /// <summary>
        /// Shift a contour point list left by one.
        /// </summary>
        /// <param name="contour"></param>
        private static void shiftLeft(Contour contour)
        {
            // Rotates the point list by one place, so [a, b, c] becomes [b, c, a]. The cast needs
            // Points to be a List<ContourPoint>; any other IList implementation throws
            // InvalidCastException.
            var tempList = (List<ContourPoint>)contour.Points;
            tempList.Add(tempList[0]);
            tempList.RemoveAt(0);
            contour.Points = tempList;
        }

        /// <summary>
        /// Find the index of the point with the extreme X coordinate among points on the same Z level
        /// </summary>
        /// <param name="points"></param>
        /// <param name="f"></param>
        /// <returns></returns>
        private int maxMinXofZMin(IList<ContourPoint> points, Func<double, double, bool> f)
        {
            // Returns the index of the point with the smallest or largest rounded X among the
            // points at the rounded Z of points[0]; f decides which. With Z [0, 0, 3, 0], X [5, 2,
            // 2, 9] and f = x < y, the result is 1. Ties keep the earlier index, and the result is
            // 0 when no other point shares that Z.
            var result = 0;
            for (int i = 1; i < points.Count; i++)
            {
                if (points[i].ZRounded == points[result].ZRounded)
                {
                    if (f(points[i].XRounded, points[result].XRounded)) result = i;
                }
            }
            return result;
        }



        /// <summary>
        /// Shift a contour point list.
        /// </summary>
        /// <param name="contour"></param>
        /// <param name="cornerMinZ"></param>
        /// <param name="f"></param>
        private void shiftBeamContour(Contour contour, double cornerMinZ, Func<double, double, bool> f)
        {
            // Rotates until the first point lies at cornerMinZ and its X matches the extreme X
            // found at the first point's Z level, both within Accy.LenMM. maxMinXofZMin is
            // evaluated again on the rotated list each time round. The loop ends only once such a
            // point is at the front.
            while (contour.Points[0].Z - cornerMinZ > Accy.LenMM || Math.Abs(contour.Points[0].X - contour.Points[maxMinXofZMin(contour.Points, f)].XRounded) > Accy.LenMM)
            {
                shiftLeft(contour);
            }
        }

        /// <summary>
        /// Set a beam for a bounding wall
        /// </summary>
        /// <param name="slabPart"></param>
        /// <param name="beam"></param>
        public void SetBoundingWall(SlabPart slabPart, Tekla.Model.Beam beam)
        {
            // Fills a panel beam from a wall slab part. The part needs at least two thickness
            // values and at least one contour, and the first contour gives both the outline and
            // the bounding box.
            beam.LocalX = (Point3D)slabPart.LocalX;
            beam.Thickness[0] = slabPart.Thickness[0].Val.ToMilliMeter();
            beam.Thickness[1] = slabPart.Thickness[1].Val.ToMilliMeter();
            beam.AlignmentOffset = slabPart.AlignmentOffset.ToMilliMeter();

            // There is a conflict between the alignment and the localX/thickness,
            // the alignment should be reversed in this case.
            switch (slabPart.Alignment)
            {
                case SlabPart.AlignmentTypes.top:
                    beam.Position.Plane = Tekla.Model.Position.PlaneEnum.RIGHT;
                    break;
                case SlabPart.AlignmentTypes.bottom:
                    beam.Position.Plane = Tekla.Model.Position.PlaneEnum.LEFT;
                    break;
                case SlabPart.AlignmentTypes.center:
                    beam.Position.Plane = Tekla.Model.Position.PlaneEnum.MIDDLE;
                    break;
                default:
                    // Alignments other than top, bottom and center get -1 cast to PlaneEnum, a
                    // value outside the named members.
                    beam.Position.Plane = (Tekla.Model.Position.PlaneEnum)(-1);
                    break;
            }
            // The plane offset is the alignment offset in millimetres with its sign reversed,
            // matching the depth offset in CalcSlabDepth.
            beam.Position.PlaneOffset = slabPart.AlignmentOffset.ToMilliMeter() * -1;

            beam.Position.Rotation = Tekla.Model.Position.RotationEnum.TOP;

            beam.Position.Depth = Tekla.Model.Position.DepthEnum.FRONT;

            beam.Contour = ConvertContour(slabPart.Contours[0]);

            // The box is grown over every point of every outline edge in StruXML units and
            // converted to millimetres below.
            var tBound = new BoundingBox3D();
            foreach (var edge in slabPart.Contours[0].Edges)
            {
                foreach (var point in edge.Points)
                {
                    tBound.Test((Point3D)point);
                }
            }

            beam.ContourBound = tBound;
            // MaxThickness, the larger of the two thicknesses, is the profile width here and the
            // cut length in MakeHoleBeam.
            beam.MaxThickness = Math.Max(slabPart.Thickness[0].Val, slabPart.Thickness[1].Val).ToMilliMeter();
            // Each slot of the beam's preset BoundingBox and ContourPoints arrays gets a fresh
            // point, so the corner assignments below and SetBoundingBox have objects to write
            // into.
            for (int i = 0; i < beam.BoundingBox.Length; i++)
            {
                // Initialize array
                beam.BoundingBox[i] = new ContourPoint(importData.Repository);
            }

            for (int i = 0; i < beam.ContourPoints.Length; i++)
            {
                // Initialize array
                beam.ContourPoints[i] = new ContourPoint(importData.Repository);
            }

            double maxX = tBound.Max.X.ToMilliMeter();
            double minX = tBound.Min.X.ToMilliMeter();
            double maxY = tBound.Max.Y.ToMilliMeter();
            double minY = tBound.Min.Y.ToMilliMeter();
            double maxZ = tBound.Max.Z.ToMilliMeter();
            double minZ = tBound.Min.Z.ToMilliMeter();
            beam.ContourPointRightBottom.Z = minZ;
            beam.ContourPointRightTop.Z = maxZ;
            beam.ContourPointLeftBottom.Z = minZ;
            beam.ContourPointLeftTop.Z = maxZ;
            // Height is the Z span rounded by Convert.ToInt32, which rounds half to even: a span
            // of 3000.5 becomes "3000". With MaxThickness 200 the profile becomes "3000*200". The
            // comma replacement keeps a decimal comma out of a fractional thickness.
            beam.Height = Math.Abs(Convert.ToInt32(maxZ - minZ)).ToString();
            beam.Profile.ProfileString = (beam.Height + "*" + beam.MaxThickness.ToString()).Replace(",", ".");

            #region Shift Contour List Point to the Correct Position in order to make a valid contour

            //
            // Place the lowest Z elements at the front of the list. (The Contour list are (x,y,z) = (Min,Max,Min),(Max,Max,Min),(Max,Min,Min),(Min,Max,Max) .....)
            //
            while (beam.Contour.Points[0].Z - minZ > Accy.LenMM)
            {
                // Rotation stops at the first point within Accy.LenMM of the lowest Z, so the
                // contour starts on the base.
                shiftLeft(beam.Contour);
            }

            //
            //  At this stage the first 2 ContourPoints are always (x,y,z)=(Min,Max,Min) and ((Max,Max,Min).
            //      ContourPoint[0] = Always (Min,Max,Min)
            //      ContourPoint[1] = IF (y=Max) THEN (Max,Max,Min) ELSE (Min,Min,Min)

            if (beam.Contour.Points[1].XRounded == beam.Contour.Points[0].XRounded &&
                beam.Contour.Points[1].ZRounded != beam.Contour.Points[0].ZRounded)
            {
                // When the second point is straight above the first (same rounded X, different
                // rounded Z), the list is running up the side. Reversing everything after the
                // first point makes the second point follow the base instead: [A, B up, C, D]
                // becomes [A, D, C, B].
                var tList = (List<ContourPoint>)beam.Contour.Points;
                tList.Reverse(1, tList.Count - 1);
                beam.Contour.Points = tList;
            }

            // Determine the direction of the beam and set up its ContourPoints accordingly
            var tempXdiff = beam.Contour.Points[1].X - beam.Contour.Points[0].X;
            // The X and Y signs of the step from the first base point to the second give the
            // wall's direction. That direction picks which bounding-box corners are left and
            // right, and whether the contour is rotated to the smallest or largest X. A step of
            // (+4000, 0) takes the first branch: left bottom gets the minimum X and Y, right top
            // the maximum. A zero step also takes the first branch, because it is tested first.
            var tempYdiff = beam.Contour.Points[1].Y - beam.Contour.Points[0].Y;

            if (tempXdiff >= 0 && tempYdiff >= 0)
            {
                beam.ContourPointLeftBottom.X = minX;
                beam.ContourPointLeftBottom.Y = minY;
                beam.ContourPointRightTop.X = maxX;
                beam.ContourPointRightTop.Y = maxY;
                shiftBeamContour(beam.Contour, minZ, (x, y) => x < y);
            }
            else if (tempXdiff <= 0 && tempYdiff >= 0)
            {
                // Running toward negative X with non-negative Y, the left side is at maximum X, so
                // the contour is rotated to start at the largest X on the base.
                beam.ContourPointLeftBottom.X = maxX;
                beam.ContourPointLeftBottom.Y = minY;
                beam.ContourPointRightTop.X = minX;
                beam.ContourPointRightTop.Y = maxY;
                shiftBeamContour(beam.Contour, minZ, (x, y) => x > y);
            }
            else if (tempXdiff <= 0 && tempYdiff <= 0)
            {
                beam.ContourPointLeftBottom.X = maxX;
                beam.ContourPointLeftBottom.Y = maxY;
                beam.ContourPointRightTop.X = minX;
                beam.ContourPointRightTop.Y = minY;
                shiftBeamContour(beam.Contour, minZ, (x, y) => x > y);
            }
            else if (tempXdiff >= 0 && tempYdiff <= 0)
            {
                beam.ContourPointLeftBottom.X = minX;
                beam.ContourPointLeftBottom.Y = maxY;
                beam.ContourPointRightTop.X = maxX;
                beam.ContourPointRightTop.Y = minY;
                shiftBeamContour(beam.Contour, minZ, (x, y) => x < y);
            }

            // The right bottom corner shares X and Y with the right top corner, and the left top
            // with the left bottom. The four corners therefore stand in one vertical plane over
            // the base line.
            beam.ContourPointRightBottom.X = beam.ContourPointRightTop.X;
            beam.ContourPointRightBottom.Y = beam.ContourPointRightTop.Y;
            beam.ContourPointLeftTop.X = beam.ContourPointLeftBottom.X;
            beam.ContourPointLeftTop.Y = beam.ContourPointLeftBottom.Y;

            #endregion Shift Contour List Point to the Correct Position in order to make a valid contour

            // Called only after all four corner points hold their final X, Y and Z.
            beam.SetBoundingBox();

            #region Make Points in Reference Line

            // The beam's reference line runs along the bottom edge, from the left bottom corner to
            // the right bottom corner.
            beam.StartPoint = beam.ContourPointLeftBottom;
            beam.EndPoint = beam.ContourPointRightBottom;

            #endregion Make Points in Reference Line
        }


        /// <summary>
        /// Builds an ANTIMATERIAL cut plate named CUTPART from a contour, with profile "BL" plus
        /// the given width and the given depth. It writes new points and leaves the input contour's
        /// points unchanged.
        /// </summary>
        private ContourPlate MakeHoleSlab(Contour contour, Tekla.Model.Beam beam, Position.DepthEnum depthEnum,
            string width)
        {
            var hole = new ContourPlate(ImportData.Repository);

            // Making points of holder contour
            hole.Contour = new Contour(ImportData.Repository);

            // Since im faking the contour with a surface of a slab, the original contourpoints must be shifted.
            var temp = new List<ContourPoint>();
            foreach (var point in contour.Points)
            {
                var tempPoint = new ContourPoint(importData.Repository);

                // Each point moves sideways by the perpendicular offset of AlignmentOffset. The
                // RIGHT plane reverses that shift, the MIDDLE case sets the same values as the
                // defaults, and every other plane keeps the defaults. Z is not changed.
                var offs = beam.AlignmentOffset;
                var offsX = beam.getPerpendicularOffsetX(offs);
                var offsY = -beam.getPerpendicularOffsetY(offs);
                switch (beam.Position.Plane)
                {
                    case Position.PlaneEnum.MIDDLE:
                        offsX = beam.getPerpendicularOffsetX(offs);
                        offsY = -beam.getPerpendicularOffsetY(offs);
                        break;
                    case Position.PlaneEnum.RIGHT:
                        offsX = -offsX;
                        offsY = -offsY;
                        break;
                }
                tempPoint.X = point.X + offsX;
                tempPoint.Y = point.Y + offsY;
                tempPoint.Z = point.Z;
                

                temp.Add(tempPoint);

            }

            hole.Contour.Points = temp;

            // Assemble the cut part
            hole.Type = ContourPlate.TypeEnum.PLATE;
            hole.Material.MaterialString = "ANTIMATERIAL";
            hole.Name = "CUTPART";
            hole.Profile.ProfileString = "BL" + width;
            hole.Position.Depth = depthEnum;
            hole.Position.Plane = Position.PlaneEnum.MIDDLE;
            hole.Position.PlaneOffset = 0;
            return hole;
        }
        
        /// <summary>
        /// Appends a point unless its rounded X, Y and Z all equal those of the last point. This
        /// keeps consecutive duplicates out of a contour, for example where a corner point equals
        /// the contour's own end point. A first point is always added.
        /// </summary>
        private void addContourPoint(IList<ContourPoint> cPoint, ContourPoint point)
        {
            if (cPoint.Count == 0)
            {
                cPoint.Add(point);
                return;
            }

            if (cPoint[cPoint.Count - 1].XRounded != point.XRounded ||
                cPoint[cPoint.Count - 1].YRounded != point.YRounded ||
                cPoint[cPoint.Count - 1].ZRounded != point.ZRounded)
            {
                cPoint.Add(point);
            }
        }


        /// <summary>
        /// Make the border contour for a wall, and the openning contour belongs to the other loop list.
        /// </summary>
        /// <param name="slabPart"></param>
        /// <param name="beam"></param>
        private List<Part> MakeContourAndHoles(SlabPart slabPart, Tekla.Model.Beam beam)
        {
            // Builds every cut part for a panel: one pair per hole, two plates for the parts of
            // the bounding rectangle that lie outside the wall outline, and two more for walls of
            // varying thickness. It reads the beam's profile, corners and contour, so
            // SetBoundingWall must have run first.
            var cutParts = new List<Part>();

            // Making the holder contours

            // Calculate width

            var widthStr = beam.Profile.ProfileString.Split('*')[1];


            // Defaults
            Position.DepthEnum middleDepth = Position.DepthEnum.MIDDLE;
            Position.DepthEnum behindDepth = Position.DepthEnum.MIDDLE;
            Position.DepthEnum frontDepth = Position.DepthEnum.MIDDLE;

            // The depths for the middle, behind and front cut plates follow the wall's plane. Any
            // plane other than MIDDLE, LEFT or RIGHT keeps MIDDLE for all three.
            switch (beam.Position.Plane)
            {
                case Position.PlaneEnum.MIDDLE:
                    middleDepth = Position.DepthEnum.MIDDLE;
                    behindDepth = Position.DepthEnum.BEHIND;
                    frontDepth = Position.DepthEnum.FRONT;
                    break;
                case Position.PlaneEnum.LEFT:
                    middleDepth = Position.DepthEnum.FRONT;
                    behindDepth = Position.DepthEnum.FRONT;
                    frontDepth = Position.DepthEnum.BEHIND;
                    break;
                case Position.PlaneEnum.RIGHT:
                    middleDepth = Position.DepthEnum.BEHIND;
                    behindDepth = Position.DepthEnum.BEHIND;
                    frontDepth = Position.DepthEnum.FRONT;
                    break;
            }

            // HoleContours as slabs
            // Making for each hole (except the surround contour, since it belongs to the other list).
            for (int i = 1; i < slabPart.Contours.Count; i++)
            {
                // Each hole contour becomes a cut plate when it has only line edges. Each circle
                // edge in it also becomes a round cutting beam through the wall.
                Contour holeContour = ConvertContour(slabPart.Contours[i]);

                // Holes are doubled with low plate settings and holes with circles
                if (holeContour != null)
                {
                    cutParts.Add(MakeHoleSlab(holeContour, beam, middleDepth, widthStr));
                }

                foreach (var edge in slabPart.Contours[i].Edges)
                {
                    // Hole is a beam
                    if (edge.Type == Edge.EdgeType.Circle)
                    {
                        cutParts.Add(MakeHoleBeam(slabPart.Contours[i], beam, edge));
                    }
                }
            }

            // Outline contours of the slab
            // Proceed in the same way as for the above, but here only 2 contour will be created.
            Contour borderContour01 = new Contour(ImportData.Repository);
            var borderTempPoint01 = new List<ContourPoint>();
            int idx = 0;
            // Collects the outline from its first (bottom) point up to, but not including, the
            // first point at the top corner's Z. An outline with no point at that Z makes the
            // index run past the end of the list.
            while (Math.Abs(beam.Contour.Points[idx].Z - beam.ContourPointLeftTop.Z) > Accy.LenMM)
            {
                addContourPoint(borderTempPoint01, beam.Contour.Points[idx]);
                idx++;
            }



            // The first border plate is the outline's climb from the start to the top. It is
            // closed through the right top, right bottom and left bottom corners back to the
            // start, so it covers the rectangle's area on that side of the outline. It is added
            // only when beam.isValidContour1 accepts it.
            addContourPoint(borderTempPoint01, beam.Contour.Points[idx]);
            addContourPoint(borderTempPoint01, beam.ContourPointRightTop);
            addContourPoint(borderTempPoint01, beam.ContourPointRightBottom);
            addContourPoint(borderTempPoint01, beam.ContourPointLeftBottom);
            addContourPoint(borderTempPoint01, beam.Contour.Points[0]);

            if (beam.isValidContour1(borderTempPoint01))
            {
                borderContour01.Points = borderTempPoint01;
                cutParts.Add(MakeHoleSlab(borderContour01, beam, middleDepth, widthStr));
            }


            Contour borderContour02 = new Contour(ImportData.Repository);
            var borderTempPoint02 = new List<ContourPoint>();

            borderTempPoint02.Clear();
            // The second border plate takes the rest of the outline, from the top point to the
            // end, and closes it through the start, left bottom and left top corners back to the
            // top point. It is added only when beam.isValidContour2 accepts it.
            var outerIdx = idx;
            while (idx < beam.Contour.Points.Count)
            {
                addContourPoint(borderTempPoint02, beam.Contour.Points[idx]);
                idx++;
            }

            addContourPoint(borderTempPoint02, beam.Contour.Points[0]);
            addContourPoint(borderTempPoint02, beam.ContourPointLeftBottom);
            addContourPoint(borderTempPoint02, beam.ContourPointLeftTop);
            addContourPoint(borderTempPoint02, beam.Contour.Points[outerIdx]);

            if (beam.isValidContour2(borderTempPoint02))
            {
                borderContour02.Points = borderTempPoint02;
                cutParts.Add(MakeHoleSlab(borderContour02, beam, middleDepth, widthStr));
            }


            // Making wall from lower component
            // Dont make it if its a simple wall
            if (beam.Thickness[0] != beam.Thickness[1])
            {
                // insert the backward points.
                // beware that there might be issues with GroupX axis
                borderTempPoint02.Clear();
                // The lower-face cut plate uses bounding-box corners 0, 4, 7 and 3, and the
                // upper-face plate below uses 1, 5, 6 and 2. They are placed at the behind and
                // front depths chosen above.
                borderTempPoint02.Add(beam.BoundingBox[0]);
                borderTempPoint02.Add(beam.BoundingBox[4]);
                borderTempPoint02.Add(beam.BoundingBox[7]);
                borderTempPoint02.Add(beam.BoundingBox[3]);

                // The width is parsed and printed again with the invariant culture, as it was
                // written, so "200.5" stays "200.5".
                var tWidthStr = Convert.ToString(Convert.ToDouble(widthStr, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

                // Depth: behind
                Contour borderContour03 = new Contour(ImportData.Repository);
                borderContour03.Points = borderTempPoint02;

                cutParts.Add(MakeHoleSlab(borderContour03, beam, behindDepth, tWidthStr));

                // Making wall from upper component
                // insert the backward points.
                // beware that there might be issues with GroupX axis
                borderTempPoint02.Clear();
                borderTempPoint02.Add(beam.BoundingBox[1]);
                borderTempPoint02.Add(beam.BoundingBox[5]);
                borderTempPoint02.Add(beam.BoundingBox[6]);
                borderTempPoint02.Add(beam.BoundingBox[2]);

                Contour borderContour04 = new Contour(ImportData.Repository);
                borderContour04.Points = borderTempPoint02;

                cutParts.Add(MakeHoleSlab(borderContour04, beam, frontDepth, tWidthStr));
            }
            // The list is stored on the beam and also returned. ConvertSlabToPanel assigns it to
            // the beam once more.
            beam.BooleanParts = cutParts;

            return cutParts;
        }

        /// <summary>
        /// Convert StruXml slab into Tekla panel "beam"
        /// </summary>
        /// <param name="slab"></param>
        /// <returns></returns>
        private Tekla.Model.Beam ConvertSlabToPanel(Formats.StruXml.Slab slab)
        {
            // Always uses the concrete wall name, class and prefix, whatever the material. Returns
            // null after an event when the material can't be mapped.
            var panel = new Tekla.Model.Beam(ImportData.Repository);
            panel.putUserDefInpParam = PutUserDefInpParam.Value;
            panel.Type = Tekla.Model.Beam.TypeEnum.PANEL;
         
            panel.SetNameAndDataOptions(ConcreteWallName, ConcreteWallClass, ConcreteWallPrefix, "", "W", "W");

            if (Options.UseStruXmlEntityId)
            {
                panel.StringProperties[StringProperties.UserField4] = slab.SlabPart.Name;
            }

            #region Material

            string tMaterial = null;
            var haveTeklaMaterial = false;

            var formingMaterials = StruXmlDb.GetFormingMaterials(slab.SlabPart.ComplexMaterial);
            var materialTypeName = StruXmlDb.GetEffectiveMaterial(slab.SlabPart.ComplexMaterial)?.GetMaterialTypeName();
            // A Tekla material is looked up only when the complex material has exactly one forming
            // material and that Guid is not empty. Anything else reports an invalid material
            // definition.
            if (formingMaterials.Count() == 1 && formingMaterials.First() != Guid.Empty)
            {
                tMaterial = options.AutoMaterialMap ? AllMappedMaterial.Map(materialTypeName) : materialMap.Map(materialTypeName);
                if (string.IsNullOrWhiteSpace(tMaterial))
                {
                    progr.Evn(unableDeterminingTeklaMaterial);
                }
                else
                {
                    haveTeklaMaterial = true;
                }
            }
            else
            {
                progr.Evn(invalidMaterialDefinitionError);
            }

            #endregion Material

            // Dont proceed if material map is undefined
            if (!haveTeklaMaterial)
            {
                return null;
            }

            // Setting beam material and profile.
            panel.Material.MaterialString = tMaterial;

            // The material is set before SetBoundingWall, which then fills the geometry, profile
            // and corner points.
            SetBoundingWall(slab.SlabPart, panel);

            // One zero Offset object is shared by the start and the end.
            var zeroOffset = new Tekla.Model.Offset(ImportData.Repository);
            zeroOffset.Dx = 0;
            zeroOffset.Dy = 0;
            zeroOffset.Dz = 0;

            panel.StartPointOffset = zeroOffset;
            panel.EndPointOffset = zeroOffset;

            // Make contour and holes
            var beamBooleanParts = MakeContourAndHoles(slab.SlabPart, panel);

            panel.BooleanParts = beamBooleanParts;

            return panel;
        }

        /// <summary>
        /// Select the max thickness from the list.
        /// </summary>
        /// <param name="thicknessList"></param>
        /// <returns></returns>
        private string EvaluateThickness(IList<LocationValue> thicknessList)
        {
            // Returns the largest thickness as millimetres rounded to one decimal, in invariant
            // culture. With ToMilliMeter giving 250, the result is "250". A value that differs
            // from the current maximum once that maximum is non-zero marks the slab as variable,
            // which reports a warning but still returns the maximum. An empty list or all values
            // at or below 0 return null with no warning.
            double highest = 0;
            var isVariable = false;
            foreach (var thickness in thicknessList)
            {
                var value = thickness.Val;
                if (highest != 0 && value != highest)
                {
                    isVariable = true;
                }

                if (value > highest)
                {
                    highest = value;
                }
            }
            if (highest <= 0)
            {
                return null;
            }
            if (isVariable)
            {
                progr.Evn(variableThicknessSlabFoundWarning);
            }

            return Math.Round(highest.ToMilliMeter(), 1).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Calc Depth of a slab from Alignment type
        /// </summary>
        /// <param name="slab"></param>
        /// <param name="tDepth"></param>
        /// <param name="tDepthOffset"></param>
        private void CalcSlabDepth(Formats.StruXml.Slab slab, out Position.DepthEnum tDepth, out double tDepthOffset)
        {
            // Top and bottom alignments map to opposite depths for plates and for other slab
            // types: top gives BEHIND for a plate and FRONT otherwise. Center gives MIDDLE. Any
            // other alignment gives -1 cast to DepthEnum.
            var slabPart = slab.SlabPart;

            switch (slabPart.Alignment)
            {
                case SlabPart.AlignmentTypes.top:
                    tDepth = slab.Type == Formats.StruXml.Slab.SlabTypes.Plate
                        ? Position.DepthEnum.BEHIND
                        : Position.DepthEnum.FRONT;
                    break;
                case SlabPart.AlignmentTypes.bottom:
                    tDepth = slab.Type == Formats.StruXml.Slab.SlabTypes.Plate
                        ? Position.DepthEnum.FRONT
                        : Position.DepthEnum.BEHIND;
                    break;
                case SlabPart.AlignmentTypes.center:
                    tDepth = Position.DepthEnum.MIDDLE;
                    break;
                default:
                    tDepth = (Position.DepthEnum)(-1);
                    break;
            }
            // The depth offset is the alignment offset in millimetres with its sign reversed.
            tDepthOffset = slabPart.AlignmentOffset.ToMilliMeter() * -1;
        }


        /// <summary>
        /// Determine the position of the slab.
        /// </summary>
        /// <param name="slab"></param>
        /// <returns></returns>
        private Position EvaluateSlabPosition(Formats.StruXml.Slab slab)
        {
            Position.DepthEnum depth;
            double tDepthOffset;

            CalcSlabDepth(slab, out depth, out tDepthOffset);
     
            // Plate position: FRONT rotation with no rotation offset, MIDDLE plane with no plane
            // offset, and the depth computed above.
            var pos = new Position(ImportData.Repository)
            {
                Rotation = Position.RotationEnum.FRONT,
                RotationOffset = 0,
                Depth = depth,
                DepthOffset = tDepthOffset,
                Plane = Position.PlaneEnum.MIDDLE,
                PlaneOffset = 0
            };
            return pos;
        }

        /// <summary>
        /// Make a cutting beam for a circular hole of a panel
        /// </summary>
        /// <param name="contour"></param>
        /// <param name="beam"></param>
        /// <param name="edge"></param>
        /// <returns></returns>
        private Tekla.Model.Beam MakeHoleBeam(Formats.StruXml.Contour contour, Tekla.Model.Beam beam, Edge edge)
        {
            // Builds a round ANTIMATERIAL beam through the wall thickness at the circle edge's
            // first point. Start and end keep that point's Z, so the beam lies horizontal across
            // the wall.
            var hole = new Tekla.Model.Beam(ImportData.Repository);

            // Using beam-type 0 (no position or finishes)
            hole.Type = Tekla.Model.Beam.TypeEnum.BEAM;
            hole.Material.MaterialString = "ANTIMATERIAL";
            hole.Name = "CUTPART";
            hole.Position.Plane = Position.PlaneEnum.MIDDLE;
            hole.Position.PlaneOffset = 0;
            hole.Position.Rotation = Position.RotationEnum.TOP;
            hole.Position.Depth = Position.DepthEnum.MIDDLE;
            hole.Position.DepthOffset = 0;

            double alignmentOffset = beam.AlignmentOffset;
            double maxThickness = beam.MaxThickness;

            // By default the start is pushed AlignmentOffset to one side and the end MaxThickness
            // minus AlignmentOffset to the other. On the MIDDLE plane half the thickness is added
            // to and taken from the offset instead. On the RIGHT plane both sides flip.
            double normalX = beam.getPerpendicularOffsetX(alignmentOffset);
            double normalY = -beam.getPerpendicularOffsetY(alignmentOffset);

            double normalX1 = -beam.getPerpendicularOffsetX(maxThickness - alignmentOffset);
            double normalY1 = beam.getPerpendicularOffsetY(maxThickness - alignmentOffset);

            // For concrete 
            // Insert the absolute offset value to bring the coordinates back to local ones
            switch (beam.Position.Plane)
            {
                case Position.PlaneEnum.MIDDLE:
                    normalX = beam.getPerpendicularOffsetX(maxThickness / 2 + alignmentOffset);
                    normalY = -beam.getPerpendicularOffsetY(maxThickness / 2 + alignmentOffset);
                    normalX1 = -beam.getPerpendicularOffsetX(maxThickness / 2 - alignmentOffset);
                    normalY1 = beam.getPerpendicularOffsetY(maxThickness / 2 - alignmentOffset);
                    break;
                case Position.PlaneEnum.RIGHT:
                    normalX = -normalX;
                    normalY = -normalY;
                    normalX1 = -normalX1;
                    normalY1 = -normalY1;
                    break;
            }


            // calculate hole start point, dependant of alignment
            hole.StartPoint.X = edge.Points[0].X.ToMilliMeter() + normalX;
            hole.StartPoint.Y = edge.Points[0].Y.ToMilliMeter() + normalY;
            hole.StartPoint.Z = edge.Points[0].Z.ToMilliMeter();

            var zeroOffset = new Tekla.Model.Offset(ImportData.Repository);
            zeroOffset.Dx = 0;
            zeroOffset.Dy = 0;
            zeroOffset.Dz = 0;

            hole.StartPointOffset = zeroOffset;
            hole.EndPointOffset = zeroOffset;

            hole.EndPoint.X = edge.Points[0].X.ToMilliMeter() + normalX1;
            hole.EndPoint.Y = edge.Points[0].Y.ToMilliMeter() + normalY1;
            hole.EndPoint.Z = edge.Points[0].Z.ToMilliMeter();



            // The profile is "D" plus the diameter in millimetres. With ToMilliMeter giving 100
            // for the radius, it is "D200". A decimal comma from the current culture is replaced
            // with a dot.
            hole.Profile.ProfileString = "D" + Convert.ToString(2 * edge.Radius.ToMilliMeter()).Replace(",", ".");

            return hole;
        }

        /// <summary>
        /// Builds a round ANTIMATERIAL cutting beam through a plate slab at a circle edge's first
        /// point, along the edge normal and through Thickness[0].
        /// </summary>
        private Tekla.Model.Beam MakeSlabHoleBeam(Formats.StruXml.Contour contour, Formats.StruXml.SlabPart slab, Edge edge)
        {
            var hole = new Tekla.Model.Beam(ImportData.Repository);

            // Using beam-type 0 (no position or finishes)
            hole.Type = Tekla.Model.Beam.TypeEnum.BEAM;
            hole.Material.MaterialString = "ANTIMATERIAL";
            hole.Name = "CUTPART";
            hole.Position.Plane = Position.PlaneEnum.MIDDLE;
            hole.Position.PlaneOffset = 0;
            hole.Position.Rotation = Position.RotationEnum.TOP;
            hole.Position.Depth = Position.DepthEnum.MIDDLE;
            hole.Position.DepthOffset = 0;

            double alignmentOffset = slab.AlignmentOffset.ToMilliMeter();
            double thickness = slab.Thickness[0].Val.ToMilliMeter();

            // By default the start is shifted by minus the offset along the normal and the end by
            // the thickness minus the offset. With offset 0, thickness 200 and normal (0, 0, 1),
            // the cut runs from Z+0 to Z+200. The center alignment gives offset minus half
            // thickness to offset plus half thickness, here -100 to +100. The bottom alignment
            // flips both points to the other side.
            double normalX = -alignmentOffset * edge.Normal.X;
            double normalY = -alignmentOffset * edge.Normal.Y;
            double normalZ = -alignmentOffset * edge.Normal.Z;

            double normalX1 = -(alignmentOffset - thickness) * edge.Normal.X;
            double normalY1 = -(alignmentOffset - thickness) * edge.Normal.Y;
            double normalZ1 = -(alignmentOffset - thickness) * edge.Normal.Z;
            // For concrete 
            // Insert the absolute offset value to bring the coordinates back to local ones
            switch (slab.Alignment)
            {
                case SlabPart.AlignmentTypes.center:
                    normalX = (alignmentOffset - thickness / 2) * edge.Normal.X;
                    normalY = (alignmentOffset - thickness / 2) * edge.Normal.Y;
                    normalZ = (alignmentOffset - thickness / 2) * edge.Normal.Z;
                    normalX1 = (alignmentOffset + thickness / 2) * edge.Normal.X;
                    normalY1 = (alignmentOffset + thickness / 2) * edge.Normal.Y;
                    normalZ1 = (alignmentOffset + thickness / 2) * edge.Normal.Z;
                    break;
                case SlabPart.AlignmentTypes.bottom:
                    normalX = -normalX;
                    normalY = -normalY;
                    normalZ = -normalZ;
                    normalX1 = -normalX1;
                    normalY1 = -normalY1;
                    normalZ1 = -normalZ1;
                    break;
            }


            // calculate hole start point, dependant of alignment
            hole.StartPoint.X = edge.Points[0].X.ToMilliMeter() + normalX;
            hole.StartPoint.Y = edge.Points[0].Y.ToMilliMeter() + normalY;
            hole.StartPoint.Z = edge.Points[0].Z.ToMilliMeter() + normalZ;


            hole.EndPoint.X = edge.Points[0].X.ToMilliMeter() + normalX1;
            hole.EndPoint.Y = edge.Points[0].Y.ToMilliMeter() + normalY1;
            hole.EndPoint.Z = edge.Points[0].Z.ToMilliMeter() + normalZ1;

            var zeroOffset = new Tekla.Model.Offset(ImportData.Repository);
            zeroOffset.Dx = 0;
            zeroOffset.Dy = 0;
            zeroOffset.Dz = 0;

            hole.StartPointOffset = zeroOffset;
            hole.EndPointOffset = zeroOffset;


            hole.Profile.ProfileString = "D" + Convert.ToString(2 * edge.Radius.ToMilliMeter()).Replace(",", ".");

            return hole;
        }




        /// <summary>
        /// Create contour if its simple polyline
        /// </summary>
        /// <param name="contour">Formats.StruXml.Contour</param>
        /// <returns></returns>
        private Contour ConvertContour(Formats.StruXml.Contour contour)
        {
            // Turns each line edge into one corner from its first point, with no chamfer, so
            // consecutive edges give the polygon's corners in order. An edge with no points, or a
            // circle edge, returns null with no event. Any other edge type reports an event and
            // returns null. An edge list with no edges gives a Contour with no points.
            var tempPoints = new List<ContourPoint>();
            foreach (var edge in contour.Edges)
            {
                var points = edge.Points;

                if (points.Count < 1)
                {
                    return null;
                }

                switch (edge.Type)
                {
                    case Edge.EdgeType.Line:
                        var point = new ContourPoint(points[0].ToTeklaPoint(ImportData.Repository));
                        var tChamfer = new Chamfer(ImportData.Repository);
                        tChamfer.Type = Chamfer.TypeEnum.CHAMFER_NONE;
                        point.Chamfer = tChamfer;
                        tempPoints.Add(point);
                        break;
                    case Edge.EdgeType.Circle:
                        return null;
                    default:
                        progr.Evn(notSupportedGeometryInContour);
                        return null;

                }

            }

            return new Contour(ImportData.Repository) { Points = tempPoints };
        }

        /// <summary>
        /// Generate points from arc edge data
        /// </summary>
        /// <param name="edge"></param>
        /// <returns></returns>
        private Point3D[] ArcPoints(Edge edge)
        {
            // Returns the arc's start, mid-angle and end points. They are worked out in a local
            // plane from the radius and angles, then moved by a transform built from the edge's
            // first point and the derived axes. With angles 0 and π, the local points are (r, 0,
            // 0), (0, r, 0) and (-r, 0, 0).
            var sP = edge.Points[0].ToPoint();
            var normal = edge.Normal.ToVector().Unit;
            var xAxis = edge.XAxis.ToVector().Unit;
            var radius = edge.Radius;
            var startAngle = edge.StartAngle;
            var endAngle = edge.EndAngle;
            var midAngle = (startAngle + endAngle) / 2;

            var p1 = new Point3D(Math.Cos(startAngle) * radius, Math.Sin(startAngle) * radius, 0);
            var pM = new Point3D(Math.Cos(midAngle) * radius, Math.Sin(midAngle) * radius, 0);
            var p2 = new Point3D(Math.Cos(endAngle) * radius, Math.Sin(endAngle) * radius, 0);


            // zAxis is normal crossed with xAxis, made unit length, and yAxis is zAxis crossed
            // with normal.
            var zAxis = (normal ^ xAxis).Unit;
            var yAxis = zAxis ^ normal;
            var matrix = new Transform3D(sP, yAxis, zAxis, false);

            // transform these into our coordinate system, see above.
            p1 = matrix * p1;
            pM = matrix * pM;
            p2 = matrix * p2;
            return new[] { p1, pM, p2 };
        }

        #endregion

        #region Mappings

        /// <summary>
        /// Material map file name.
        /// </summary>
        public static string MaterialMapFilename
        {
            get { return materialMapFileName; }
        }

        public static string SectionMapFileName
        {
            get { return sectionMapFileName; }
        }



        /// <summary>
        /// Read only material mapping information.
        /// </summary>
        public Mapping MaterialMap
        {
            // Before a load (no per-model map) each read gives a new empty Mapping, so changes to
            // it are lost. With AutoMaterialMap on, the shared map is returned, and that too is a
            // new empty Mapping each read while the shared map is unset.
            get
            {
                if (materialMap == null)
                {
                    return new Mapping(new MemoryRepository());
                }

                if (AutoMaterialMap.Value)
                {
                    return this.AllMappedMaterial;
                }

                return materialMap;
            }
        }

        /// <summary>
        /// Materials loaded from the mapping table
        /// </summary>
        public Mapping AllMappedMaterial
        {
            // Falls back to a new empty Mapping on each read while no shared map is loaded. The
            // conversions call Map on this fallback when the option is on.
            get { return allMappedMaterial ?? new Mapping(new MemoryRepository()); }
            set { allMappedMaterial = value; }
        }

        /// <summary>
        /// Read only Section map data object.
        /// </summary>
        public Mapping SectionMap
        {
            // Same choice as MaterialMap: an empty throwaway Mapping before a load, the shared
            // section map with AutoSectionMap on, and the per-model map otherwise.
            get
            {
                if (sectionMap == null)
                {
                    return new Mapping(new MemoryRepository());
                }

                if (AutoSectionMap.Value)
                {
                    return this.AllMappedSection;
                }

                return sectionMap;
            }
        }

        /// <summary>
        /// Sections loaded from the mapping table
        /// </summary>
        public Mapping AllMappedSection
        {
            get { return allMappedSection ?? new Mapping(new MemoryRepository()); }
            set { allMappedSection = value; }
        }

        /// <summary>
        /// Set material mapping value
        /// </summary>
        /// <param name="struXmlMaterial"></param>
        /// <param name="teklaMaterial"></param>
        public void SetMaterialMap(string struXmlMaterial, string teklaMaterial)
        {
            // The pair is written to whichever map MaterialMap returns; only the project map is
            // saved under the project map file name.
            var map = MaterialMap;
            map.SetPair(struXmlMaterial, teklaMaterial);
            var fileName = DataFilePath(materialMapFileName);
            if (map == materialMap && !map.Save(fileName))
            {
                progr.Evn(errorSavingMaterialMaps, fileName);
            }
        }

        /// <summary>
        /// Set section mapping value
        /// </summary>
        /// <param name="struXmlSection"></param>
        /// <param name="teklaProfile"></param>
        public void SetSectionMap(string struXmlSection, string teklaProfile)
        {
            // The pair goes into whichever map SectionMap returns, but only the per-model map is
            // saved to the per-model section file. A failed save is reported with the file path.
            var map = SectionMap;
            map.SetPair(struXmlSection, teklaProfile);
            var fileName = DataFilePath(sectionMapFileName);
            if (map == sectionMap && !map.Save(fileName))
            {
                progr.Evn(errorSavingSectionMaps, fileName);
            }
        }

        /// <summary>
        /// Reloads the shared material map from the application data file. On success it replaces
        /// AllMappedMaterial and returns true. Any exception, or a load that returns false, leaves
        /// the current map and returns false.
        /// </summary>
        public bool LoadAllMappedMaterial()
        {
            var matMap = new MaterialMap();

            try
            {
                if (matMap.Load(MaterialMapFilePath()))
                {
                    AllMappedMaterial = Mapping.Convert(matMap);

                    return true;
                }
            }
            catch (Exception)
            { }

            return false;
        }

        /// <summary>
        /// Same as LoadAllMappedMaterial, but for the shared section map file. It reads it with the
        /// same MaterialMap type and stores it in AllMappedSection.
        /// </summary>
        public bool LoadAllMappedSection()
        {
            var secMap = new MaterialMap();

            try
            {
                if (secMap.Load(SectionMapFilePath()))
                {
                    AllMappedSection = Mapping.Convert(secMap);

                    return true;
                }
            }
            catch (Exception)
            { }

            return false;
        }

        /// <summary>
        /// Load mapping file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="allMapFilename"></param>
        /// <param name="maps"></param>
        /// <param name="allMaps"></param>
        private bool LoadMapping(string fileName, string allMapFilename, ref Mapping maps, ref Mapping allMaps)
        {
            // The shared map from the application data folder is loaded first; if it throws the
            // shared map is left as it was, the project map still loads, and false is returned.
            var result = true;

            // A missing shared file leaves allMaps as it was and is not treated as an error.
            if (File.Exists(allMapFilename))
            {
                var allMap = new MaterialMap();

                try
                {
                    if (allMap.Load(allMapFilename))
                    {
                        allMaps = Mapping.Convert(allMap);
                    }
                }
                catch (Exception)
                {
                    result = false;
                }
            }

            Mapping projectMap = null;

            if (File.Exists(fileName))
            {
                // A per-model file that exists but gives null from Mapping.Load counts as
                // unreadable.
                projectMap = Mapping.Load(fileName);

                if (projectMap == null)
                {
                    try
                    {
                        // Copies the unreadable file aside with the suffix "_CORRUPT_",
                        // overwriting any earlier copy. A failed copy is ignored.
                        File.Copy(fileName, fileName + "_CORRUPT_", true);
                    }
                    catch
                    {
                    }

                    result = false;
                }
            }

            if (projectMap == null)
            {
                // A missing or unreadable per-model file becomes a new empty Mapping. The ref
                // parameter is therefore never left null, which lets LoadStruXmlFile attach its
                // PropertyChanged handler.
                projectMap = new Mapping();
            }

            maps = projectMap;
            return result;
        }
        #endregion
        #region StruXML methods

        /// <summary>
        /// Find the complex section corresponding to the guid
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public Formats.StruXml.ComplexSection GetComplexSection(Guid guid)
        {
            // These lookups return the first item with a matching Guid, or null when there is
            // none. They need a loaded file, because StruXmlDb is null before one.
            return StruXmlDb.ComplexSections.FirstOrDefault(s => s.Guid == guid);
        }


        /// <summary>
        /// Find the section corresponding to the guid
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public Formats.StruXml.Section GetSection(Guid guid)
        {
            return StruXmlDb.Sections.FirstOrDefault(s => s.Guid == guid);
        }


        /// <summary>
        /// Find the complex material corresponding to the guid
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public Formats.StruXml.ComplexMaterial GetComplexMaterial(Guid guid)
        {
            return StruXmlDb.ComplexMaterials.FirstOrDefault(s => s.Guid == guid);
        }


        /// <summary>
        /// Find the material corresponding to the guid
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public Formats.StruXml.Material GetMaterial(Guid guid)
        {
            return StruXmlDb.Materials.FirstOrDefault(s => s.Guid == guid);
        }


        /// <summary>
        /// Convert StruXML beam into beam object
        /// </summary>
        /// <param name="bar"></param>
        /// <returns></returns>
        private Tekla.Model.Beam ConvertBeam(Bar bar)
        {
            // Returns null after an event when the section, profile mapping, material mapping,
            // neutral axis or curve can't be resolved. Otherwise it returns a Tekla beam or column
            // placed between the bar's end points.
            Formats.StruXml.Point3D p1 = null;
            Formats.StruXml.Point3D p2 = null;

            #region Convert StruXML to Tekla data

            var barPart = bar.BarPart;
            var tSectType = Guid.Empty;
            Formats.StruXml.Section struXmlSection = null;

            // Find section info
            var cSection = StruXmlDb.GetComplexSection(barPart.ComplexSection);
            if (cSection != null)
            {
                var sList = cSection.Sections;
                // A complex section must have a non-empty Guid and exactly two sections, both with
                // non-empty Guids. One must sit at position 0 and one at position 1, each within
                // 0.00001.
                if (cSection.Guid == Guid.Empty
                    || sList.Count != 2
                    || sList[0].Guid == Guid.Empty
                    || sList[1].Guid == Guid.Empty)
                {
                    progr.Evn(invalidSectionDefinitionError);
                    return null;
                }

                var myStartList = sList.Where(s => Math.Abs(s.Pos) < 0.00001);
                if (myStartList.Count() != 1)
                {
                    progr.Evn(invalidSectionDefinitionError);
                    return null;
                }

                var myStart = myStartList.First();

                var myEndList = sList.Where(s => Math.Abs(s.Pos - 1.0) < 0.00001);
                if (myEndList.Count() != 1)
                {
                    progr.Evn(invalidSectionDefinitionError);
                    return null;
                }

                var myEnd = myEndList.First();

                tSectType = myStart.Guid; // Start section is always the main section.
                if (tSectType != myEnd.Guid)
                {
                    // A different end section is only a warning. The start section is still used
                    // for the whole bar.
                    progr.Evn(variableSectionBarsAreNotSupported);
                }

                struXmlSection = StruXmlDb.GetSection(tSectType);
            }
            else
            {
                // make simple section
                struXmlSection = StruXmlDb.GetSection(barPart.ComplexSection);
                if (struXmlSection == null)
                {
                    progr.Evn(invalidSectionDefinitionError);
                    return null;
                }
                tSectType = struXmlSection.Guid;
            }

            var haveTeklaProfile = false;
            var haveTeklaMaterial = false;
            string tProfile = null;
            string tMaterial = null;

            // Mapping for profile begins here
            tProfile = options.AutoSectionMap ? AllMappedSection.Map(struXmlSection.Name) : sectionMap.Map(struXmlSection.Name);

            if (string.IsNullOrWhiteSpace(tProfile))
            {
                progr.Evn(unableDeterminingTeklaProfile);
            }
            else
            {
                haveTeklaProfile = true;
            }

            // Mapping for material begins here
            var formingMaterials = StruXmlDb.GetFormingMaterials(barPart.ComplexMaterial);
            var materialTypeName = StruXmlDb.GetEffectiveMaterial(barPart.ComplexMaterial)?.GetMaterialTypeName();
            // A material is looked up only for exactly one non-empty forming material, translated
            // by its type name as for slabs.
            if (formingMaterials.Count() == 1 && formingMaterials.First() != Guid.Empty)
            {
                tMaterial = options.AutoMaterialMap ? AllMappedMaterial.Map(materialTypeName) : materialMap.Map(materialTypeName);
                if (string.IsNullOrWhiteSpace(tMaterial))
                {
                    progr.Evn(unableDeterminingTeklaMaterial);
                }
                else
                {
                    haveTeklaMaterial = true;
                }
            }
            else
            {
                progr.Evn(invalidMaterialDefinitionError);
            }

            // Dont proceed if sections are undefined, or material map is undefined
            if (!haveTeklaProfile || !haveTeklaMaterial)
            {
                return null;
            }

            double nAxisX;
            double nAxisY;
            // The neutral axis coordinates of the section become part of the end offsets in
            // CalcOffset.
            if (!StruXmlDb.NeutralAxisCoordinates(struXmlSection, out nAxisX, out nAxisY))
            {
                progr.Evn(invalidSectionDefinitionError);
                return null;
            }
            var yAxis = barPart.LocalY;

            // Curve location and length
            // For time beeing let's handle only simple polylines = start and end points in the points list.
            var tCurve = barPart.Curve;
            // Only line curves are converted, using their first two points. Any other curve type
            // reports an unsupported-geometry event.
            switch (tCurve.Type)
            {
                case Edge.EdgeType.Line:
                    p1 = tCurve.Points[0];
                    p2 = tCurve.Points[1];
                    break;
                default:
                    progr.Evn(unsupportedBarGeometry);
                    return null;
            }

            if (p1 == null || !p1.IsValid || p2 == null || !p2.IsValid)
            {
                return null;
            }

            var sP = (Point3D)p1;
            var eP = (Point3D)p2;

            // Is Column handling
            var tempLength = new Vector3D(eP.X - sP.X, eP.Y - sP.Y, 0).Length;
            // A bar whose horizontal length is below Accy.LenM is vertical. The Beam branch uses
            // this to turn it into a column.
            var isColumn = tempLength < Accy.LenM;
            var localYAxis = yAxis.ToVector().Unit;

            var teklaType = Tekla.Model.Beam.TypeEnum.UNKNOWN;
            var swap = false;
            int rotationSign;
            var angleRotation = Tekla.Model.Position.RotationEnum.UNKNOWN;
            MaterialType mType = StruXmlDb.GetEffectiveMaterial(barPart.ComplexMaterial)?.GetMaterialType() ?? MaterialType.Unknown;

            string tName = "";
            string tClass = "";
            string tPrefix = "";
            string tPrefixAss = "";
            string tDefaultPrefix = "";
            string tDefaultPrefixAss = "";

            // Bars typed as beams (and any other type) get TOP rotation and eccentricity sign +1.
            // A vertical one whose start is lower becomes a COLUMN with its ends swapped. Column
            // bars get BELOW rotation, sign -1, and a swap when the start is higher.
            switch (bar.Type)
            {
                case Bar.BeamTypes.Beam:
                default:
                    teklaType = Tekla.Model.Beam.TypeEnum.BEAM;
                    tDefaultPrefix = "B";
                    tDefaultPrefixAss = "b";
                    angleRotation = Tekla.Model.Position.RotationEnum.TOP;
                    rotationSign = 1;
                    if (isColumn && sP.Z < eP.Z)
                    {
                        teklaType = Tekla.Model.Beam.TypeEnum.COLUMN;
                        swap = true;
                    }
                    // Concrete and steel get the configured name, class and prefixes. Other
                    // material types leave them empty.
                    switch (mType)
                    {
                        case MaterialType.Concrete:
                            tName = ConcreteBeamName;
                            tClass = ConcreteBeamClass;
                            tPrefix = "";
                            tPrefixAss = ConcreteBeamPrefix;
                            break;
                        case MaterialType.Steel:
                            tName = SteelBeamName;
                            tClass = SteelBeamClass;
                            tPrefix = SteelBeamPrefix;
                            tPrefixAss = SteelBeamPrefixAss;
                            break;
                    }
                    break;
                case Bar.BeamTypes.Column:
                    teklaType = Tekla.Model.Beam.TypeEnum.COLUMN;
                    tDefaultPrefix = "C";
                    tDefaultPrefixAss = "c";
                    angleRotation = Tekla.Model.Position.RotationEnum.BELOW;
                    rotationSign = -1;
                    if (sP.Z > eP.Z)
                    {
                        swap = true;
                    }
                    switch (mType)
                    {
                        case MaterialType.Concrete:
                            tName = ConcreteColumnName;
                            tClass = ConcreteColumnClass;
                            tPrefix = "";
                            tPrefixAss = ConcreteColumnPrefix;
                            break;
                        case MaterialType.Steel:
                            tName = SteelColumnName;
                            tClass = SteelColumnClass;
                            tPrefix = SteelColumnPrefix;
                            tPrefixAss = SteelColumnPrefixAss;
                            break;
                    }
                    break;
            }

            if (swap)
            {
                var tempPoint = eP;
                eP = sP;
                sP = tempPoint;
            }

            double angle;
            var tPosition = CalcPosition(sP, eP, localYAxis, out angle, angleRotation);

            var teklaMember = new Tekla.Model.Beam(ImportData.Repository);

            #region Set additional properties

            teklaMember.Type = teklaType;

            teklaMember.putUserDefInpParam = PutUserDefInpParam.Value;

            // Concrete passes no part prefix. Timber gets fixed values. Any other type leaves the
            // beam's own defaults.
            switch (mType)
            {
                case MaterialType.Concrete:
                    teklaMember.SetNameAndDataOptions(tName, tClass, tPrefixAss, "", tDefaultPrefix, tDefaultPrefixAss);
                    break;
                case MaterialType.Steel:
                    teklaMember.SetNameAndDataOptions(tName, tClass, tPrefixAss, tPrefix, tDefaultPrefix, tDefaultPrefixAss);
                    break;
                case MaterialType.Timber:
                    teklaMember.SetNameAndDataOptions("", "2", "A", "P", "", "");
                    break;
            }

            // After any swap, the Tekla start point is eP and the end point is sP. A column drawn
            // from Z 0 up to Z 3 is not swapped, so Tekla gets start Z 3 and end Z 0.
            teklaMember.StartPoint = eP.ToTeklaPoint(ImportData.Repository);
            teklaMember.EndPoint = sP.ToTeklaPoint(ImportData.Repository);

            // manage eccentricities
            double yOffS = 0, zOffS = 0, yOffE = 0, zOffE = 0;

            // When eccentricities exist, entry 1 supplies the start offset and entry 0 the end
            // offset, in Y and Z, each times rotationSign. A non-empty list must therefore hold at
            // least two entries.
            if (barPart.Eccentricities.PhysicalEccentricities.Count > 0)
            {
                yOffS = barPart.Eccentricities.PhysicalEccentricities[1].Y * rotationSign;
                yOffE = barPart.Eccentricities.PhysicalEccentricities[0].Y * rotationSign;
                zOffS = barPart.Eccentricities.PhysicalEccentricities[1].Z * rotationSign;
                zOffE = barPart.Eccentricities.PhysicalEccentricities[0].Z * rotationSign;
            }

            // The neutral axis position minus the Y eccentricity, and minus the neutral Y plus the
            // Z eccentricity, are rotated by the bar's angle into the Tekla Dy and Dz offsets.
            var tOffsS = CalcOffset(angle, nAxisX - yOffS, -nAxisY + zOffS);
            var tOffsE = CalcOffset(angle, nAxisX - yOffE, -nAxisY + zOffE);

            teklaMember.StartPointOffset = tOffsS;
            teklaMember.EndPointOffset = tOffsE;

            teklaMember.Material.MaterialString = tMaterial;
            teklaMember.Profile.ProfileString = tProfile;
            teklaMember.Position = tPosition;

            if (Options.UseStruXmlEntityId)
            {
                teklaMember.StringProperties[StringProperties.UserField4] = barPart.Name;
            }
            #endregion Set additional properties
            #endregion Convert StruXML to Tekla data

            return teklaMember;
        }




        /// <summary>
        /// Calculate Tekla Position object from start end end point of the beam
        /// </summary>
        /// <param name="sp">Start Point</param>
        /// <param name="ep">End Point</param>
        /// <param name="yAxis">Local Y axis of the Bar</param>
        /// <param name="angle">Angle between beam and the Global Y axis</param>
        /// <param name="rotation">Rotation to use</param>
        /// <returns></returns>
        private Position CalcPosition(Point3D sp, Point3D ep, Vector3D yAxis, out double angle,
            Position.RotationEnum rotation)
        {
            // k is the horizontal direction across the bar (UnitZ crossed with the bar direction).
            // A vertical bar uses global Y instead. The rotation angle is the angle between k and
            // the bar's local Y axis, with its sign from which side k × yAxis points along the
            // bar. For a bar along X with local Y (0, 0, 1): k = (0, 1, 0), angle = π/2, k × yAxis
            // = (1, 0, 0) points along the bar, so the angle stays positive and RotationOffset is
            // -90.
            var l = (ep - sp).Unit;
            var l2 = new Vector3D(ep.X - sp.X, ep.Y - sp.Y, 0);
            Vector3D k;
            if (l2.Length > Accy.LenM)
            {
                k = (Vector3D.UnitZ ^ l).Unit;
            }
            else
            {
                k = Vector3D.UnitY;
            }

            var c = Accy.RoundRadian(k * yAxis);

            angle = Math.Acos(c);
            if ((k ^ yAxis) * l < 0)
            {
                angle = -angle;
            }

            var tPos = new Position(ImportData.Repository);
            tPos.Plane = Position.PlaneEnum.MIDDLE;
            tPos.PlaneOffset = 0;
            tPos.Rotation = rotation;
            tPos.RotationOffset = -angle.ToDegree();
            // Hack for 90-degree angles!, might produce errors in some unknown cases
            if (Accy.RoundRadian(tPos.RotationOffset) == 90
                && rotation == Position.RotationEnum.BELOW)
            {
                tPos.Rotation = Position.RotationEnum.FRONT;
                tPos.RotationOffset = 0;
            }
            // Depth is always MIDDLE with no offset. Eccentricity is carried by the end offsets
            // instead.
            tPos.Depth = Position.DepthEnum.MIDDLE;
            tPos.DepthOffset = 0;
            return tPos;
        }

        /// <summary>
        /// Calculate offset point in relation to dimensions
        /// </summary>
        /// <param name="angle"></param>
        /// <param name="nX"></param>
        /// <param name="nY"></param>
        /// <returns></returns>
        private Tekla.Model.Offset CalcOffset(double angle, double nX, double nY)
        {
            // Rotates (nX, nY) by the angle: x = nX·cos + nY·sin and y = -nX·sin + nY·cos. At
            // angle 0, Dy = nX and Dz = nY. At π/2, Dy = nY and Dz = -nX, both after ToMilliMeter.
            var cA = Math.Cos(angle);
            var sA = Math.Sin(angle);
            var x = nX * cA + nY * sA;
            var y = -nX * sA + nY * cA;

            // Swapping y and z because theyr change when the system has to rotate around x-axis
            var tOffs = new Tekla.Model.Offset(ImportData.Repository)
            {
                Dx = 0,
                Dy = x.ToMilliMeter(),
                Dz = y.ToMilliMeter()
            };
            return tOffs;

        }

        #endregion StruXML methods

        #region Data paths

        public static string MaterialMapDirPath()
        {
            // The subfolder constant starts and ends with a backslash, so plain concatenation
            // gives a valid directory path that ends in a separator.
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + materialDataSubfolder;
        }

        /// <summary>
        /// Get a valid material map file path.
        /// </summary>
        /// <returns></returns>
        public static string MaterialMapFilePath()
        {
            // The shared material map file is "TeklaMatMap", with no extension, inside that
            // directory.
            return MaterialMapDirPath() + "TeklaMatMap";
        }

        public static string SectionMapFilePath()
        {
            // The shared section map file is "TeklaSectionMap", with no extension, inside the
            // section map directory.
            return SectionMapDirPath() + "TeklaSectionMap";
        }

        public static string SectionMapDirPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + sectionDataSubfolder;
        }

        #endregion Data paths


        #region Public properties

        /// <summary>
        /// Read-only messaging helper
        /// </summary>
        public IProgress ProgressHandler
        {
            get
            {
                return progr;
            }
        }

        /// <summary>
        /// Read only element data object. 
        /// Initial value is all elements.
        /// </summary>
        public ImportData ImportData
        {
            get
            {
                return this.importData;
            }
            private set
            {
                // Assigning null stores ImportData.Null; either way the change is notified.
                this.importData = value ?? ImportData.Null;

                NotifyPropertyChanged("ImportData");
            }
        }

        /// <summary>
        /// Tekla Structures version
        /// </summary>
        public TeklaStructuresVersions TeklaVersion
        {
            // These getters read the TeklaInfo set by ConnectTekla, or the defaults of a new
            // TeklaInfo before that.
            get { return this.teklaInfo.MainVersion; }
        }

        /// <summary>
        /// Tekla Structures Model path
        /// </summary>
        public string TeklaModelPath
        {
            get { return this.teklaInfo.ModelPath; }
        }

        /// <summary>
        /// Tekla Structures installed program version
        /// </summary>
        public string TeklaProgramName
        {
            get { return this.teklaInfo.ProgramFullName; }
        }

        /// <summary>
        /// Tekla Structures opened Model name
        /// </summary>
        public string TeklaModelName
        {
            get { return this.teklaInfo.ModelName; }
        }

        /// <summary>
        /// Indicates whether Tekla Structures Model is available.
        /// </summary>
        public bool IsTeklaModelAvailable
        {
            // True only when ConnectTekla has found an open model with a non-blank name.
            get { return !string.IsNullOrWhiteSpace(this.TeklaModelName); }
        }

        /// <summary>
        /// Read and edit StruXML database of the current model.
        /// </summary>
        public Database StruXmlDb
        {
            get
            {
                // Null until LoadStruXmlFile succeeds, and again after a cancelled load.
                if (this.struXmlData == null)
                {
                    return null;
                }

                return this.struXmlData.Database;
            }
        }

        public IEnumerable<Guid> StruXmlEntityMaterials
        {
            get
            {
                // The first read triggers the scan. While no file is loaded the scan does nothing,
                // so the value stays null and the next read tries again.
                if (this.struXmlEntityMaterials == null)
                {
                    this.ProcessStruXmlEntities();
                }

                return this.struXmlEntityMaterials;
            }

            set { this.struXmlEntityMaterials = value; }
        }

        public IEnumerable<Guid> StruXmlEntitySections
        {
            get
            {
                if (this.struXmlEntitySections == null)
                {
                    this.ProcessStruXmlEntities();
                }

                return this.struXmlEntitySections;
            }

            set { this.struXmlEntitySections = value; }
        }

        public IEnumerable<LibraryProfileItem> LibraryProfileItems
        {
            get { return this.libraryProfileItems; }
        }

        public bool UpdateInProgress
        {
            get { return this.updateInProgress; }
            set
            {
                // Notifies on every set, including when the value is unchanged.
                this.updateInProgress = value;
                this.NotifyPropertyChanged("UpdateInProgress");
            }
        }

        public bool? UseStruXmlId
        {
            get
            {
                return this.Options.UseStruXmlEntityId;
            }

            set
            {
                // Null and false both store false. The setter notifies under this property's own
                // name, because the options handler forwards UseStruXmlEntityId as UseStruXmlId.
                if (value.HasValue && (bool)value)
                {
                    this.Options.UseStruXmlEntityId = true;
                }
                else
                {
                    this.Options.UseStruXmlEntityId = false;
                }

                this.NotifyPropertyChanged("UseStruXmlId");
            }
        }


        public bool? AutoMaterialMap
        {
            get
            {
                return this.Options.AutoMaterialMap;
            }

            set
            {
                // Null and false both store false. This option and AutoSectionMap notify here in
                // their setters, since OptionsPropertyChanged does not forward either name.
                if (value.HasValue && (bool)value)
                {
                    this.Options.AutoMaterialMap = true;
                }
                else
                {
                    this.Options.AutoMaterialMap = false;
                }

                this.NotifyPropertyChanged("AutoMaterialMap");
            }
        }

        public bool? AutoSectionMap
        {
            get
            {
                return this.Options.AutoSectionMap;
            }

            set
            {
                if (value.HasValue && (bool)value)
                {
                    this.Options.AutoSectionMap = true;
                }
                else
                {
                    this.Options.AutoSectionMap = false;
                }

                this.NotifyPropertyChanged("AutoSectionMap");
            }
        }


        public bool? ImportAxes
        {
            get
            {
                return this.Options.ImportAxes;
            }

            set
            {
                if (value.HasValue && (bool)value)
                {
                    this.Options.ImportAxes = true;
                }
                else
                {
                    this.Options.ImportAxes = false;
                }

                this.NotifyPropertyChanged("ImportAxes");
            }
        }

        public bool? PutUserDefInpParam
        {
            get
            {
                return this.Options.PutUserDefInpParam;
            }
            set
            {
                // Null and false both store false. No notification is raised here;
                // OptionsPropertyChanged forwards one if the options object reports the change.
                if (value.HasValue && (bool)value)
                {
                    this.Options.PutUserDefInpParam = true;
                }
                else
                {
                    this.Options.PutUserDefInpParam = false;
                }
            }
        }

        /// <summary>
        /// This and the string option properties below store null as an empty string. A change
        /// notification comes only through OptionsPropertyChanged.
        /// </summary>
        public string ConcreteBeamName
        {
            get { return this.Options.ConcreteBeamName; }
            set
            {
                if (value != null)
                {
                    this.Options.ConcreteBeamName = value;
                }
                else
                {
                    this.Options.ConcreteBeamName = "";
                }
            }
        }

        public string ConcreteBeamClass
        {
            get { return this.Options.ConcreteBeamClass; }
            set
            {
                if (value != null)
                {
                    this.Options.ConcreteBeamClass = value;
                }
                else
                {
                    this.Options.ConcreteBeamClass = "";
                }
            }
        }

        public string ConcreteBeamPrefix
        {
            get { return this.Options.ConcreteBeamPrefix; }
            set
            {
                if (value != null)
                {
                    this.Options.ConcreteBeamPrefix = value;
                }
                else
                {
                    this.Options.ConcreteBeamPrefix = "";
                }
            }
        }


        public string ConcreteColumnName
        {
            get { return this.Options.ConcreteColumnName; }
            set
            {
                if (value != null)
                {
                    this.Options.ConcreteColumnName = value;
                }
                else
                {
                    this.Options.ConcreteColumnName = "";
                }
            }
        }

        public string ConcreteColumnClass
        {
            get { return this.Options.ConcreteColumnClass; }
            set
            {
                if (value != null)
                {
                    this.Options.ConcreteColumnClass = value;
                }
                else
                {
                    this.Options.ConcreteColumnClass = "";
                }
            }
        }

        public string ConcreteColumnPrefix
        {
            get { return this.Options.ConcreteColumnPrefix; }
            set
            {
                if (value != null)
                {
                    this.Options.ConcreteColumnPrefix = value;
                }
                else
                {
                    this.Options.ConcreteColumnPrefix = "";
                }
            }
        }

        public string ConcretePlateName
        {
            get { return this.Options.ConcretePlateName; }
            set
            {
                if (value != null)
                {
                    this.Options.ConcretePlateName = value;
                }
                else
                {
                    this.Options.ConcretePlateName = "";
                }
            }
        }

        public string ConcretePlateClass
        {
            get { return this.Options.ConcretePlateClass; }
            set
            {
                if (value != null)
                {
                    this.Options.ConcretePlateClass = value;
                }
                else
                {
                    this.Options.ConcretePlateClass = "";
                }
            }
        }

        public string ConcretePlatePrefix
        {
            get { return this.Options.ConcretePlatePrefix; }
            set
            {
                if (value != null)
                {
                    this.Options.ConcretePlatePrefix = value;
                }
                else
                {
                    this.Options.ConcretePlatePrefix = "";
                }
            }
        }

        public string ConcreteWallName
        {
            get { return this.Options.ConcreteWallName; }
            set
            {
                if (value != null)
                {
                    this.Options.ConcreteWallName = value;
                }
                else
                {
                    this.Options.ConcreteWallName = "";
                }
            }
        }

        public string ConcreteWallClass
        {
            get { return this.Options.ConcreteWallClass; }
            set
            {
                if (value != null)
                {
                    this.Options.ConcreteWallClass = value;
                }
                else
                {
                    this.Options.ConcreteWallClass = "";
                }
            }
        }

        public string ConcreteWallPrefix
        {
            get { return this.Options.ConcreteWallPrefix; }
            set
            {
                if (value != null)
                {
                    this.Options.ConcreteWallPrefix = value;
                }
                else
                {
                    this.Options.ConcreteWallPrefix = "";
                }
            }
        }


        public string SteelBeamName
        {
            get { return this.Options.SteelBeamName; }
            set
            {
                if (value != null)
                {
                    this.Options.SteelBeamName = value;
                }
                else
                {
                    this.Options.SteelBeamName = "";
                }
            }
        }

        public string SteelBeamClass
        {
            get { return this.Options.SteelBeamClass; }
            set
            {
                if (value != null)
                {
                    this.Options.SteelBeamClass = value;
                }
                else
                {
                    this.Options.SteelBeamClass = "";
                }
            }
        }

        public string SteelBeamPrefix
        {
            get { return this.Options.SteelBeamPrefix; }
            set
            {
                if (value != null)
                {
                    this.Options.SteelBeamPrefix = value;
                }
                else
                {
                    this.Options.SteelBeamPrefix = "";
                }
            }
        }

        public string SteelBeamPrefixAss
        {
            get { return this.Options.SteelBeamPrefixAss; }
            set
            {
                if (value != null)
                {
                    this.Options.SteelBeamPrefixAss = value;
                }
                else
                {
                    this.Options.SteelBeamPrefixAss = "";
                }
            }
        }

        public string SteelColumnName
        {
            get { return this.Options.SteelColumnName; }
            set
            {
                if (value != null)
                {
                    this.Options.SteelColumnName = value;
                }
                else
                {
                    this.Options.SteelColumnName = "";
                }
            }
        }

        public string SteelColumnClass
        {
            get { return this.Options.SteelColumnClass; }
            set
            {
                if (value != null)
                {
                    this.Options.SteelColumnClass = value;
                }
                else
                {
                    this.Options.SteelColumnClass = "";
                }
            }
        }

        public string SteelColumnPrefix
        {
            get { return this.Options.SteelColumnPrefix; }
            set
            {
                if (value != null)
                {
                    this.Options.SteelColumnPrefix = value;
                }
                else
                {
                    this.Options.SteelColumnPrefix = "";
                }
            }
        }

        public string SteelColumnPrefixAss
        {
            get { return this.Options.SteelColumnPrefixAss; }
            set
            {
                if (value != null)
                {
                    this.Options.SteelColumnPrefixAss = value;
                }
                else
                {
                    this.Options.SteelColumnPrefixAss = "";
                }
            }
        }

        public string SteelPlateName
        {
            get { return this.Options.SteelPlateName; }
            set
            {
                if (value != null)
                {
                    this.Options.SteelPlateName = value;
                }
                else
                {
                    this.Options.SteelPlateName = "";
                }
            }
        }

        public string SteelPlateClass
        {
            get { return this.Options.SteelPlateClass; }
            set
            {
                if (value != null)
                {
                    this.Options.SteelPlateClass = value;
                }
                else
                {
                    this.Options.SteelPlateClass = "";
                }
            }
        }

        public string SteelPlatePrefix
        {
            get { return this.Options.SteelPlatePrefix; }
            set
            {
                if (value != null)
                {
                    this.Options.SteelPlatePrefix = value;
                }
                else
                {
                    this.Options.SteelPlatePrefix = "";
                }
            }
        }

        public string SteelPlatePrefixAss
        {
            get { return this.Options.SteelPlatePrefixAss; }
            set
            {
                if (value != null)
                {
                    this.Options.SteelPlatePrefixAss = value;
                }
                else
                {
                    this.Options.SteelPlatePrefixAss = "";
                }
            }
        }

        public bool OptionsValid
        {
            // Reflects the current options object's validity. Options assignments notify it, and
            // so do both default-options methods.
            get { return this.Options.IsValid; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Check if a process is in progress
        /// </summary>
        public bool InProgress
        {
            get
            {
                return inProgress;
            }
            set
            {
                inProgress = value;
                NotifyPropertyChanged("InProgress");
            }
        }

        /// <summary>
        /// The single instance of the manager, set up by Create.
        /// </summary>
        public static ImportManager Global
        {
            // Set once by Create and kept for the life of the process.
            get; private set;
        }


        /// <summary>
        /// Options instance for manager
        /// </summary>
        private Options Options
        {
            get { return this.options; }
            set
            {
                // Null becomes Options.Null. Each assignment notifies OptionsValid, since validity
                // may change with the object.
                this.options = value ?? Options.Null;

                // Inform of change in validity
                this.NotifyPropertyChanged("OptionsValid");
            }
        }

        /// <summary>
        /// Create and get reference to the import manager of the module
        /// </summary>
        /// <param name="prog"></param>
        /// <returns></returns>
        public static ImportManager Create(IProgress prog)
        {
            // A second call returns the existing manager and ignores the new progress sink.
            if (Global != null)
            {
                return Global;
            }
            Global = new ImportManager();
            try
            {
                // A null sink is replaced by a NullProgress, so later Evn and Ratio calls always
                // have a target.
                Global.progr = prog ?? new NullProgress();
            }
            catch
            {
            }
            return Global;
        }

        #endregion

        #region Loading and Initializing

        /// <summary>
        /// Load StruXMl file and prepare Tekla and mapping information,
        /// should be the first procedure done to the manager object.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="cancelToken"></param>
        /// <returns></returns>
        public bool LoadStruXmlFile(string fileName, CancellationToken cancelToken)
        {
            // Connects with the version and model path from teklaInfo. If no connection can be
            // made, the import record is cleared and the load fails before the file is read.
            var tModel = TeklaConnection.Connect(TeklaVersion, TeklaModelPath);
            if (tModel == null)
            {
                this.ImportData = null;
                progr.Evn(cannotCommunicateWithTekla);
                return false;
            }

            progr.Ratio = 0;

            // A cancelled load stops at the next stage and keeps nothing of the file.
            if (cancelToken.IsCancellationRequested)
            {
                return CancelLoad();
            }

            // Progress is split into three stages: reading the file takes 0–0.33, building the
            // StruXML part of the import record 0.33–0.66, and reading the Tekla side 0.66–1.
            var subProgr = new SubProgress(progr, 0.0, 0.33);
            this.struXmlData = StruXmlData.Load(fileName, subProgr);
            if (this.struXmlData == null)
            {
                this.ImportData = null;
                progr.Evn(struXmlFileLoadFailed);
                return false;
            }

            if (cancelToken.IsCancellationRequested)
            {
                return CancelLoad();
            }

            // Initialize import data object
            this.UpdateInProgress = true;

            // Make sure mapping is available
            if (!LoadMapping(DataFilePath(materialMapFileName), MaterialMapFilePath(), ref materialMap, ref allMappedMaterial))
            {
                // A mapping load failure is only reported. LoadMapping always leaves a usable
                // per-model map, so the load goes on.
                progr.Evn(errorLoadingMaterialMaps);
            }

            // Any change to the per-model map sets IsMapChanged. The same is done for the section
            // map below.
            materialMap.PropertyChanged += MaterialMapPropertyChanged;

            if (!LoadMapping(DataFilePath(sectionMapFileName), SectionMapFilePath(), ref sectionMap, ref allMappedSection))
            {
                progr.Evn(errorLoadingSectionMaps);
            }

            sectionMap.PropertyChanged += SectionMapPropertyChanged;

            // import-file
            ImportData = ImportData.Init(ValidatedDataFolder(), StruXmlDb.Guid);
            ImportData.UpdateStruXmlData(StruXmlDb, new SubProgress(progr, 0.33, 0.66));
            if (cancelToken.IsCancellationRequested)
            {
                return CancelLoad();
            }

            progr.Ratio = 0.66;
            // A failed Tekla update is reported, but the load still returns true with the StruXML
            // side filled in.
            if (!ImportData.UpdateTeklaData(tModel, new SubProgress(progr, 0.66, 1)))
            {
                progr.Evn(updateTeklaDataFails);
            }

            // Update property lists that depend on import data
            NotifyPropertyChanged("StruXmlEntityMaterials");
            NotifyPropertyChanged("StruXmlEntitySections");

            this.UpdateInProgress = false;

            return true;
        }

        /// <summary>
        /// Drops the StruXML data and import data of a cancelled load.
        /// </summary>
        private bool CancelLoad()
        {
            // Clearing struXmlData also makes StruXmlDb null. The mapping tables loaded before the
            // cancel are kept.
            this.struXmlData = null;
            this.ImportData = null;
            this.UpdateInProgress = false;
            return false;
        }

        /// <summary>
        /// Connect to Tekla Structures and set up the options of the opened model.
        /// </summary>
        public void ConnectTekla()
        {
            // Connects without a known version or path, then reads the open model's info from that
            // connection.
            var tModel = TeklaConnection.Connect(TeklaStructuresVersions.Unknown, null);
            if (tModel == null)
            {
                return;
            }

            // A null info is replaced with a default TeklaInfo, which leaves IsTeklaModelAvailable
            // false.
            this.teklaInfo = tModel.GetInfo() ?? new TeklaInfo();

            // Options are read from the model's import folder, so they follow whichever model was
            // just connected.
            SetUpOptions();
        }

        #endregion

        #region Import functions

        /// <summary>
        /// Import selected items
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public bool ImportItems(IEnumerable<Tuple<ImportItem, string>> items)
        {
            var result = false;

            try
            {
                // The result reflects only the items. The axes import result is not used, and it
                // runs even when the item import returned false.
                result = ImportItemsInternal(items);
                // With the Import axes option on, the file's axes and storeys are imported too.
                if (this.Options.ImportAxes)
                    ImportItems(StruXmlDb.Axes, StruXmlDb.Storeys);
            }
            catch
            {
                // An exception thrown while importing items or axes is reported as completed with
                // errors, and false is returned.
                progr.Evn(importingObjectsCompletedWithError);
            }

            return result;
        }

        public bool ImportItems(IEnumerable<Formats.StruXml.Axis> axes, IEnumerable<Formats.StruXml.Storey> storeys)
        {
            var result = false;

            try
            {
                // Any exception from the axes import, for example an axis ID that isn't a number,
                // is written to the console, and false is returned.
                result = ImportAxesInternal(axes, storeys);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return result;
        }

        /// <summary>
        /// Import axes StruXML data into Tekla model space
        /// </summary>
        /// <param name="axes"></param>
        /// <param name="storeys"></param>
        /// <returns></returns>
        private bool ImportAxesInternal(IEnumerable<Formats.StruXml.Axis> axes, IEnumerable<Formats.StruXml.Storey> storeys)
        {
            var result = true;

            var tModel = TeklaConnection.Connect(TeklaVersion, TeklaModelPath);
            // Because && binds tighter than ||, this rejects a missing connection, an invalid
            // database, or a call where axes and storeys are both null.
            if (tModel == null || !StruXmlDb.IsValid || axes == null && storeys == null)
            {
                progr.Evn(cannotExecuteFunctionEvent);
                return false;
            }

            // Reached only when at least one of axes or storeys is non-null; a null one counts as
            // empty.
            axes = axes ?? Enumerable.Empty<Formats.StruXml.Axis>();
            storeys = storeys ?? Enumerable.Empty<Formats.StruXml.Storey>();
            // Nothing to import is reported but counts as success.
            if (axes.Count() < 1 && storeys.Count() < 1)
            {
                progr.Evn(noValidAxesForImport);
                return true;
            }

            var teklaBaseGrid = MakeTeklaBaseGrid(axes);

            var gridPlanes = ConvertGridPlane(axes);

            string coordZ, labelZ;
            ConvertStoreysData(storeys, out coordZ, out labelZ);
            teklaBaseGrid.CoordinateZ = coordZ;
            teklaBaseGrid.LabelZ = labelZ;
            // Tells CreateGrid whether there are plane axes at all. With storeys only, the grid
            // carries just the Z levels.
            var axesExist = axes.Count() != 0;

            if (teklaBaseGrid != null && gridPlanes != null)
            {
                // A successful grid creation reports the axes as imported and returns true. A
                // failed one returns false without an event.
                if (tModel.CreateGrid(teklaBaseGrid, gridPlanes, axesExist))
                {
                    progr.Evn(axesImported);
                    return true;
                }

                result = false;
            }
            return result;
        }

        /// <summary>
        /// Import StruXML data into Tekla model space
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        private bool ImportItemsInternal(IEnumerable<Tuple<ImportItem, string>> items)
        {
            var tModel = TeklaConnection.Connect(TeklaVersion, TeklaModelPath);
            // Needs a Tekla connection, a valid loaded database and a non-null item sequence.
            if (tModel == null || !StruXmlDb.IsValid || items == null)
            {
                progr.Evn(cannotExecuteFunctionEvent);
                return false;
            }

            // Validate items length
            if (items.Count() < 1)
            {
                // An empty selection is reported but counts as success.
                progr.Evn(noValidItemsSelected);
                return true;
            }

            progr.Ratio = 0;
            // Progress is set before each item: with 4 items the ratios are 0, 0.25, 0.5 and 0.75.
            var total = (double)items.Count();
            var current = 0;

            var result = true;
            var postImportActionList = new List<Action>();

            foreach (var tuple in items)
            {
                progr.Ratio = current++ / total;

                progr.Evn(importingItem, tuple.Item2);

                var item = tuple.Item1;

                // Items not marked Deleted on the StruXML side are converted and created or
                // modified in Tekla. Deleted items remove their Tekla object.
                var cMark = item.StruXmlChanges.Result;
                var pMark = item.TeklaChanges.Result;

                if (cMark != DChangeValue.Deleted)
                {
                    var entity = item.ActualStruXmlEntity;

                    if (Bar.IsIt(entity))
                    {
                        var bar = new Bar(entity);

                        // A null conversion leaves the result unchanged. The converter has already
                        // reported its own event.
                        var teklaBeam = ConvertBeam(bar);

                        if (teklaBeam != null)
                        {
                            teklaBeam.putUserDefInpParam = PutUserDefInpParam.Value;
                            // The identifier of the Tekla object stored for this item is copied
                            // over, so CreateOrModifyParts can modify that object.
                            teklaBeam.Identifier = item.Data.TeklaObject.Identifier;

                            if (tModel.CreateOrModifyParts(new[] { teklaBeam }))
                            {
                                #region Post import function

                                // The import record is updated only inside this deferred action,
                                // which runs after CommitModelChanges succeeds. The record
                                // therefore never points to changes that were not committed.
                                Action postImportAction = () =>
                                {
                                    // Determine sections corresponding to bar
                                    var tSection = StruXmlDb.GetEffectiveSection(bar.BarPart.ComplexSection);
                                    var tMaterial = StruXmlDb.GetEffectiveMaterial(bar.BarPart.ComplexMaterial);


                                    this.ImportData.SetItemData(item, entity, teklaBeam, tSection, tMaterial);
                                };

                                postImportActionList.Add(postImportAction);

                                #endregion
                            }
                            else
                            {
                                result = false;
                            }
                        }
                    }
                    else if (Slab.IsIt(entity))
                    {
                        var slab = new Slab(entity);
                       
                        // Only plate and wall slabs are imported. Other slab types are passed over
                        // without an event.
                        if (slab.Type == Slab.SlabTypes.Plate)
                        {
                            // Import slabby ones
                            var teklaSlab = ConvertSlabToSlabOnly(slab);
                            if (teklaSlab != null)
                            {
                                teklaSlab.Identifier = item.Data.TeklaObject.Identifier;

                                if (tModel.CreateOrModifyParts(new[] { teklaSlab }))
                                {
                                    #region Post import function

                                    Action postImportAction = () =>
                                    {
                                        // Determine material corresponding to slab
                                        var tMaterial = StruXmlDb.GetEffectiveMaterial(slab.SlabPart.ComplexMaterial);


                                        this.ImportData.SetItemData(item, entity, teklaSlab, null, tMaterial);
                                    };

                                    postImportActionList.Add(postImportAction);

                                    #endregion
                                }
                                else
                                {
                                    result = false;
                                }
                            }
                        }
                        else if (slab.Type == Slab.SlabTypes.Wall)
                        {
                            // Import panel
                            var teklaBeam = ConvertSlabToPanel(slab);
                            if (teklaBeam != null)
                            {
                                teklaBeam.Identifier = item.Data.TeklaObject.Identifier;

                                if (tModel.CreateOrModifyParts(new[] { teklaBeam }))
                                {
                                    #region Post import function

                                    Action postImportAction = () =>
                                    {

                                        // Determine material corresponding to panel
                                        var tMaterial = StruXmlDb.GetEffectiveMaterial(slab.SlabPart.ComplexMaterial);


                                        this.ImportData.SetItemData(item, entity, teklaBeam, null, tMaterial);
                                    };

                                    postImportActionList.Add(postImportAction);

                                    #endregion
                                }
                                else
                                {
                                    result = false;
                                }
                            }
                        }
                    }
                }
                else if (item.ActualTeklaObject.IsValid)
                {
                    // delete not imported anymore objects
                    if (tModel.DeleteModelObjects(new[] { item.ActualTeklaObject.Identifier }))
                    {
                        #region Post import function

                        Action postImportAction = () =>
                        {
                            item.ActualTeklaObject = null;
                            item.ActualStruXmlMaterial = null;
                            item.ActualStruXmlSection = null;
                        };

                        postImportActionList.Add(postImportAction);

                        #endregion
                    }
                    else
                    {
                        result = false;
                        // A failed delete stops the loop, so later items are not processed. A
                        // failed create or modify only marks the result false and continues.
                        break;
                    }
                }
            }

            // When no Tekla change succeeded, nothing is committed and the import record is not
            // saved.
            if (postImportActionList.Count > 0)
            {
                // The deferred actions and the save run only after a successful commit. A failed
                // commit leaves the import record as it was.
                if (tModel.CommitModelChanges())
                {
                    // Commit local changes if Tekla model changes were done successfully.
                    foreach (Action action in postImportActionList)
                    {
                        action.Invoke();
                    }

                    // Save Import-file
                    SaveImportData();
                }
                else
                {
                    progr.Evn(cannotStoreChangesToTekla);
                    result = false;
                }
            }

            if (result)
            {
                progr.Evn(importingObjectsCompleted);
            }
            else
            {
                progr.Evn(importingObjectsCompletedWithError);
            }

            return result;
        }

        /// <summary>
        /// Save Import to file
        /// </summary>
        public void SaveImportData()
        {
            // When the model folder can't be found or created, ValidatedDataFolder gives an empty
            // string, and that is what Save receives.
            this.ImportData.Save(this.ValidatedDataFolder());
        }

        #endregion

        #region Options management

        private string DefaultOptionsFolder()
        {
            // The defaults are stored in a fixed folder under the user's application data
            // directory, shared by all models.
            var path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            return $"{path}\\{defaultOptionsFolder}";
        }
        /// <summary>
        /// Load default options file
        /// </summary>
        public void LoadDefaultOptions()
        {
            // Reads the defaults from the shared folder. When none are valid, an error box is
            // shown and the current options stay in place.
            var loadedOptions = Options.ReadXml(DefaultOptionsFolder());
            if (loadedOptions == null || !loadedOptions.IsValid)
            {
                loadedOptions = Options.Init();
                System.Windows.MessageBox.Show("There is no saved default options!", "Load default options",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                NotifyPropertyChanged("OptionsValid");
                loadedOptions.PropertyChanged += OptionsPropertyChanged;
                // Valid defaults are written into the current model's import folder before they
                // become the active options.
                loadedOptions.WriteXml(ValidatedDataFolder());
                Options = loadedOptions;
                System.Windows.MessageBox.Show("Loaded", "Load default options",
                    MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        public void SaveDefaultOptions()
        {
            NotifyPropertyChanged("OptionsValid");

            // The options saved in the model's folder, not the in-memory object, are written as
            // the defaults. They then replace the active options, after a subscription to their
            // changes.
            var loadedOptions = Options.ReadXml(ValidatedDataFolder());
            if (loadedOptions == null || !loadedOptions.IsValid)
            {
                loadedOptions = Options.Init();
            }

            loadedOptions.PropertyChanged += OptionsPropertyChanged;
            loadedOptions.WriteXml(DefaultOptionsFolder());
            Options = loadedOptions;
            System.Windows.MessageBox.Show("Saved", "Save as default options",
                MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public void SetUpOptions()
        {
            // Reads the options stored with the current model, falling back to Options.Init when
            // they are missing or invalid. The handler is attached so each later change is written
            // back.
            var loadedOptions = Options.ReadXml(ValidatedDataFolder());
            if (loadedOptions == null || !loadedOptions.IsValid)
            {
                // go for deactivated defaults
                loadedOptions = Options.Init();
            }

            loadedOptions.PropertyChanged += OptionsPropertyChanged;
            Options = loadedOptions;
        }

        /// <summary>
        /// Store changed options and forward the change to the matching manager property.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OptionsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every change writes the whole current options object to the model's folder,
            // whichever property changed.
            this.Options.WriteXml(ValidatedDataFolder());

            switch (e.PropertyName)
            {
                // The option's UseStruXmlEntityId name is forwarded as the manager's UseStruXmlId
                // property.
                case "UseStruXmlEntityId":
                    NotifyPropertyChanged("UseStruXmlId");
                    break;
                case "ImportAxes":
                case "PutUserDefInpParam":
                case "ConcreteBeamName":
                case "ConcreteBeamClass":
                case "ConcreteBeamPrefix":
                case "ConcreteColumnName":
                case "ConcreteColumnClass":
                case "ConcreteColumnPrefix":
                case "ConcretePlateName":
                case "ConcretePlateClass":
                case "ConcretePlatePrefix":
                case "ConcreteWallName":
                case "ConcreteWallClass":
                case "ConcreteWallPrefix":
                case "SteelBeamName":
                case "SteelBeamClass":
                case "SteelBeamPrefix":
                case "SteelBeamPrefixAss":
                case "SteelColumnName":
                case "SteelColumnClass":
                case "SteelColumnPrefix":
                case "SteelColumnPrefixAss":
                case "SteelPlateName":
                case "SteelPlateClass":
                case "SteelPlatePrefix":
                case "SteelPlatePrefixAss":
                    NotifyPropertyChanged(e.PropertyName);
                    break;
            }
        }

        #endregion Options management

        #region Misc private methods

        /// <summary>
        /// Extract all materials and sections along Bar/Slab entities from the StruXml Database
        /// </summary>
        private void ProcessStruXmlEntities()
        {
            // With no file loaded, both lists stay null, so the lazy getters will scan again on
            // the next read.
            if (StruXmlDb == null)
            {
                return;
            }

            var tMaterials = new HashSet<Guid>();
            var tSections = new HashSet<Guid>();

            // For bars, a material or section is recorded only when exactly one forming Guid
            // exists. The HashSet keeps each Guid once.
            foreach (var bar in StruXmlDb.Bars)
            {
                var mGuids = StruXmlDb.GetFormingMaterials(bar.BarPart.ComplexMaterial);
                if (mGuids.Count() == 1)
                {
                    tMaterials.Add(mGuids.First());
                }

                var sGuids = StruXmlDb.GetFormingSections(bar.BarPart.ComplexSection);
                if (sGuids.Count() == 1)
                {
                    tSections.Add(sGuids.First());
                }
            }

            foreach (var slab in StruXmlDb.Slabs)
            {
                var mGuids = StruXmlDb.GetFormingMaterials(slab.SlabPart.ComplexMaterial);

                // Add both available material guid
                if (mGuids.Count() == 1)
                {
                    tMaterials.Add(mGuids.First());
                }

                // For slabs, the complex material Guid itself is always recorded, in addition to a
                // single forming material.
                tMaterials.Add(slab.SlabPart.ComplexMaterial);
            }

            this.struXmlEntityMaterials = tMaterials;
            this.struXmlEntitySections = tSections;
        }

        /// <summary>
        /// Try to create a valid data folder and return its value.
        /// </summary>
        /// <returns></returns>
        public string ValidatedDataFolder()
        {
            try
            {
                // The import folder is created under an existing model path. A missing path, or
                // any exception while checking or creating it, gives string.Empty.
                if (Directory.Exists(teklaInfo.ModelPath))
                {
                    var tPath = $"{teklaInfo.ModelPath}\\{struXmlImportFolder}";

                    if (!Directory.Exists(tPath))
                    {
                        Directory.CreateDirectory(tPath);
                    }

                    return tPath;
                }
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Generate data file path from filename
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string DataFilePath(string fileName)
        {
            // With an empty data folder the result is a backslash followed by the name, for
            // example "\MaterialMap".
            return $"{ValidatedDataFolder()}\\{fileName}";
        }

        /// <summary>
        /// Handle changes in the section maps.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SectionMapPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Marks the maps as changed on any property change of the section map.
            this.IsMapChanged = true;
        }

        /// <summary>
        /// Handle changes in the material maps.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MaterialMapPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.IsMapChanged = true;
        }

        /// <summary>
        /// Set by both map change handlers.
        /// </summary>
        public bool IsMapChanged { get; set; }

        /// <summary>
        /// XML-file folder name
        /// </summary>
        private const string materialDataSubfolder = @"\PribeDex\TeklaStruXML\Import\MaterialMap\";
        /// <summary>
        /// Like the material subfolder, this starts and ends with a backslash so it can be appended
        /// directly to the application data path.
        /// </summary>
        private const string sectionDataSubfolder = @"\PribeDex\TeklaStruXML\Import\SectionMap\";
        /// <summary>
        /// Name of the folder created under the Tekla model path. It holds the per-model maps,
        /// options and import record.
        /// </summary>
        private const string struXmlImportFolder = "StruXmlImport";

        #endregion
    }
}
