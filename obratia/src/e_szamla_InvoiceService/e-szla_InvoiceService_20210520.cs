namespace obratia.e_szamla_InvoiceService {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-szamla.hu/e-szamla/1.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class getTicketPaymentsResponsePayment : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string partnerField;
        
        private string invoicenumberField;
        
        private int amountField;
        
        private System.DateTime dateField;
        
        private int issuer_idField;
        
        private string cardnumberField;
        
        private string card_idField;
        
        private string transactionidField;
        
        private string transactioncodeField;
        
        private string transactiontextField;
        
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string partner {
            get {
                return this.partnerField;
            }
            set {
                this.partnerField = value;
                this.RaisePropertyChanged("partner");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("invoice-number", Order=1)]
        public string invoicenumber {
            get {
                return this.invoicenumberField;
            }
            set {
                this.invoicenumberField = value;
                this.RaisePropertyChanged("invoicenumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
                this.RaisePropertyChanged("amount");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Order=3)]
        public System.DateTime date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
                this.RaisePropertyChanged("date");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int issuer_id {
            get {
                return this.issuer_idField;
            }
            set {
                this.issuer_idField = value;
                this.RaisePropertyChanged("issuer_id");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string cardnumber {
            get {
                return this.cardnumberField;
            }
            set {
                this.cardnumberField = value;
                this.RaisePropertyChanged("cardnumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string card_id {
            get {
                return this.card_idField;
            }
            set {
                this.card_idField = value;
                this.RaisePropertyChanged("card_id");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("transaction-id", Order=7)]
        public string transactionid {
            get {
                return this.transactionidField;
            }
            set {
                this.transactionidField = value;
                this.RaisePropertyChanged("transactionid");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("transaction-code", Order=8)]
        public string transactioncode {
            get {
                return this.transactioncodeField;
            }
            set {
                this.transactioncodeField = value;
                this.RaisePropertyChanged("transactioncode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("transaction-text", Order=9)]
        public string transactiontext {
            get {
                return this.transactiontextField;
            }
            set {
                this.transactiontextField = value;
                this.RaisePropertyChanged("transactiontext");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add {
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, value2, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, value2, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public getTicketPaymentsResponsePayment() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="getOnlinePayments", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class getOnlinePaymentsRequest {
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        [XmlElement(DataType="date")]
        public System.DateTime from;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=2)]
        [XmlElement(DataType="date")]
        public System.DateTime until;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=3)]
        public string partner;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=4)]
        [XmlElement("invoice-number")]
        public string invoicenumber;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=5)]
        [XmlElement("transaction-result")]
        public string transactionresult;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public getOnlinePaymentsRequest() {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public getOnlinePaymentsRequest(string sessionid, System.DateTime from, System.DateTime until, string partner, string invoicenumber, string transactionresult) {
            this.sessionid = sessionid;
            this.from = from;
            this.until = until;
            this.partner = partner;
            this.invoicenumber = invoicenumber;
            this.transactionresult = transactionresult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="getOnlinePaymentsResponse", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class getOnlinePaymentsResponse {
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        [XmlElement("payment")]
        public getOnlinePaymentsResponsePayment[] payment;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public getOnlinePaymentsResponse() {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public getOnlinePaymentsResponse(getOnlinePaymentsResponsePayment[] payment) {
            this.payment = payment;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="getTicketPayments", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class getTicketPaymentsRequest {
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        [XmlElement(DataType="date")]
        public System.DateTime from;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=2)]
        [XmlElement(DataType="date")]
        public System.DateTime until;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=3)]
        public string partner;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=4)]
        [XmlElement("invoice-number")]
        public string invoicenumber;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=5)]
        [XmlElement("transaction-result")]
        public string transactionresult;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public getTicketPaymentsRequest() {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public getTicketPaymentsRequest(string sessionid, System.DateTime from, System.DateTime until, string partner, string invoicenumber, string transactionresult) {
            this.sessionid = sessionid;
            this.from = from;
            this.until = until;
            this.partner = partner;
            this.invoicenumber = invoicenumber;
            this.transactionresult = transactionresult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="getTicketPaymentsResponse", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class getTicketPaymentsResponse {
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        [XmlElement("payment")]
        public getTicketPaymentsResponsePayment[] payment;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public getTicketPaymentsResponse() {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public getTicketPaymentsResponse(getTicketPaymentsResponsePayment[] payment) {
            this.payment = payment;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="createSignedPDF", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class createSignedPDFRequest {
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        [XmlElement("invoice-number")]
        public string invoicenumber;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=2)]
        [XmlElement("return-pdf")]
        public int returnpdf;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=3)]
        public int notify;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public createSignedPDFRequest() {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public createSignedPDFRequest(string sessionid, string invoicenumber, int returnpdf, int notify) {
            this.sessionid = sessionid;
            this.invoicenumber = invoicenumber;
            this.returnpdf = returnpdf;
            this.notify = notify;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="createSignedPDFResponse", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class createSignedPDFResponse {
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        [XmlElement(DataType="base64Binary")]
        public byte[] content;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public createSignedPDFResponse() {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public createSignedPDFResponse(byte[] content) {
            this.content = content;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="previewPDF", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class previewPDFRequest {
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        public string partner;
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=2)]
        [XmlElement(DataType="base64Binary")]
        public byte[] xml;

        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=3)]
        [XmlElement(DataType="base64Binary")]
        public byte[] meta;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=4)]
        public int pro_forma;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public previewPDFRequest() {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public previewPDFRequest(string sessionid, string partner, byte[] xml, byte[] meta, int pro_forma) {
            this.sessionid = sessionid;
            this.partner = partner;
            this.xml = xml;
            this.meta = meta;
            this.pro_forma = pro_forma;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="previewPDFResponse", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class previewPDFResponse {
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        [XmlElement(DataType="base64Binary")]
        public byte[] content;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public previewPDFResponse() {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public previewPDFResponse(byte[] content) {
            this.content = content;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="getDirectLink", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class getDirectLinkRequest {
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        [XmlElement("invoice-number")]
        public string invoicenumber;
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=2)]
        public string partner;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public getDirectLinkRequest() {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public getDirectLinkRequest(string sessionid, string invoicenumber, string partner) {
            this.sessionid = sessionid;
            this.invoicenumber = invoicenumber;
            this.partner = partner;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="getDirectLinkResponse", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class getDirectLinkResponse {
        
        [MessageBodyMember(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string url;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public getDirectLinkResponse() {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public getDirectLinkResponse(string url) {
            this.url = url;
        }
    }
}
