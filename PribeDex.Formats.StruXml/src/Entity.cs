using System;
using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Formats.StruXml
{
    /// <summary>
    /// Represents the StruXml file IFC Entity base class as defined in the StruXml xml schema
    /// </summary>
    
    /*
     *  Entities in the schema, with guids:

        Axis		guid="{30AB2D90-299F-4E5F-9DD6-4AE10C19F16F}"
        Bar			guid="{DC9F0C9C-193C-43D9-9966-DE9F69CB54FF}"
        BarPart		guid="{24C9D193-722C-44B3-A309-F3F8A688D68F}"
        Complex		guid="{8D574E74-BE75-4F04-AE66-FED8DBE3A57C}"
        Material	guid="{D0ABD53A-3988-4E7F-8751-F433BC98198D}"
        Section		guid="{AC09CBB7-FC0B-449A-AFE9-6F870CEBE3BF}"
        Slab		guid="{915D9295-41D8-4D1B-BC19-5AA265ACC6D4}"
        SlabPart	guid="{987BABA2-B1F5-4158-8CA0-63F9FD2C8F6F}"
        Storey		guid="{5ACC47F2-993B-4FBE-982F-4485104DB24A}"
        
        In this file, however, for bars, slabs, and storeys the structures are doubled,
        with the same names on both levels. Therefore, we can't just use a dynamic cast
        from entity, because both the outer and the inner structure of bar refer to the same 
        guid.
    */
    public class Entity : DObject, IEquatable<Entity>
    {
        private static readonly DStringProp guid = "guid";
        private static readonly DStringProp lastChange = "last_change";
        private static readonly DStringProp action = "action";

        public Guid Guid { get { return (Guid)this[guid]; } }
        public DObject LastChange { get { return this[lastChange]; } }
        public DObject Action { get { return this[action]; } }

        /// <summary>
        /// The type ID of this entity. This information is duplicated, but provides faster lookup and can
        /// also be deleted after parsing if memory needs to be cut by throwing away children that 
        /// contain it.
        /// </summary>
        public static DGuidProp struXmlEntityType = new DGuidProp("{9A9361E0-1075-40E0-9C69-F7BC1E575D18}", "StruXmlEntityType");
        public Guid StruXmlEntityType { get { return (Guid)this[struXmlEntityType]; } set { this[struXmlEntityType] = value; } }

        /// <summary>
        /// These ids are the keys of entityWrappers below; complexSectionType is mapped even though
        /// the schema list above omits it.
        /// </summary>
        public static Guid barType = new Guid("{DC9F0C9C-193C-43D9-9966-DE9F69CB54FF}");
        public static Guid barPartType = new Guid("{24C9D193-722C-44B3-A309-F3F8A688D68F}");
        public static Guid slabType = new Guid("{915D9295-41D8-4D1B-BC19-5AA265ACC6D4}");
        public static Guid slabPartType = new Guid("{987BABA2-B1F5-4158-8CA0-63F9FD2C8F6F}");
        public static Guid materialType = new Guid("{D0ABD53A-3988-4E7F-8751-F433BC98198D}");
        public static Guid complexMaterialType = new Guid("{8D574E74-BE75-4F04-AE66-FED8DBE3A57C}");
        public static Guid sectionType = new Guid("{AC09CBB7-FC0B-449A-AFE9-6F870CEBE3BF}");
        public static Guid complexSectionType = new Guid("{48FD48E0-991F-425B-B643-A48FA7B8EEAC}");
        public static Guid axisType = new Guid("{30AB2D90-299F-4E5F-9DD6-4AE10C19F16F}");
        public static Guid storeyType = new Guid("{5ACC47F2-993B-4FBE-982F-4485104DB24A}");

        /// <summary>
        /// Mapping from GUIDs of entity types to the constructor of those C# classes that extend the 
        /// generic DObject-based Entity with named properties for the respective entity type.
        /// </summary>
        static Dictionary<Guid, Func<Entity, Entity>> entityWrappers =
            new Dictionary<Guid, Func<Entity, Entity>>() {
                { barType, e => new Bar(e) },
                { barPartType, e => new BarPart(e) },
                { slabType, e => new Slab(e) },
                { slabPartType, e => new SlabPart(e) },
                { materialType, e => new Material(e) },
                { complexMaterialType, e => new ComplexMaterial(e) },
                { sectionType, e => new Section(e) },
                { complexSectionType, e => new ComplexSection(e) },
                { axisType, e => new Axis(e) },
                { storeyType, e => new Storey(e) }
            };

        public Entity(DObject other) : base(other) { 
        }

        public override DComparison Compare(DObject other)
        {
            DComparison result = CompareExistence(this, other);
            // Wrapping lets the other object's guid be read through the same property even when it
            // is a plain DObject.
            Entity otherEntity = new Entity(other);
            result.Add(guid, new DComparison(Guid, otherEntity.Guid));
            return result;
        }


        /// <summary>
        /// Cast entity to a subclass with named properties; if the entity type is 
        /// unknown, simply return this object.
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        public Entity As(Guid typeId)
        {
            // Each call builds a new wrapper; an unknown type returns this same instance, not a
            // copy.
            if (entityWrappers.ContainsKey(typeId)) {
                return entityWrappers[typeId](this);
            }
            else {
                return this;
            }
        }

        // Automatically convert a generic Entity into an entity of its specific
        // type with named properties, if possible. Otherwise return it.
        public Entity Leaf()
        {
            // This relies on StruXmlEntityType having been set, since the stored type id is read
            // rather than the guid attribute.
            Guid guid = StruXmlEntityType;
            if (entityWrappers.ContainsKey(guid)) {
                return entityWrappers[guid](this);
            }
            else {
                return this;
            }
        }

        // Entity class should be an IEquatable, so that list.Contains(bar) will
        // be equivalent to list.Exists(item => item.Equals(bar)).

        public bool Equals(Entity other)
        {
            // An entity whose Guid is empty never equals anything, not even itself. The cast to
            // object makes the null test a reference check that ignores any == overload.
            return (object)other != null && other.Guid != System.Guid.Empty && this.Guid == other.Guid;
        }

        public override bool Equals(object obj)
        {
            // Because wrappers such as Bar derive from Entity, a typed wrapper and the plain
            // entity it was built from compare equal when their Guids match.
            return obj is Entity && Equals(obj as Entity);
        }

        public override int GetHashCode()
        {
            // The hash uses only the Guid, which keeps it consistent with Equals. All entities
            // with an empty Guid share one hash but never match.
            return Guid.GetHashCode();
        }
    }
}
