namespace obratia.webstore {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum cikkekCikkCikk_alapTermekidKodtip {
        
        /// <remarks/>
        kulso1,
        
        /// <remarks/>
        kulso2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum cikkekCikkCikk_alapTermekidTermek {
        
        /// <remarks/>
        Y,
        
        /// <remarks/>
        N,
        
        /// <remarks/>
        szf,
        
        /// <remarks/>
        szj,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum cikkekCikkKeregysegKnevAlap {
        
        /// <remarks/>
        Y,
        
        /// <remarks/>
        N,
        
        /// <remarks/>
        igen,
        
        /// <remarks/>
        nem,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum bizonylatFejlecBizonylatinfoBizonylatipuskodMetod {
        
        /// <remarks/>
        normal,
        
        /// <remarks/>
        tavszamla,
        
        /// <remarks/>
        eszamla,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum bizonylatFejlecBizonylatinfoBizonylatipuskodSzamlatipusa {
        
        /// <remarks/>
        belfoldi,
        
        /// <remarks/>
        eu,
        
        /// <remarks/>
        harmadik,
        
        /// <remarks/>
        nincsen,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum bizonylatTetelTermekidKodtipus {
        
        /// <remarks/>
        kulso1,
        
        /// <remarks/>
        kulso2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum bizonylatTetelBesorolasTipus {
        
        /// <remarks/>
        bes1,
        
        /// <remarks/>
        bes2,
    }
}
