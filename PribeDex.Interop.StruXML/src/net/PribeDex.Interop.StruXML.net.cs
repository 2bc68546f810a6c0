namespace PribeDex.Interop.StruXML.net
{
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class material_type {
        
        [System.Xml.Serialization.XmlElementAttribute("concrete", typeof(material_typeConcrete))]
        [System.Xml.Serialization.XmlElementAttribute("custom", typeof(material_typeCustom))]
        [System.Xml.Serialization.XmlElementAttribute("reference", typeof(reference_type))]
        [System.Xml.Serialization.XmlElementAttribute("steel", typeof(material_typeSteel))]
        [System.Xml.Serialization.XmlElementAttribute("timber", typeof(material_typeTimber))]
        public object Item;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public standardtype standard;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public eurocodetype country;
        
        public material_type() {
            this.hash_order_id = "-1";
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:pribedex")]
    public class material_typeConcrete {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mass;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E_2;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nu_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nu_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nu_2;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfa_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfa_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfa_2;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double G_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double G_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double G_2;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fck;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fctk;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fctm;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Ecm;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double gammaC_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double gammaC_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double gammaCE;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double gammaS_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double gammaS_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfaCc;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfaCt;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fcd_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fcd_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fctd_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fctd_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Ecd_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Ecd_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Epsc3;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Epscu3;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string environment;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double creep;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double shrinkage;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nu;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfa;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:pribedex")]
    public class material_typeCustom {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mass;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E_2;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nu_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nu_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nu_2;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfa_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfa_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfa_2;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double G_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double G_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double G_2;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:pribedex")]
    public class material_typeSteel {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mass;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E_2;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nu_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nu_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nu_2;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfa_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfa_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfa_2;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double G_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double G_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double G_2;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fyk16;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fyk40;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fyk63;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fyk80;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fyk100;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fyk150;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fyk200;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fyk250;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fyk400;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fuk3;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fuk40;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fuk100;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fuk150;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fuk250;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fuk400;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double gammaM0_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double gammaM0_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double gammaM1_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double gammaM1_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double gammaM2_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double gammaM2_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Ek;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Ed_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Ed_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nu;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double G;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfa;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:pribedex")]
    public class material_typeTimber {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mass;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E_2;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nu_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nu_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nu_2;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfa_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfa_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double alfa_2;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double G_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double G_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double G_2;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string type;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string quality;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fmk0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fmk90;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Ft0k;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Ft90k;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fc0k;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fc90k;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Fvk;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E0mean;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E90mean;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E0comp;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E90comp;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Gmean;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E005;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double G005;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Rhok;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Rhomean;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double gammaM_0;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double gammaM_1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ksys;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string service_class;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class complex_section_type {

        [System.Xml.Serialization.XmlElementAttribute("section")]
        public System.Collections.Generic.List<complex_section_typeSection> section;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;

        public complex_section_type() {
            this.hash_order_id = "-1";
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:pribedex")]
    public class complex_section_typeSection {
        
        public point_type_3d ecc;
        
        public empty_type end;
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Collections.Generic.List<System.Xml.XmlElement> Any;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double pos;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class region_group_type {
        
        [System.Xml.Serialization.XmlElementAttribute("region")]
        public System.Collections.Generic.List<region_type> region;
        
        public empty_type end;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class region_type {
        
        [System.Xml.Serialization.XmlElementAttribute("contour")]
        public System.Collections.Generic.List<contour_type> contour;
        
        public empty_type end;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class contour_type {
        
        [System.Xml.Serialization.XmlElementAttribute("edge")]
        public System.Collections.Generic.List<edge_type> edge;
        
        public empty_type end;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class section_type {
        
        public region_group_type region_group;
        
        public empty_type end;
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Collections.Generic.List<System.Xml.XmlElement> Any;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public sectiontype type;
        
        [System.Xml.Serialization.XmlAttributeAttribute("fd-mat", DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("-1")]
        public string fdmat;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fd_name_code;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fd_name_type;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fd_name_size;
        
        public section_type() {
            this.hash_order_id = "-1";
            this.fdmat = "-1";
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class axis_type {
        
        public point_type_2d start_point;
        
        public point_type_2d end_point;
        
        [System.Xml.Serialization.XmlElementAttribute("entity")]
        public System.Collections.Generic.List<stored_reference_type> entity;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string prefix;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int id;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool id_is_letter;
        
        public axis_type() {
            this.hash_order_id = "-1";
            this.prefix = "";
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class storey_type {
        
        public point_type_3d origo;
        
        public point_type_2d direction;
        
        [System.Xml.Serialization.XmlElementAttribute("entity")]
        public System.Collections.Generic.List<stored_reference_type> entity;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double dimension_x;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double dimension_y;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string name;
        
        public storey_type() {
            this.hash_order_id = "-1";
            this.name = "";
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class virtual_bar_type {
        
        public edge_type edge;
        
        [System.Xml.Serialization.XmlElementAttribute("local-y")]
        public point_type_3d localy;
        
        [System.Xml.Serialization.XmlElementAttribute("connectivity")]
        public System.Collections.Generic.List<connectivity_type> connectivity;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AE;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ItG;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double I1E;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double I2E;
        
        public virtual_bar_type() {
            this.hash_order_id = "-1";
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class connectivity_type {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool m_x;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool m_y;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool m_z;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool r_x;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool r_y;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool r_z;
        
        public connectivity_type() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class connected_lines_type {

        [System.Xml.Serialization.XmlElementAttribute("edge")]
        public System.Collections.Generic.List<edge_type> edge;

        public point_type_3d point;

        public point_type_3d local_x;

        public point_type_3d local_y;

        public simple_stiffness_type stiffness;

        [System.Xml.Serialization.XmlElementAttribute("ref")]
        public System.Collections.Generic.List<reference_type> @ref;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool moving_local;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0.5D)]
        public double interface_start;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0.5D)]
        public double interface_end;

        public connected_lines_type() {
            this.hash_order_id = "-1";
            this.moving_local = false;
            this.interface_start = 0.5D;
            this.interface_end = 0.5D;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class simple_stiffness_type {
        
        public stiff_base_type mov_x;
        
        public stiff_base_type rot_x;
        
        public stiff_base_type mov_y;
        
        public stiff_base_type rot_y;
        
        public stiff_base_type mov_z;
        
        public stiff_base_type rot_z;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class stiff_base_type {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double neg;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double pos;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class connected_points_type {

        [System.Xml.Serialization.XmlElementAttribute("point")]
        public System.Collections.Generic.List<point_type_3d> point;

        public point_type_3d local_x;

        public point_type_3d local_y;

        public simple_stiffness_type stiffness;

        [System.Xml.Serialization.XmlElementAttribute("ref")]
        public System.Collections.Generic.List<reference_type> @ref;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0.5D)]
        public double @interface;

        public connected_points_type() {
            this.hash_order_id = "-1";
            this.@interface = 0.5D;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class surface_support_type {
        
        public region_type region;
        
        public stiff_base_type mov_x;
        
        public stiff_base_type mov_y;
        
        public stiff_base_type mov_z;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_change;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public modification_type action;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("-1")]
        public string hash_order_id;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
        
        public surface_support_type() {
            this.hash_order_id = "-1";
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:pribedex")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(line_support_type))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(point_support_type))]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:pribedex", IsNullable=true)]
    public class stiffness_type {
        
        [System.Xml.Serialization.XmlElementAttribute("directed", typeof(stiffness_typeDirected))]
        [System.Xml.Serialization.XmlElementAttribute("group", typeof(stiffness_typeGroup))]
        public object Item;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:pribedex")]
    public class stiffness_typeDirected {
        
        public point_type_3d direction;
        
        public stiff_base_type mov;
        
        public stiff_base_type rot;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:pribedex")]
    public class stiffness_typeGroup {
        
        public point_type_3d local_x;
        
        public point_type_3d local_y;
        
        public stiff_base_type mov_x;
        
        public stiff_base_type rot_x;
        
        public stiff_base_type mov_y;
        
        public stiff_base_type rot_y;
        
        public stiff_base_type mov_z;
        
        public stiff_base_type rot_z;
    }
}
