namespace navxml
{
    using System.Xml.Serialization;
    using System;
    using System.Diagnostics;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class kepviselo_tipus {
        
        private string adoszamField;
        
        private string nevField;
        
        private cim_tipus cimField;
        
        /// <remarks/>
        public string adoszam {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.adoszamField;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.adoszamField = value;
            }
        }
        
        /// <remarks/>
        public string nev {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.nevField;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.nevField = value;
            }
        }
        
        /// <remarks/>
        public cim_tipus cim {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.cimField;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.cimField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class vevo_tipus {
        
        private string adoszamField;
        
        private string kozadoszamField;
        
        private string nevField;
        
        private cim_tipus cimField;
        
        /// <remarks/>
        public string adoszam {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.adoszamField;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.adoszamField = value;
            }
        }
        
        /// <remarks/>
        public string kozadoszam {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.kozadoszamField;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.kozadoszamField = value;
            }
        }
        
        /// <remarks/>
        public string nev {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.nevField;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.nevField = value;
            }
        }
        
        /// <remarks/>
        public cim_tipus cim {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.cimField;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.cimField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class szamlakibocsato_tipus {
        
        private string adoszamField;
        
        private string kozadoszamField;
        
        private bool kisadozoField;
        
        private bool kisadozoFieldSpecified;
        
        private string nevField;
        
        private cim_tipus cimField;
        
        private bool egyeni_vallalkozoField;
        
        private bool egyeni_vallalkozoFieldSpecified;
        
        private string ev_nyilv_tart_szamField;
        
        private string ev_neveField;
        
        /// <remarks/>
        public string adoszam {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.adoszamField;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.adoszamField = value;
            }
        }
        
        /// <remarks/>
        public string kozadoszam {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.kozadoszamField;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.kozadoszamField = value;
            }
        }
        
        /// <remarks/>
        public bool kisadozo {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.kisadozoField;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.kisadozoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool kisadozoSpecified {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.kisadozoFieldSpecified;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.kisadozoFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string nev {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.nevField;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.nevField = value;
            }
        }
        
        /// <remarks/>
        public cim_tipus cim {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.cimField;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.cimField = value;
            }
        }
        
        /// <remarks/>
        public bool egyeni_vallalkozo {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.egyeni_vallalkozoField;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.egyeni_vallalkozoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool egyeni_vallalkozoSpecified {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.egyeni_vallalkozoFieldSpecified;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.egyeni_vallalkozoFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string ev_nyilv_tart_szam {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.ev_nyilv_tart_szamField;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.ev_nyilv_tart_szamField = value;
            }
        }
        
        /// <remarks/>
        public string ev_neve {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.ev_neveField;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.ev_neveField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    [System.Xml.Serialization.XmlRootAttribute("szamlak", Namespace="http://schemas.nav.gov.hu/2013/szamla", IsNullable=false)]
    public class szamlak_tipus {
        
        private System.DateTime export_datumaField;
        
        private szamla_tipus[] szamlaField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime export_datuma {
            get {
                return this.export_datumaField;
            }
            set {
                this.export_datumaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("szamla")]
        public szamla_tipus[] szamla {
            get {
                return this.szamlaField;
            }
            set {
                this.szamlaField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class szamla_tipus {
        
        private fejlec_tipus fejlecField;
        
        private szamlakibocsato_tipus szamlakibocsatoField;
        
        private vevo_tipus vevoField;
        
        private termek_szolgaltatas_tetelek_tipus[] termek_szolgaltatas_tetelekField;
        
        private zaradekok_tipus zaradekokField;
        
        private nem_kotelezo_tipus nem_kotelezoField;
        
        private osszesites_tipus osszesitesField;
        
        /// <remarks/>
        public fejlec_tipus fejlec {
            get {
                return this.fejlecField;
            }
            set {
                this.fejlecField = value;
            }
        }
        
        /// <remarks/>
        public szamlakibocsato_tipus szamlakibocsato {
            get {
                return this.szamlakibocsatoField;
            }
            set {
                this.szamlakibocsatoField = value;
            }
        }
        
        /// <remarks/>
        public vevo_tipus vevo {
            get {
                return this.vevoField;
            }
            set {
                this.vevoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("termek_szolgaltatas_tetelek")]
        public termek_szolgaltatas_tetelek_tipus[] termek_szolgaltatas_tetelek {
            get {
                return this.termek_szolgaltatas_tetelekField;
            }
            set {
                this.termek_szolgaltatas_tetelekField = value;
            }
        }
        
        /// <remarks/>
        public zaradekok_tipus zaradekok {
            get {
                return this.zaradekokField;
            }
            set {
                this.zaradekokField = value;
            }
        }
        
        /// <remarks/>
        public nem_kotelezo_tipus nem_kotelezo {
            get {
                return this.nem_kotelezoField;
            }
            set {
                this.nem_kotelezoField = value;
            }
        }
        
        /// <remarks/>
        public osszesites_tipus osszesites {
            get {
                return this.osszesitesField;
            }
            set {
                this.osszesitesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class osszesites_tipus {
        
        private afarovat_tipus[] afarovatField;
        
        private vegosszeg_tipus vegosszegField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("afarovat")]
        public afarovat_tipus[] afarovat {
            get {
                return this.afarovatField;
            }
            set {
                this.afarovatField = value;
            }
        }
        
        /// <remarks/>
        public vegosszeg_tipus vegosszeg {
            get {
                return this.vegosszegField;
            }
            set {
                this.vegosszegField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class fejlec_tipus {
        
        private string szlasorszamField;
        
        private szlatipus_tipus szlatipusField;
        
        private System.DateTime szladatumField;
        
        private System.DateTime teljdatumField;
        
        /// <remarks/>
        public string szlasorszam {
            get {
                return this.szlasorszamField;
            }
            set {
                this.szlasorszamField = value;
            }
        }
        
        /// <remarks/>
        public szlatipus_tipus szlatipus {
            get {
                return this.szlatipusField;
            }
            set {
                this.szlatipusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime szladatum {
            get {
                return this.szladatumField;
            }
            set {
                this.szladatumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime teljdatum {
            get {
                return this.teljdatumField;
            }
            set {
                this.teljdatumField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class cim_tipus {
        
        private string iranyitoszamField;
        
        private string telepulesField;
        
        private string kozterulet_neveField;
        
        private string kozterulet_jellegeField;
        
        private string hazszamField;
        
        private string epuletField;
        
        private string lepcsohazField;
        
        private string szintField;
        
        private string ajtoField;
        
        /// <remarks/>
        public string iranyitoszam {
            get {
                return this.iranyitoszamField;
            }
            set {
                this.iranyitoszamField = value;
            }
        }
        
        /// <remarks/>
        public string telepules {
            get {
                return this.telepulesField;
            }
            set {
                this.telepulesField = value;
            }
        }
        
        /// <remarks/>
        public string kozterulet_neve {
            get {
                return this.kozterulet_neveField;
            }
            set {
                this.kozterulet_neveField = value;
            }
        }
        
        /// <remarks/>
        public string kozterulet_jellege {
            get {
                return this.kozterulet_jellegeField;
            }
            set {
                this.kozterulet_jellegeField = value;
            }
        }
        
        /// <remarks/>
        public string hazszam {
            get {
                return this.hazszamField;
            }
            set {
                this.hazszamField = value;
            }
        }
        
        /// <remarks/>
        public string epulet {
            get {
                return this.epuletField;
            }
            set {
                this.epuletField = value;
            }
        }
        
        /// <remarks/>
        public string lepcsohaz {
            get {
                return this.lepcsohazField;
            }
            set {
                this.lepcsohazField = value;
            }
        }
        
        /// <remarks/>
        public string szint {
            get {
                return this.szintField;
            }
            set {
                this.szintField = value;
            }
        }
        
        /// <remarks/>
        public string ajto {
            get {
                return this.ajtoField;
            }
            set {
                this.ajtoField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class zaradekok_tipus {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class nem_kotelezo_tipus {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class vegosszeg_tipus {
        
        private decimal nettoarosszField;
        
        private decimal afaertekosszField;
        
        private decimal bruttoarosszField;
        
        /// <remarks/>
        public decimal nettoarossz {
            get {
                return this.nettoarosszField;
            }
            set {
                this.nettoarosszField = value;
            }
        }
        
        /// <remarks/>
        public decimal afaertekossz {
            get {
                return this.afaertekosszField;
            }
            set {
                this.afaertekosszField = value;
            }
        }
        
        /// <remarks/>
        public decimal bruttoarossz {
            get {
                return this.bruttoarosszField;
            }
            set {
                this.bruttoarosszField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class afarovat_tipus {
        
        private decimal nettoarField;
        
        private decimal adokulcsField;
        
        private decimal adoertekField;
        
        private decimal bruttoarField;
        
        /// <remarks/>
        public decimal nettoar {
            get {
                return this.nettoarField;
            }
            set {
                this.nettoarField = value;
            }
        }
        
        /// <remarks/>
        public decimal adokulcs {
            get {
                return this.adokulcsField;
            }
            set {
                this.adokulcsField = value;
            }
        }
        
        /// <remarks/>
        public decimal adoertek {
            get {
                return this.adoertekField;
            }
            set {
                this.adoertekField = value;
            }
        }
        
        /// <remarks/>
        public decimal bruttoar {
            get {
                return this.bruttoarField;
            }
            set {
                this.bruttoarField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.nav.gov.hu/2013/szamla")]
    public class termek_szolgaltatas_tetelek_tipus {
        
        private string termeknevField;
        
        private string besorszamField;
        
        private decimal mennyField;
        
        private string mertekegysField;
        
        private decimal nettoarField;
        
        private decimal nettoegysarField;
        
        private decimal adokulcsField;
        
        private decimal adoertekField;
        
        private decimal bruttoarField;
        
        /// <remarks/>
        public string termeknev {
            get {
                return this.termeknevField;
            }
            set {
                this.termeknevField = value;
            }
        }
        
        /// <remarks/>
        public string besorszam {
            get {
                return this.besorszamField;
            }
            set {
                this.besorszamField = value;
            }
        }
        
        /// <remarks/>
        public decimal menny {
            get {
                return this.mennyField;
            }
            set {
                this.mennyField = value;
            }
        }
        
        /// <remarks/>
        public string mertekegys {
            get {
                return this.mertekegysField;
            }
            set {
                this.mertekegysField = value;
            }
        }
        
        /// <remarks/>
        public decimal nettoar {
            get {
                return this.nettoarField;
            }
            set {
                this.nettoarField = value;
            }
        }
        
        /// <remarks/>
        public decimal nettoegysar {
            get {
                return this.nettoegysarField;
            }
            set {
                this.nettoegysarField = value;
            }
        }
        
        /// <remarks/>
        public decimal adokulcs {
            get {
                return this.adokulcsField;
            }
            set {
                this.adokulcsField = value;
            }
        }
        
        /// <remarks/>
        public decimal adoertek {
            get {
                return this.adoertekField;
            }
            set {
                this.adoertekField = value;
            }
        }
        
        /// <remarks/>
        public decimal bruttoar {
            get {
                return this.bruttoarField;
            }
            set {
                this.bruttoarField = value;
            }
        }
    }
}
