/*
 * Checks the material and section map files and the StruXML database loader directly, without a
 * model. One map test shows that a section map written to disk can be read back both as a section
 * map and as a material map with the same pairs. It also shows that saving with no path writes to
 * the file last loaded. Another test shows that a failed load leaves the pairs already in a map as
 * they were. The database test loads material and section libraries from the test data folder.
 */
using System;
using System.IO;
using System.Linq;
using PribeDex.Interop;
using PribeDex.Interop.StruXML.net;
using Xunit;

namespace StruXmlImport.Tests
{
    public class InteropTests
    {
        [Fact]
        public void MapsAreSavedAndLoadedBackInOneFormat()
        {
            // The temporary file is deleted in the finally block, even when an assertion fails.
            var file = Path.GetTempFileName();
            try
            {
                var sectionMap = new SectionMap();
                sectionMap.Pairs.Add(new SectionMap.Pair(new SectionMap.Section("HEA200", ""), new SectionMap.Section("Steel sections, HEA, 200", "55555555")));
                sectionMap.Pairs.Add(new SectionMap.Pair(new SectionMap.Section("500*300", ""), null));
                sectionMap.Save(file);

                var loaded = new SectionMap();
                Assert.True(loaded.Load(file));
                // FindForeign looks pairs up by their foreign name, and the native id survives the
                // round trip.
                Assert.Equal("55555555", loaded.FindForeign("HEA200").Single().Native.Id);

                // The program reads the section map with MaterialMap.
                var materialMap = new MaterialMap();
                Assert.True(materialMap.Load(file));
                Assert.Equal(new[] { "HEA200", "500*300" }, materialMap.Pairs.Select(p => p.Foreign.Name).ToArray());
                Assert.Equal(new[] { "Steel sections, HEA, 200", "" }, materialMap.Pairs.Select(p => p.Native.Name).ToArray());

                materialMap.Pairs.Clear();
                materialMap.Save();
                Assert.True(loaded.Load(file));
                Assert.Empty(loaded.Pairs);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AMissingMapDoesNotLoad()
        {
            var map = new MaterialMap();
            map.Pairs.Add(new MaterialMap.Pair(new MaterialMap.Material("C25/30", "")));

            Assert.False(map.Load(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
            // The failed load leaves the pair added before it in place.
            Assert.Single(map.Pairs);
        }

        [Fact]
        public void LibrariesLoadThroughTheDatabase()
        {
            var materials = database.Load(TestFiles.Data("materials.struxml"), false);
            Assert.Equal(new[] { "C25/30", "S 235" }, materials.materials.material.Select(m => m.name).ToArray());
            // The Item of a material holds a different type for concrete and for steel.
            Assert.IsType<material_typeConcrete>(materials.materials.material[0].Item);
            Assert.IsType<material_typeSteel>(materials.materials.material[1].Item);

            var sections = database.Load(TestFiles.Data("sections.struxml"));
            var section = sections.sections.section.Single();
            Assert.Equal("Steel sections, HEA, 200", section.name);
            Assert.Equal(sectiontype.I, section.type);
            Assert.Equal("HEA", section.fd_name_type);
        }
    }
}
