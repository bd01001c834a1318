#pragma warning disable 1591

namespace obratia.e_szamla_InvoiceService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getInvoicesForiPhoneResponse", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class getInvoicesForiPhoneResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("invoice")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public obratia.e_szamla_InvoiceService.getInvoicesForiPhoneResponseInvoice[] invoice;
        
        /// <remarks/>
        public getInvoicesForiPhoneResponse() {
        }
        
        /// <remarks/>
        public getInvoicesForiPhoneResponse(obratia.e_szamla_InvoiceService.getInvoicesForiPhoneResponseInvoice[] invoice) {
            this.invoice = invoice;
        }
    }
}

#pragma warning restore 1591
