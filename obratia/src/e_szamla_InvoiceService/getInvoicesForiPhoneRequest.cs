#pragma warning disable 1591

namespace obratia.e_szamla_InvoiceService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getInvoicesForiPhone", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class getInvoicesForiPhoneRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        public string type;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("simple-status")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=2)]
        public string simplestatus;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=3)]
        public int limit;
        
        /// <remarks/>
        public getInvoicesForiPhoneRequest() {
        }
        
        /// <remarks/>
        public getInvoicesForiPhoneRequest(string sessionid, string type, string simplestatus, int limit) {
            this.sessionid = sessionid;
            this.type = type;
            this.simplestatus = simplestatus;
            this.limit = limit;
        }
    }
}

#pragma warning restore 1591
