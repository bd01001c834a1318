#pragma warning disable 1591

namespace obratia.e_szamla_InvoiceService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getInvoices", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class getInvoicesRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        public string type;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("status")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=2)]
        public string[] status;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("date-from", DataType="date")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=3)]
        public System.DateTime datefrom;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("date-to", DataType="date")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=4)]
        public System.DateTime dateto;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=5)]
        public string partner;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=6)]
        public int authenticated;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=7)]
        public int processed;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=8)]
        public int pro_forma;
        
        /// <remarks/>
        public getInvoicesRequest() {
        }
        
        /// <remarks/>
        public getInvoicesRequest(string sessionid, string type, string[] status, System.DateTime datefrom, System.DateTime dateto, string partner, int authenticated, int processed, int pro_forma) {
            this.sessionid = sessionid;
            this.type = type;
            this.status = status;
            this.datefrom = datefrom;
            this.dateto = dateto;
            this.partner = partner;
            this.authenticated = authenticated;
            this.processed = processed;
            this.pro_forma = pro_forma;
        }
    }
}

#pragma warning restore 1591
