/*
 * Declares the XmlSerializer types for elements of the urn:pribedex namespace that the generated
 * classes use. The anonymous database types stand for child elements of the database element:
 * materials and sections keep their entries, while the empty ones read their element and drop its
 * content. The enums map element or attribute text to members by exact, case-sensitive name.
 */
namespace PribeDex.Interop.StruXML.net
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    // The types the generated classes refer to, with only what this program reads. Unknown child
    // elements are skipped when a file is read.

    [XmlType(AnonymousType=true, Namespace="urn:pribedex")]
    public class databaseMaterials {
        /// <summary>
        /// With XmlElement on the list, each repeated material child is read straight into it with
        /// no wrapping element, and on writing each item becomes one material element, in list
        /// order.
        /// </summary>
        [XmlElement("material")]
        public List<material_type> material;
    }

    [XmlType(AnonymousType=true, Namespace="urn:pribedex")]
    public class databaseSections {
        /// <summary>
        /// As with materials, each section child becomes one list item.
        /// </summary>
        [XmlElement("section")]
        public List<section_type> section;
    }

    [XmlType(AnonymousType=true, Namespace="urn:pribedex")]
    public class databaseGeometry {
    }

    [XmlType(AnonymousType=true, Namespace="urn:pribedex")]
    public class databaseLog {
    }

    [XmlType(AnonymousType=true, Namespace="urn:pribedex")]
    public class databaseEntitiesLoads {
    }

    [XmlType(AnonymousType=true, Namespace="urn:pribedex")]
    public class databaseEntitiesSupports {
    }

    [XmlType(AnonymousType=true, Namespace="urn:pribedex")]
    public class databaseEntitiesAdvancedfem {
    }

    [XmlType(Namespace="urn:pribedex")]
    public class slab_type {
    }

    [XmlType(Namespace="urn:pribedex")]
    public class panel_type {
    }

    [XmlType(Namespace="urn:pribedex")]
    public class location_value : point_type_3d {
    }

    [XmlType(Namespace="urn:pribedex")]
    public class curve_type : edge_type {
    }

    [XmlType(Namespace="urn:pribedex")]
    public class line_support_type : stiffness_type {
    }

    [XmlType(Namespace="urn:pribedex")]
    public class point_support_type : stiffness_type {
    }

    /// <summary>
    /// In this enum and each one below, text that names no member, such as "Added" for added, makes
    /// XmlSerializer throw an InvalidOperationException while reading, unlike unknown elements,
    /// which are skipped.
    /// </summary>
    [XmlType(Namespace="urn:pribedex")]
    public enum modification_type { added, changed, deleted }

    [XmlType(Namespace="urn:pribedex")]
    public enum stored_reference_modification_type { added, changed, deleted }

    [XmlType(Namespace="urn:pribedex")]
    public enum standardtype { EC }

    [XmlType(Namespace="urn:pribedex")]
    public enum eurocodetype { common }

    [XmlType(Namespace="urn:pribedex")]
    public enum sectiontype { custom, I, U, rect, circle }

    [XmlType(Namespace="urn:pribedex")]
    public enum edgetype { line, arc, parabolic, spline, polyline, circle }

    [XmlType(Namespace="urn:pribedex")]
    public enum beamtype { beam, column, truss }

    [XmlType(Namespace="urn:pribedex")]
    public enum steelmadetype { rolled, coldWorked, welded }

    [XmlType(Namespace="urn:pribedex")]
    public enum request_value_type { value }

    [XmlType(Namespace="urn:pribedex")]
    public enum hor_align { left, center, right }

    [XmlType(Namespace="urn:pribedex")]
    public enum ver_align { top, center, bottom }
}
