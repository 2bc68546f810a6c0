using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using PribeDex.Interop.StruXml;


namespace PribeDex.Interop.StruXML.net
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=false)]
    public class database {
        
        /// <remarks/>
        public databaseEntities entities;
        
        /// <remarks/>
        public databaseSections sections;
        
        /// <remarks/>
        public databaseMaterials materials;
        
        /// <remarks/>
        public databaseGeometry geometry;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("request")]
        public System.Collections.Generic.List<request_type> request;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("answer")]
        public System.Collections.Generic.List<answer_type> answer;
        
        /// <remarks/>
        public command_type commands;
        
        /// <remarks/>
        public result_type result;
        
        /// <remarks/>
        public databaseLog log;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("file", IsNullable=false)]
        public List<filename_type> filenames;
        
        /// <remarks/>
        public empty_type end;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public List<System.Xml.XmlElement> Any;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string struxml_version;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string source_software;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime start_time;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime end_time;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string hash;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("00000000-0000-0000-0000-000000000000")]
        public string convertid;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(standardtype.EC)]
        public standardtype standard;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(eurocodetype.common)]
        public eurocodetype country;
        
        public database() {
            this.convertid = "00000000-0000-0000-0000-000000000000";
            this.standard = standardtype.EC;
            this.country = eurocodetype.common;
        }

        public virtual bool ShouldSerializefilenames()
        {
            return filenames != null && filenames.Count > 0;
        }

        // Commonly used API methods

        /// <summary>
        /// Loads StruXML document from file
        /// </summary>
        /// <param name="filename">Input file</param>
        /// <param name="validate">Set to false to bypass validation against schemas</param>
        /// <returns>database object on success, null if validation fails or file not found</returns>
        public static database Load(string filename, bool validate=true)
        {
            database res = null;

            try
            {
                if(validate)
                {
                    using (System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(fs))
                    {
                        StruXmlValidator validator = new StruXmlValidator();
                        validator.Validate(reader);
                    }
                }

                // deserialize old file into the new structure object
                using (System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(fs))
                {
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(database));
                    res = (database) serializer.Deserialize(reader);
                }
            }
            catch
            {
                return null;
            }

            return res;
        }

        /// <summary>
        /// Saves the current StruXML database to a file.
        /// </summary>
        /// <param name="filePath">Exact location/name of the file.</param>
        public bool Save(string filePath)
        {
            try
            {
                // Serializing takes the StruXML database class above and turns it into an xml string using the correct StruXML format.
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(filePath))
                {
                    
                    XmlSerializer xmlserializer = new XmlSerializer(typeof(database));
                    xmlserializer.Serialize(writer, this);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        
        public static string NewGuid()
        {
            return System.Guid.NewGuid().ToString();
        }

        public static string NullHash()
        {
            return "0000000000000000000000000000000000000000";
        }

        public static System.DateTime AncientTime()
        {
            return new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(location_value))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class point_type_3d : point_type_2d {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double z;

        public double Distance(point_type_3d other)
        {
            double r = 0;

            double dx = x - other.x;
            r += dx * dx;

            double dy = y - other.y;
            r += dy * dy; 

            double dz = z - other.z;
            r += dz * dz;

            return Math.Sqrt(r);
        }

        public static point_type_3d operator-(point_type_3d one, point_type_3d other)
        {
            return new point_type_3d { x = one.x - other.x, y = one.y - other.y, z = one.z - other.z };
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:pribedex")]
    public class databaseEntities {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("bar")]
        public System.Collections.Generic.List<bar_type> bar;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("slab")]
        public System.Collections.Generic.List<slab_type> slab;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("panel")]
        public System.Collections.Generic.List<panel_type> panel;
        
        /// <remarks/>
        public databaseEntitiesLoads loads;
        
        /// <remarks/>
        public databaseEntitiesSupports supports;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("advanced-fem")]
        public databaseEntitiesAdvancedfem advancedfem;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("storey", IsNullable=false)]
        public List<storey_type> storeys;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("axis", IsNullable=false)]
        public List<axis_type> axes;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("removed")]
        public System.Collections.Generic.List<removed_type> removed;

        public virtual bool ShouldSerializestoreys()
        {
            return storeys != null && storeys.Count > 0;
        }

        public virtual bool ShouldSerializeaxes()
        {
            return axes != null && axes.Count > 0;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class bar_type {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("bar_part")]
        public System.Collections.Generic.List<bar_part_type> bar_part;
        
        /// <remarks/>
        public empty_type end;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Collections.Generic.List<System.Xml.XmlElement> Any;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [global::System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public beamtype type;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double maxforce;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxforceSpecified;
        
        public bar_type() {
            this.hash_order_id = "-1";
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class bar_part_type {
        
        /// <remarks/>
        public edge_type curve;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("local-y")]
        public point_type_3d localy;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("connectivity")]
        public System.Collections.Generic.List<connectivity_type> connectivity;
        
        /// <remarks/>
        public empty_type end;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Collections.Generic.List<System.Xml.XmlElement> Any;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [global::System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string complex_material;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string complex_section;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(steelmadetype.rolled)]
        public steelmadetype made;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ecc_mode;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ecc_calc;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ecc_crack;
        
        public bar_part_type() {
            this.hash_order_id = "-1";
            this.made = steelmadetype.rolled;
            this.ecc_mode = false;
            this.ecc_calc = false;
            this.ecc_crack = false;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(curve_type))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class edge_type {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("point")]
        public System.Collections.Generic.List<point_type_3d> point;
        
        /// <remarks/>
        public point_type_3d normal;
        
        /// <remarks/>
        public point_type_3d x_axis;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public edgetype type;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double radius;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool radiusSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double start_angle;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool start_angleSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double end_angle;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool end_angleSpecified;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(point_type_3d))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(location_value))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class point_type_2d : point_type_1d {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double y;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(point_type_2d))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(point_type_3d))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(location_value))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class point_type_1d {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double x;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class filename_type {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string filename;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string software;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class log_type {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime time;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class result_type {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("WIN-Statik")]
        public result_typeWINStatik WINStatik;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:pribedex")]
    public class result_typeWINStatik {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Collections.Generic.List<System.Xml.XmlElement> Any;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class command_type {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("WIN-Statik")]
        public command_typeWINStatik WINStatik;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:pribedex")]
    public class command_typeWINStatik {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Collections.Generic.List<System.Xml.XmlElement> Any;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class answer_type {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("pos")]
        public System.Collections.Generic.List<point_type_3d> pos;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("value")]
        public System.Collections.Generic.List<double> value;
        
        /// <remarks/>
        public empty_type end;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement Any;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class empty_type {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class request_type {
        
        /// <remarks/>
        public point_type_3d pos;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public request_value_type type;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class text_style_type {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [global::System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string font;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double size;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool bold;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool boldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool italic;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool italicSpecified;
        
        public text_style_type() {
            this.hash_order_id = "-1";
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class text_type {
        
        /// <remarks/>
        public point_type_3d position;
        
        /// <remarks/>
        public point_type_3d normal;
        
        /// <remarks/>
        public point_type_3d x_axis;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [global::System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string text;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public hor_align hor_align;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ver_align ver_align;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string layer;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint color;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool colorSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string textstyle;
        
        public text_type() {
            this.hash_order_id = "-1";
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class line_type_type {
        
        /// <remarks/>
        public line_type_typeDistance distance;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [global::System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double scale;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool scaleSpecified;
        
        public line_type_type() {
            this.hash_order_id = "-1";
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:pribedex")]
    public class line_type_typeDistance {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double value;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class layer_type {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [global::System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint color;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string linetype;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool locked;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool visible;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double pen;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string textstyle;
        
        public layer_type() {
            this.hash_order_id = "-1";
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class complex_material_type {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("material")]
        public System.Collections.Generic.List<reference_type> material;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [global::System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
        
        public complex_material_type() {
            this.hash_order_id = "-1";
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(removed_type))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(stored_reference_type))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class reference_type {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class removed_type : reference_type {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime date;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class stored_reference_type : reference_type {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public stored_reference_modification_type action;
    }
}
