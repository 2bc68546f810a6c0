/*
 * Drives the import manager end to end against a fresh model folder. Each test loads a StruXML
 * file, either the stock test model or a copy edited through LINQ to XML, sets material and
 * section maps, imports items and reads the resulting model objects back. A static recording
 * progress collects the event ids the manager reports, so tests can check that problems such as an
 * unmapped material were reported. Dispose clears the configuration variable, and the model
 * folder's Dispose clears its own variable and deletes the folder, which removes any saved maps
 * and edited files with it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using PribeDex;
using PribeDex.Formats.StruXml;
using PribeDex.Interop;
using PribeDex.Tekla.StruXmlImport;
using PribeDex.Tekla.StruXmlImport.UI;
using Xunit;
using TS = Tekla.Structures.Model;

namespace StruXmlImport.Tests
{
    /// <summary>
    /// The jobs of the window, run through the one ImportManager it creates, on a new model.
    /// </summary>
    public class ImportManagerTests : IDisposable
    {
        /// <summary>
        /// Keeps only the id of each reported event so tests can check for it with Contains; the
        /// parameters are dropped.
        /// </summary>
        class RecordingProgress : Progress
        {
            public readonly List<Guid> Events = new List<Guid>();

            public override void Evn(Guid id, params object[] prm)
            {
                lock (Events)
                    Events.Add(id);
            }
        }

        static readonly Guid unableDeterminingTeklaMaterial = new Guid("{BEF014CE-D421-4F62-B024-4746265CF1D3}");
        static readonly Guid invalidSectionDefinition = new Guid("{CCF0F253-5123-4E44-AED4-833FBC0C522C}");
        static readonly Guid unsupportedBarGeometry = new Guid("{61A79461-9776-4BF5-8500-C40AFAE6A2BC}");
        static readonly Guid struXmlFileLoadFailed = new Guid("{303549C7-D4AE-4F70-85F1-8F46CE6BDD37}");
        /// <summary>
        /// Static, so all tests share one list; the constructor clears it so events from an earlier
        /// test cannot satisfy a later assertion.
        /// </summary>
        static readonly RecordingProgress progress = new RecordingProgress();
        readonly ImportManager manager = ImportManager.Create(progress);
        readonly TeklaModelFolder model = new TeklaModelFolder();

        public ImportManagerTests()
        {
            // The shared maps live in the application data folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(model.Path, "AppData"));
            // Clearing here covers the events from the earlier tests that share this static list.
            progress.Events.Clear();
            // Connecting comes after the model folder field has opened a model; TeklaLinkTests
            // shows that a connection without an open model returns null.
            manager.ConnectTekla();
        }

        public void Dispose()
        {
            // Resetting the variable keeps a later test from reading maps out of this test's
            // deleted folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            model.Dispose();
        }

        private static List<TS.ModelObject> ModelObjects()
        {
            // Reads every object of the model that is currently open, so the assertions see what
            // the import actually wrote.
            return new TS.Model().GetObjects().ToList();
        }

        private bool ImportParts()
        {
            var items = manager.ImportData.Items.Where(i => !Axis.IsIt(i.ActualStruXmlEntity) && !Storey.IsIt(i.ActualStruXmlEntity));
            // ImportItems takes each item wrapped in a tuple, so every selected item is paired
            // with a string as the second element.
            return manager.ImportItems(items.Select(i => Tuple.Create(i, "")).ToList());
        }

        /// <summary>
        /// Saves the test model, changed by the action, in the model folder and loads it.
        /// </summary>
        private bool LoadChangedModel(Action<XDocument> change)
        {
            var changed = XDocument.Load(TestFiles.Model);
            change(changed);
            // Writing into the model folder means the folder's Dispose deletes the edited file
            // along with the model.
            var file = Path.Combine(model.Path, "changed.struxml");
            changed.Save(file);
            return manager.LoadStruXmlFile(file, CancellationToken.None);
        }

        private void MapAll()
        {
            manager.SetMaterialMap("Steel, S 235", "S235JR");
            manager.SetMaterialMap("Concrete, C25/30", "C25/30");
            manager.SetSectionMap("Steel sections, HEA, 200", "HEA200");
        }

        [Fact]
        public void LoadingAFileListsItsItemsMaterialsAndSections()
        {
            var materials = new MaterialMapView(manager);
            var sections = new SectionMapView(manager);

            // The model name is the last segment of the temporary folder path.
            Assert.Equal(Path.GetFileName(model.Path), manager.TeklaModelName);
            Assert.True(manager.LoadStruXmlFile(TestFiles.Model, CancellationToken.None));

            // Six items: two bars, two slabs, one axis and one storey, the counts StruXmlLoadTests
            // reads from the same file.
            Assert.Equal(6, manager.ImportData.Items.Count());
            // The view puts concrete first, although the database lists steel first. The cast lets
            // LINQ run over Maps.
            Assert.Equal(new[] { "Concrete, C25/30", "Steel, S 235" }, ((IEnumerable<MappingView.Pair>)materials.Maps).Select(p => p.StruXmlName).ToArray());
            Assert.Equal("Steel sections, HEA, 200", ((IEnumerable<MappingView.Pair>)sections.Maps).Single().StruXmlName);
        }

        [Fact]
        public void ACancelledLoadKeepsNoData()
        {
            manager.LoadStruXmlFile(TestFiles.Model, CancellationToken.None);

            // The first load succeeded, so this shows that a cancelled load drops the earlier data
            // instead of keeping it.
            Assert.False(manager.LoadStruXmlFile(TestFiles.Model, new CancellationToken(true)));

            Assert.Null(manager.StruXmlDb);
            Assert.Empty(manager.ImportData.Items);
        }

        [Fact]
        public void ImportCreatesTheMappedPartsOnly()
        {
            manager.LoadStruXmlFile(TestFiles.Model, CancellationToken.None);
            manager.SetMaterialMap("Steel, S 235", "S235JR");
            manager.SetSectionMap("Steel sections, HEA, 200", "HEA200");

            // Concrete is still unmapped, so the slabs are skipped and reported, and only the two
            // bars become beams; the return value is not checked here.
            ImportParts();
            Assert.Contains(unableDeterminingTeklaMaterial, progress.Events);
            var beams = ModelObjects().OfType<TS.Beam>().ToList();
            // The bar order of the file, beam then column, is kept as beam types.
            Assert.Equal(new[] { TS.Beam.BeamTypeEnum.BEAM, TS.Beam.BeamTypeEnum.COLUMN }, beams.Select(b => b.Type).ToArray());
            Assert.All(beams, b => Assert.Equal("S235JR", b.Material.MaterialString));
            Assert.All(beams, b => Assert.Equal("HEA200", b.Profile.ProfileString));
            // The file's bar runs 6 m along X, from x 0 to 6. Here the start lies 6000 model units
            // beyond the end, so the X order is reversed.
            Assert.Equal(6000, beams[0].StartPoint.X - beams[0].EndPoint.X, 3);
            // The column's start point lies above its end point.
            Assert.True(beams[1].StartPoint.Z > beams[1].EndPoint.Z);

            manager.SetMaterialMap("Concrete, C25/30", "C25/30");
            // Once concrete is mapped, importing the same items again succeeds, and the slabs are
            // created as well.
            Assert.True(ImportParts());
            var objects = ModelObjects();
            var plate = objects.OfType<TS.ContourPlate>().Single();
            Assert.Equal("C25/30", plate.Material.MaterialString);
            // The plate's two contours in the file come out as a four-point outline and a single
            // boolean cut.
            Assert.Equal(4, plate.Contour.ContourPoints.Count);
            Assert.Single(plate.GetBooleans());
            var wall = objects.OfType<TS.Beam>().Single(b => b.Type == TS.Beam.BeamTypeEnum.PANEL);
            Assert.Equal("C25/30", wall.Material.MaterialString);
            Assert.Equal("3000*200", wall.Profile.ProfileString);
        }

        [Fact]
        public void ImportingAChangedFileModifiesAndDeletesParts()
        {
            manager.LoadStruXmlFile(TestFiles.Model, CancellationToken.None);
            MapAll();
            Assert.True(ImportParts());
            // The ids are kept so the later assertions can show that the re-import modified these
            // parts instead of recreating them.
            var beamId = ModelObjects().OfType<TS.Beam>().First().Identifier.ID;
            var plate = ModelObjects().OfType<TS.ContourPlate>().Single();
            var plateId = plate.Identifier.ID;
            // The plate's first corner is moved in the model, away from every corner of the file.
            ((TS.ContourPoint)plate.Contour.ContourPoints[0]).X = -500;
            plate.Modify();

            Assert.True(LoadChangedModel(file =>
            {
                // Removing the last slab removes the wall, the second slab, so its panel beam must
                // be deleted from the model.
                file.Descendants("slab").Last().Remove();
                file.Descendants("curve").First().Elements("point").Last().SetAttributeValue("x", "7");
                file.Descendants("slab_part").First().SetAttributeValue("alignment", "top");
            }));
            // Runs the import as a task and waits at most 10 seconds, so a hang fails the test
            // instead of stalling the run.
            var import = Task.Run(() => ImportParts());
            Assert.True(import.Wait(10000) && import.Result);

            var objects = ModelObjects();
            Assert.DoesNotContain(objects.OfType<TS.Beam>(), b => b.Type == TS.Beam.BeamTypeEnum.PANEL);
            var beam = objects.OfType<TS.Beam>().First();
            Assert.Equal(beamId, beam.Identifier.ID);
            Assert.Equal(7000, beam.StartPoint.X - beam.EndPoint.X, 3);
            plate = objects.OfType<TS.ContourPlate>().Single();
            Assert.Equal(plateId, plate.Identifier.ID);
            Assert.Equal(TS.Position.DepthEnum.BEHIND, plate.Position.Depth);
            // The corner moved to -500 in the model is back at the file's x 0, so the re-import
            // overwrites edits made in the model.
            Assert.Equal(0, ((TS.ContourPoint)plate.Contour.ContourPoints[0]).X, 3);
        }

        [Fact]
        public void BarsWithAnInvalidSectionOrCurveAreReportedAndNotCreated()
        {
            Assert.True(LoadChangedModel(file =>
            {
                // Removing one section from the complex section makes that definition invalid, and
                // the arc curve is a geometry the import does not support.
                file.Descendants("complex_section").Single().Elements("section").Last().Remove();
                file.Descendants("curve").Last().SetAttributeValue("type", "arc");
            }));
            MapAll();

            ImportParts();

            Assert.Contains(invalidSectionDefinition, progress.Events);
            Assert.Contains(unsupportedBarGeometry, progress.Events);
            // Neither bar becomes a beam. Only the panel beam of the wall may remain.
            Assert.DoesNotContain(ModelObjects().OfType<TS.Beam>(), b => b.Type != TS.Beam.BeamTypeEnum.PANEL);
        }

        [Fact]
        public void AFailedLoadClearsTheLoadedData()
        {
            manager.LoadStruXmlFile(TestFiles.Model, CancellationToken.None);
            var changes = new List<string>();
            // Subscribing after the first load means that only the failed load's notifications are
            // recorded.
            manager.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

            // The path is inside the model folder but no file was written there, so loading fails.
            Assert.False(manager.LoadStruXmlFile(Path.Combine(model.Path, "missing.struxml"), CancellationToken.None));

            Assert.Contains(struXmlFileLoadFailed, progress.Events);
            Assert.Null(manager.StruXmlDb);
            Assert.Empty(manager.ImportData.Items);
            Assert.Contains("ImportData", changes);
        }

        [Fact]
        public void AxesAndStoreysMakeTheGrid()
        {
            manager.LoadStruXmlFile(TestFiles.Model, CancellationToken.None);

            // Axes and storeys go straight from the loaded database to the overload that builds
            // the grid.
            Assert.True(manager.ImportItems(manager.StruXmlDb.Axes, manager.StruXmlDb.Storeys));

            var objects = ModelObjects();
            // The storey at Z 3 metres gives the coordinate string "3000 " with a trailing space,
            // the same format the grids in TeklaLinkTests use.
            Assert.Equal("3000 ", objects.OfType<TS.Grid>().Single().CoordinateZ);
            // The grid plane takes its label from the axis id "1".
            Assert.Equal("1", objects.OfType<TS.GridPlane>().Single().Label);
        }

        [Fact]
        public void ImportingItemsWithTheImportAxesOptionAlsoMakesTheGrid()
        {
            manager.LoadStruXmlFile(TestFiles.Model, CancellationToken.None);
            // With this option set, ImportParts creates the grid too, even though it filters out
            // the axis and storey items.
            manager.ImportAxes = true;

            ImportParts();

            Assert.Equal("3000 ", ModelObjects().OfType<TS.Grid>().Single().CoordinateZ);
        }

        [Fact]
        public void AutomaticMappingUsesTheSharedMaps()
        {
            var materials = new MaterialMap();
            materials.Pairs.Add(new MaterialMap.Pair(new MaterialMap.Material("S235JR", ""), new MaterialMap.Material("Steel, S 235", "")));
            var sections = new SectionMap();
            sections.Pairs.Add(new SectionMap.Pair(new SectionMap.Section("HEA200", ""), new SectionMap.Section("Steel sections, HEA, 200", "")));
            manager.LoadStruXmlFile(TestFiles.Model, CancellationToken.None);
            // The map folders lie under the configuration variable that the constructor points
            // into the model folder, so they start out missing and must be created.
            Directory.CreateDirectory(ImportManager.MaterialMapDirPath());
            Directory.CreateDirectory(ImportManager.SectionMapDirPath());
            materials.Save(ImportManager.MaterialMapFilePath());
            sections.Save(ImportManager.SectionMapFilePath());

            // These loads read the shared files saved just above.
            Assert.True(manager.LoadAllMappedMaterial());
            Assert.True(manager.LoadAllMappedSection());
            manager.AutoMaterialMap = true;
            manager.AutoSectionMap = true;
            ImportParts();

            Assert.All(ModelObjects().OfType<TS.Beam>(), b => Assert.Equal("S235JR", b.Material.MaterialString));
            // Only the two steel bars are created because the shared maps hold no concrete pair.
            Assert.Equal(2, ModelObjects().OfType<TS.Beam>().Count());

            // A pair set while automatic mapping is on leaves the project's own map file as it was.
            manager.AutoMaterialMap = false;
            manager.SetMaterialMap("Concrete, C25/30", "C25/30");
            manager.AutoMaterialMap = true;
            manager.SetMaterialMap("Steel, S 235", "S355JR");
            manager.AutoMaterialMap = false;
            // Reloading the file reads the project's map back: the concrete pair set while
            // automatic mapping was off comes back, and Map returns null for the steel name.
            manager.LoadStruXmlFile(TestFiles.Model, CancellationToken.None);
            Assert.Equal("C25/30", manager.MaterialMap.Map("Concrete, C25/30"));
            Assert.Null(manager.MaterialMap.Map("Steel, S 235"));
        }
    }
}
