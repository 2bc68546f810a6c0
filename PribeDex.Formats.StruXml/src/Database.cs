/*
 * Wraps a loaded StruXml database object and exposes its bars, slabs, axes, storeys, sections and
 * materials as typed lists that are rebuilt from the underlying tree on every property read. The
 * lookup methods filter those lists by Guid. The forming and effective helpers take a reference
 * that may name either a plain or a complex material or section and reduce it to its plain
 * entries. ProcessLoadedDatabase runs after loading: it wraps the raw object, tags every entity
 * with its StruXml type and reports progress. Compare checks only existence, guid and version, not
 * the entity lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Formats.StruXml
{
    public class Database : DObject
    {

        /// <summary>
        /// Property keys into the wrapped tree. Bars, slabs, axes and storeys sit under entities,
        /// while sections and materials sit directly under the database root.
        /// </summary>
        private static readonly DStringProp guid = "guid";
        private static readonly DStringProp struXmlVersion = "struxml_version";
        private static readonly DStringProp entities = "entities";

        private static readonly DStringProp sections = "sections";
        private static readonly DStringProp section = "section";
        private static readonly DStringProp complexSection = "complex_section";

        private static readonly DStringProp materials = "materials";
        private static readonly DStringProp material = "material";
        private static readonly DStringProp complexMaterial = "complex_material";

        private static readonly DStringProp bar = "bar";
        private static readonly DStringProp slab = "slab";

        private static readonly DStringProp axes = "axes";
        private static readonly DStringProp axis = "axis";

        private static readonly DStringProp storeys = "storeys";
        private static readonly DStringProp storey = "storey";


        public Guid Guid { get { return (Guid)this[guid]; } }

        public string StruXmlVersion { get { return (string)this[struXmlVersion]; } }

        public DObject Entities { get { return this[entities]; } }

        /// <summary>
        /// A key may hold one child or an array of children, and this getter turns both into a
        /// list. An invalid value gives an empty list, an array gives one Bar per element, and
        /// anything else gives a one-item list. Each read builds new Bar wrappers, so keep the
        /// result if you iterate it more than once.
        /// </summary>
        public IList<Bar> Bars
        {
            get
            {
                DObject b = Entities[bar];
                if (!b.IsValid) return new List<Bar>();
                if (DArray.IsIt(b)) return new DArray(b).AsList.Select(a => new Bar(a)).ToList();
                return new List<Bar> { new Bar(b) };
            }
        }
        public IList<Slab> Slabs
        {
            get
            {
                DObject s = Entities[slab];
                if (!s.IsValid) return new List<Slab>();
                if (DArray.IsIt(s)) return new DArray(s).AsList.Select(a => new Slab(a)).ToList();
                return new List<Slab> { new Slab(s) };
            }
        }

        public IList<Axis> Axes
        {
            get
            {
                // Unlike bars and slabs, axes are nested one level deeper: an axes container holds
                // the axis children. The same one-or-many handling follows.
                DObject ax = Entities[axes][axis];
                if (!ax.IsValid) return new List<Axis>();
                if (DArray.IsIt(ax)) return new DArray(ax).AsList.Select(b => new Axis(b)).ToList();
                return new List<Axis> { new Axis(ax) };
            }
        }
        
        public IList<Storey> Storeys
        {
            get
            {
                // Storeys are nested the same way, with a storeys container holding storey
                // children.
                DObject storeysObj = Entities[storeys][storey];
                if (!storeysObj.IsValid) return new List<Storey>();
                if (DArray.IsIt(storeysObj)) return new DArray(storeysObj).AsList.Select(b => new Storey(b)).ToList();
                return new List<Storey> { new Storey(storeysObj) };
            }
        }

        public IList<ComplexSection> ComplexSections
        {
            get
            {
                // Sections and materials are read from the database root, not from Entities.
                DObject b = this[sections][complexSection];
                if (!b.IsValid) return new List<ComplexSection>();
                if (DArray.IsIt(b)) return new DArray(b).AsList.Select(a => new ComplexSection(a)).ToList();
                return new List<ComplexSection> { new ComplexSection(b) };
            }
        }

        public IList<Section> Sections
        {
            get
            {
                DObject s = this[sections][section];
                if (!s.IsValid) return new List<Section>();
                if (DArray.IsIt(s)) return new DArray(s).AsList.Select(a => new Section(a)).ToList();
                return new List<Section> { new Section(s) };
            }
        }
        
        public IList<ComplexMaterial> ComplexMaterials
        {
            get
            {
                DObject m = this[materials][complexMaterial];
                if (!m.IsValid) return new List<ComplexMaterial>();
                if (DArray.IsIt(m)) return new DArray(m).AsList.Select(a => new ComplexMaterial(a)).ToList();
                return new List<ComplexMaterial> { new ComplexMaterial(m) };
            }
        }

        public IList<Material> Materials
        {
            get
            {
                DObject m = this[materials][material];
                if (!m.IsValid) return new List<Material>();
                if (DArray.IsIt(m)) return new DArray(m).AsList.Select(a => new Material(a)).ToList();
                return new List<Material> { new Material(m) };
            }
        }

        public Database(DObject other)
            : base(other)
        {
        }


        /// <summary>
        /// Returns the first material whose Guid matches, or null when none does. If several share
        /// a Guid, list order decides which one is returned. Each call rebuilds the Materials list.
        /// </summary>
        public Material GetMaterial(Guid materialId)
        {
            var candidates = Materials.Where(m => m.Guid == materialId);
            if (candidates.Count() > 0)
                return candidates.First();
            else
                return null;
        }

        /// <summary>
        /// Same lookup as GetMaterial, but it yields MaterialType.Unknown instead of null when the
        /// guid is absent, so callers need no null check.
        /// </summary>
        public Material.MaterialType GetMaterialType(Guid materialId)
        {
            var candidates = Materials.Where(m => m.Guid == materialId);
            if (candidates.Count() > 0)
                return candidates.First().GetMaterialType();
            else
                return Material.MaterialType.Unknown;
        }

        public ComplexMaterial GetComplexMaterial(Guid materialId)
        {
            var candidates = ComplexMaterials.Where(m => m.Guid == materialId);
            if (candidates.Count() > 0)
                return candidates.First();
            else
                return null;
        }

        /// <summary>
        /// Complex materials are checked first, so a guid present in both lists resolves to the
        /// complex one. Returns null when neither list matches.
        /// </summary>
        public Entity GetMaterialEntity(Guid materialId)
        {
            return (Entity)GetComplexMaterial(materialId) ?? GetMaterial(materialId);
        }

        /// <summary>
        /// Turns a material reference into the set of plain material guids it is made of. A plain
        /// material yields itself, a complex one yields its members' guids with Guid.Empty skipped,
        /// and an unknown guid yields an empty set. Plain materials are checked before complex ones
        /// here, the reverse order from GetMaterialEntity. The HashSet collapses repeated members:
        /// a complex material listing A, B, A gives {A, B}.
        /// </summary>
        public IEnumerable<Guid> GetFormingMaterials(Guid entityMaterial)
        {
            HashSet<Guid> formingMaterials = new HashSet<Guid>();

            if (GetMaterial(entityMaterial) != null)
            {
                formingMaterials.Add(entityMaterial);
            }
            else
            {
                var cm = GetComplexMaterial(entityMaterial);
                if (cm != null)
                {
                    foreach (var m in cm.Materials)
                    {
                        if (m.Guid != Guid.Empty)
                        {
                            formingMaterials.Add(m.Guid);
                        }
                    }
                }
            }

            return formingMaterials;
        }

        /// <summary>
        /// Only a reference that reduces to exactly one plain material gets a result. A complex of
        /// A and A gives {A} and returns A; one of A and B gives two guids and returns null; an
        /// unknown reference gives zero guids and returns null.
        /// </summary>
        public Material GetEffectiveMaterial(Guid matRef)
        {
            IEnumerable<Guid> formingMats = GetFormingMaterials(matRef);
            if (formingMats.Count() != 1)
                return null;

            return GetMaterial(formingMats.First());
        }


        /// <summary>
        /// Returns the first section matching the Guid, or null, in the same way as GetMaterial.
        /// </summary>
        public ComplexSection GetComplexSection(Guid sectionId)
        {
            var candidates = ComplexSections.Where(s => s.Guid == sectionId);
            if (candidates.Count() > 0)
                return candidates.First();
            else
                return null;
        }

        public Section GetSection(Guid sectionId)
        {
            var candidates = Sections.Where(s => s.Guid == sectionId);
            if (candidates.Count() > 0)
                return candidates.First();
            else
                return null;
        }

        /// <summary>
        /// A complex section wins when a guid matches both lists.
        /// </summary>
        public Entity GetSectionEntity(Guid sectionId)
        {
            return (Entity)GetComplexSection(sectionId) ?? GetSection(sectionId);
        }

        /// <summary>
        /// Works like GetFormingMaterials for sections, but every member guid is added as it is,
        /// with no Guid.Empty check. The set still collapses duplicates.
        /// </summary>
        public IEnumerable<Guid> GetFormingSections(Guid entitySection)
        {
            HashSet<Guid> formingSections = new HashSet<Guid>();

            if (GetSection(entitySection) != null)
            {
                formingSections.Add(entitySection);
            }
            else
            {
                var cs = GetComplexSection(entitySection);
                if (cs != null)
                {
                    foreach (var s in cs.Sections)
                    {
                        formingSections.Add(s.Guid);
                    }
                }
            }

            return formingSections;
        }

        /// <summary>
        /// Returns a section only when the reference reduces to exactly one section guid that also
        /// names a plain section; otherwise it returns null.
        /// </summary>
        public Section GetEffectiveSection(Guid secRef)
        {
            IEnumerable<Guid> formingSecs = GetFormingSections(secRef);
            if (formingSecs.Count() != 1)
                return null;

            return GetSection(formingSecs.First());
        }

        /// <summary>
        /// Takes the bounding box of every point on every edge of every contour in every region of
        /// the given section and returns the negated box centre. No database state is used. For
        /// example, points spanning x 0 to 0.4 and y 0 to 0.2 give xCoord -0.2 and yCoord -0.1.
        /// </summary>
        public bool NeutralAxisCoordinates(Section section, out double xCoord, out double yCoord)
        {
            double xmax = double.NegativeInfinity;
            double ymax = double.NegativeInfinity;
            double xmin = double.PositiveInfinity;
            double ymin = double.PositiveInfinity;
            foreach (var r in section.Regions)
            {
                foreach (var c in r.Contours)
                {
                    foreach (var e in c.Edges)
                    {
                        foreach (var p in e.Points)
                        {
                            xmax = Math.Max(xmax, p.X);
                            ymax = Math.Max(ymax, p.Y);
                            xmin = Math.Min(xmin, p.X);
                            ymin = Math.Min(ymin, p.Y);
                        }
                    }
                }
            }

            // xmax stays at negative infinity only when no point was visited. That case returns
            // false and sets both outputs to zero, since out parameters must be assigned.
            if (!Double.IsInfinity(xmax))
            {
                xCoord = -(xmax + xmin) / 2;
                yCoord = -(ymax + ymin) / 2;
                return true;
            }
            else
            {
                xCoord = 0;
                yCoord = 0;
                return false;
            }
        }

        /// <summary>
        /// Each list is fetched a single time, so the tags are set on the same wrapper lists that
        /// the counts below describe.
        /// </summary>
        public static Database ProcessLoadedDatabase(DObject databaseObj, IProgress progress)
        {
            Database db = new Database(databaseObj);
            var bars = db.Bars;
            var slabs = db.Slabs;
            var sections = db.Sections;
            var complexSections = db.ComplexSections;
            var materials = db.Materials;
            var complexMaterials = db.ComplexMaterials;
            var axes = db.Axes;
            var storeys = db.Storeys;
            // The total across all eight lists is held as a double, so each Count /
            // numberOfEntities step is a fractional division, not an integer one. For example, 3
            // bars, 1 slab and nothing else give 0.75 after the bars and 1.0 after the slabs. With
            // zero entities each step is 0/0, which gives NaN until the final assignment.
            double numberOfEntities = bars.Count + slabs.Count + sections.Count + complexSections.Count + materials.Count + complexMaterials.Count + axes.Count + storeys.Count;


            progress.Ratio = 0;
            foreach (var bar in bars)
            {
                bar.StruXmlEntityType = Entity.barType;
                // Bars and slabs each carry a nested part, and that part gets its own type tag
                // too.
                bar.BarPart.StruXmlEntityType = Entity.barPartType;
            }
            progress.Ratio += bars.Count / numberOfEntities;
            foreach (var slab in slabs)
            {
                slab.StruXmlEntityType = Entity.slabType;
                slab.SlabPart.StruXmlEntityType = Entity.slabPartType;
            }
            progress.Ratio += slabs.Count / numberOfEntities;
            foreach (var section in sections)
            {
                section.StruXmlEntityType = Entity.sectionType;
            }
            progress.Ratio += sections.Count / numberOfEntities;
            foreach (var complexSection in complexSections)
            {
                complexSection.StruXmlEntityType = Entity.complexSectionType;
            }
            progress.Ratio += complexSections.Count / numberOfEntities;
            foreach (var material in materials)
            {
                material.StruXmlEntityType = Entity.materialType;
            }
            progress.Ratio += materials.Count / numberOfEntities;
            foreach (var complexMaterial in complexMaterials)
            {
                complexMaterial.StruXmlEntityType = Entity.complexMaterialType;
            }
            progress.Ratio += complexMaterials.Count / numberOfEntities;
            foreach (var axis in axes)
            {
                axis.StruXmlEntityType = Entity.axisType;
            }
            progress.Ratio += axes.Count / numberOfEntities;
            foreach (var storey in storeys)
            {
                storey.StruXmlEntityType = Entity.storeyType;
            }
            // Storeys get no incremental step. The ratio is set to exactly 1, which also absorbs
            // any rounding drift from the earlier additions.
            progress.Ratio = 1;

            return db;
        }

        /// <summary>
        /// Wraps other as a Database to read its fields. Only existence, guid and version are
        /// compared; the entity lists are not.
        /// </summary>
        public override DComparison Compare(DObject other)
        {
            DComparison result = CompareExistence(this, other);
            Database castedOther = new Database(other);
            result.Add(guid, new DComparison(Guid, castedOther.Guid));
            result.Add(struXmlVersion, new DComparison(StruXmlVersion, castedOther.StruXmlVersion));
            return result;
        }

    }
}
