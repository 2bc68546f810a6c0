/*
 * Exercises the model link layer: connecting to the open model, writing parts and grids, reading
 * them back by guid, and comparing wrapped model objects. The wrapped objects are built on a
 * per-test memory repository through small helpers for points and chamfered contour plates. Tests
 * that touch the model open a temporary model folder first, because a connection made without one
 * returns null. The comparison tests need no model at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PribeDex;
using PribeDex.Tekla;
using PribeDex.Tekla.Model;
using Xunit;
using TS = Tekla.Structures.Model;

namespace StruXmlImport.Tests
{
    public class TeklaLinkTests
    {
        /// <summary>
        /// Every wrapped object of one test lives in this repository, so reads by guid are built
        /// into it as well.
        /// </summary>
        private readonly MemoryRepository repository = new MemoryRepository();

        private Point NewPoint(double x, double y, double z)
        {
            return new Point(repository) { X = x, Y = y, Z = z };
        }

        private ContourPlate NewPlate(string material, params Point[] corners)
        {
            var plate = new ContourPlate(repository) { Type = ContourPlate.TypeEnum.PLATE, Name = "PLATE" };
            plate.Material.MaterialString = material;
            plate.Profile.ProfileString = "200";
            plate.Contour = new Contour(repository)
            {
                Points = corners.Select(c => new ContourPoint(c) { Chamfer = new Chamfer(repository) { Type = Chamfer.TypeEnum.CHAMFER_ROUNDING } }).ToList()
            };
            return plate;
        }

        [Fact]
        public void ConnectFollowsTheOpenModel()
        {
            // No model folder is open yet, so there is nothing to connect to.
            Assert.Null(TeklaConnection.Connect(TeklaStructuresVersions.Unknown, null));

            using (var model = new TeklaModelFolder())
            {
                var info = TeklaConnection.Connect(TeklaStructuresVersions.Unknown, null).GetInfo();
                Assert.Equal(model.Path, info.ModelPath);
                Assert.Equal(System.IO.Path.GetFileName(model.Path), info.ModelName);
                // The connection is refused when the path differs or the version does not match
                // the running one.
                Assert.NotNull(TeklaConnection.Connect(info.MainVersion, info.ModelPath));
                Assert.Null(TeklaConnection.Connect(info.MainVersion, info.ModelPath + "-other"));
                Assert.Null(TeklaConnection.Connect(TeklaStructuresVersions.TS2022, info.ModelPath));

                global::Tekla.Structures.Catalogs.CatalogHandler.Profiles.Add(new global::Tekla.Structures.Catalogs.LibraryProfileItem { ProfileName = "HEA200", ProfileItemType = "I" });
                var profile = TeklaConnection.Connect(TeklaStructuresVersions.Unknown, null).GetLibraryProfileItems(repository).Single();
                // The catalog is shared by all tests, so the added profile is removed again before
                // the assertions run.
                global::Tekla.Structures.Catalogs.CatalogHandler.Profiles.Clear();
                Assert.Equal("HEA200", profile.ProfileName);
                Assert.Equal("I", profile.ProfileItemType);
            }
        }

        [Fact]
        public void PartsAreInsertedReadBackModifiedAndDeleted()
        {
            using (new TeklaModelFolder())
            {
                var link = TeklaConnection.Connect(TeklaStructuresVersions.Unknown, null);
                var beam = new Beam(repository) { Type = Beam.TypeEnum.PANEL, Name = "WALL", StartPoint = NewPoint(0, 0, 0), EndPoint = NewPoint(6000, 0, 0) };
                beam.Material.MaterialString = "C25/30";
                beam.Profile.ProfileString = "3000*200";
                beam.StringProperties[StringProperties.UserField4] = "W.1.1";
                var plate = NewPlate("S235JR", NewPoint(0, 0, 0), NewPoint(1000, 0, 0), NewPoint(1000, 1000, 0));
                plate.Type = ContourPlate.TypeEnum.SLAB;
                // The cut is a plate with the ANTIMATERIAL material, attached as a boolean part of
                // the slab.
                plate.BooleanParts = new List<Part> { NewPlate("ANTIMATERIAL", NewPoint(100, 100, 0), NewPoint(200, 100, 0), NewPoint(200, 200, 0)) };

                Assert.True(link.CreateOrModifyParts(beam, plate));
                // Parts are written by CreateOrModifyParts and then committed before they are read
                // back.
                Assert.True(link.CommitModelChanges());

                // The parts come back in the order of the guids given, and the test relies on that
                // when it reads read[0] and read[1].
                var read = link.GetPartsByGuid(repository, new[] { beam.Identifier.Guid, plate.Identifier.Guid }, new[] { "USER_FIELD_4" }, new NullProgress()).ToList();
                var readBeam = new Beam(read[0]);
                Assert.Equal(Beam.TypeEnum.PANEL, readBeam.Type);
                Assert.Equal(6000, readBeam.EndPoint.X);
                Assert.Equal("3000*200", readBeam.Profile.ProfileString);
                Assert.Equal("W.1.1", readBeam.StringProperties[StringProperties.UserField4]);
                var readPlate = new ContourPlate(read[1]);
                Assert.Equal(ContourPlate.TypeEnum.SLAB, readPlate.Type);
                Assert.Equal(new[] { 0.0, 1000, 1000 }, readPlate.Contour.Points.Select(p => p.X).ToArray());
                Assert.Equal(Chamfer.TypeEnum.CHAMFER_ROUNDING, readPlate.Contour.Points[0].Chamfer.Type);
                Assert.Equal("ANTIMATERIAL", readPlate.BooleanParts.Single().Material.MaterialString);

                beam.Profile.ProfileString = "3000*250";
                // The beam already has an identifier, so this call modifies the existing part, and
                // the id stays the same.
                Assert.True(link.CreateOrModifyParts(beam));
                readBeam = new Beam(link.GetPartsByGuid(repository, new[] { beam.Identifier.Guid }, null, new NullProgress()).Single());
                Assert.Equal("3000*250", readBeam.Profile.ProfileString);
                Assert.Equal(readBeam.Identifier.Id, beam.Identifier.Id);

                Assert.True(link.DeleteModelObjects(beam.Identifier, plate.Identifier));
                // Deleting the two parts leaves the model empty, so the boolean cut is gone as
                // well.
                Assert.Empty(new TS.Model().GetObjects());
            }
        }

        [Fact]
        public void PlatesCompareTheirContoursPointByPoint()
        {
            var plate = NewPlate("S235JR", NewPoint(0, 0, 0), NewPoint(1000, 0, 0), NewPoint(1000, 1000, 0));
            // The same corners starting from a different point count as unchanged, because the
            // comparison matches the contour point by point.
            var turned = NewPlate("S235JR", NewPoint(1000, 0, 0), NewPoint(1000, 1000, 0), NewPoint(0, 0, 0));

            var comparison = plate.Compare(turned);
            Assert.False(comparison.Result.IsChanged);
            // All three contour points take part in the comparison.
            Assert.Equal(3, comparison[ContourPlate.contour][Contour.point].Properties.Count());
            // An empty plate compared with a full one reports a change.
            Assert.True(new ContourPlate(repository).Compare(plate).Result.IsChanged);
        }

        [Fact]
        public void GridsKeepTheirTypeAndCompareTheirCoordinates()
        {
            var grid = new Grid(repository) { CoordinateZ = "0 3000 " };

            Assert.Equal(ModelObject.ModelObjectEnum.GRID, grid.ModelObjectType);
            Assert.False(grid.Compare(new Grid(repository) { CoordinateZ = "0 3000 " }).Result.IsChanged);
            // Grids compare their coordinate strings; changing 3000 to 3500 counts as a change.
            Assert.True(grid.Compare(new Grid(repository) { CoordinateZ = "0 3500 " }).Result.IsChanged);
        }

        [Fact]
        public void CreateGridInsertsTheGridAndItsPlanes()
        {
            using (new TeklaModelFolder())
            {
                var link = TeklaConnection.Connect(TeklaStructuresVersions.Unknown, null);
                var grid = new Grid(repository) { CoordinateZ = "0 3000 ", LabelZ = "+0 +3000 " };
                var plane = new GridPlane(repository) { Label = "A", Origin = NewPoint(0, -1000, 0), AxisX = NewPoint(0, 5000, 0) };

                Assert.True(link.CreateGrid(grid, new[] { plane }, true));

                var objects = new TS.Model().GetObjects();
                Assert.Equal("0 3000 ", objects.OfType<TS.Grid>().Single().CoordinateZ);
                var teklaPlane = objects.OfType<TS.GridPlane>().Single();
                Assert.Equal("A", teklaPlane.Label);
                // The AxisX point is taken as an end point: 5000 minus the origin's -1000 gives a
                // vector of 6000 along Y.
                Assert.Equal(6000, teklaPlane.Plane.AxisX.Y);
                Assert.Equal(1, teklaPlane.Plane.AxisY.Z);

                Assert.True(link.CreateGrid(grid, new[] { plane }, false));
                // A second call, with false, still leaves a single grid plane in the model.
                Assert.Single(new TS.Model().GetObjects().OfType<TS.GridPlane>());
            }
        }
    }
}
