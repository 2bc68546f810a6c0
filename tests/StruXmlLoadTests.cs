/*
 * Loads StruXML through the generic repository and checks the typed database built from it. The
 * Load helper reads the XML into a memory repository, takes its single top-level database object
 * and hands it to Database.ProcessLoadedDatabase, the same two-step path the import uses. One test
 * walks every entity kind of the model file, including the lookups that resolve complex sections
 * and complex materials. The others cover CDATA text and nested progress ranges.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using PribeDex;
using PribeDex.Formats.StruXml;
using Xunit;

namespace StruXmlImport.Tests
{
    public class StruXmlLoadTests
    {
        /// <summary>
        /// Loads the file as StruXmlData does: the XML into a repository, then the database.
        /// </summary>
        private static Database Load(string file)
        {
            var repository = new MemoryRepository();
            Assert.True(repository.LoadXmlFile(file, new NullProgress()));
            var databases = repository.GetProperties(Guid.Empty, (DStringProp)"database").ToList();
            // The file must hold exactly one database element, otherwise indexing the first one
            // would hide a problem.
            Assert.Single(databases);
            return Database.ProcessLoadedDatabase(new DObject(databases[0], repository), new NullProgress());
        }

        [Fact]
        public void LoadsEveryKindOfEntityWithItsValues()
        {
            var db = Load(TestFiles.Model);

            Assert.Equal(new Guid("11111111-0000-0000-0000-000000000001"), db.Guid);
            Assert.Equal("01.00.000", db.StruXmlVersion);

            var bars = db.Bars;
            Assert.Equal(new[] { Bar.BeamTypes.Beam, Bar.BeamTypes.Column }, bars.Select(b => b.Type).ToArray());
            var beam = bars[0].BarPart;
            Assert.Equal("B.1.1", beam.Name);
            Assert.Equal(BarPart.SteelMade.Rolled, beam.Made);
            Assert.Equal(Edge.EdgeType.Line, beam.Curve.Type);
            // Coordinates stay in the file's metres; the import turns this 6 metre span into 6000.
            Assert.Equal(new[] { 0.0, 6.0 }, beam.Curve.Points.Select(p => p.X).ToArray());
            Assert.Equal(1.0, beam.LocalY.Y);
            Assert.IsType<BarPart>(beam.Leaf());

            var slabs = db.Slabs;
            Assert.Equal(new[] { Slab.SlabTypes.Plate, Slab.SlabTypes.Wall }, slabs.Select(s => s.Type).ToArray());
            var plate = slabs[0].SlabPart;
            // The plate has an outer contour and a second contour with four edges, which the
            // import makes into a boolean cut.
            Assert.Equal(2, plate.Contours.Count);
            Assert.Equal(4, plate.Contours[1].Edges.Count);
            Assert.Equal(SlabPart.AlignmentTypes.center, plate.Alignment);
            Assert.Equal(0.2, plate.MaximumDefinedThickness);
            Assert.Equal(2, slabs[1].SlabPart.Thickness.Count);

            var axis = db.Axes.Single();
            Assert.Equal("1", axis.ID);
            Assert.False(axis.IdIsLetter);
            Assert.Equal(5.0, axis.EndPoint.Y);
            Assert.Equal(3.0, db.Storeys.Single().Origo.Z);

            var section = db.Sections.Single();
            Assert.Equal("Steel sections, HEA, 200", section.Name);
            Assert.Equal(Section.Types.I, section.Type);
            double x, y;
            Assert.True(db.NeutralAxisCoordinates(section, out x, out y));
            Assert.Equal(-0.095, y, 10);
            var complexSection = db.ComplexSections.Single();
            Assert.Equal(new[] { 0.0, 1.0 }, complexSection.Sections.Select(s => s.Pos).ToArray());
            // Assert.Same checks the same string instance, so the beam's complex section resolves
            // to the single section in the database.
            Assert.Same(section.Name, db.GetEffectiveSection(beam.ComplexSection).Name);

            Assert.Equal(new[] { "Steel, S 235", "Concrete, C25/30" }, db.Materials.Select(m => m.GetMaterialTypeName()).ToArray());
            var wallMaterial = slabs[1].SlabPart.ComplexMaterial;
            // The wall refers to a complex material, which GetMaterial does not resolve;
            // GetEffectiveMaterial follows it to the concrete.
            Assert.Null(db.GetMaterial(wallMaterial));
            Assert.Equal("C25/30", db.GetEffectiveMaterial(wallMaterial).Name);
        }

        [Fact]
        public void CdataTextIsTheElementsValue()
        {
            var repository = new MemoryRepository();
            // The ampersand inside CDATA needs no escaping, and the element's value is the raw
            // text.
            var xml = Encoding.UTF8.GetBytes("<database><name><![CDATA[A & B]]></name></database>");

            Assert.True(repository.LoadXmlStream(new MemoryStream(xml), new NullProgress()));

            var database = new DObject(repository.GetProperties(Guid.Empty, (DStringProp)"database").Single(), repository);
            Assert.Equal("A & B", (string)database[(DStringProp)"name"]);
        }

        [Fact]
        public void SubProgressFillsItsRangeOfTheParent()
        {
            var parent = new Progress();
            // The inner stage covers 0 to 0.5 of the parent, and the outer stage covers 0.5 to 1.0
            // of that.
            var stage = new SubProgress(new SubProgress(parent, 0.0, 0.5), 0.5, 1.0);

            stage.Ratio += 0.5;

            Assert.Equal(0.5, stage.Ratio);
            // Adding 0.5 to the outer stage puts the inner one at 0.5 + 0.5 * 0.5 = 0.75, and the
            // parent at 0.75 * 0.5 = 0.375.
            Assert.Equal(0.375, parent.Ratio);
        }
    }
}
