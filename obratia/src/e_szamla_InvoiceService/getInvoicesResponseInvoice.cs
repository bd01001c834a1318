#pragma warning disable 1591

namespace obratia.e_szamla_InvoiceService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-szamla.hu/e-szamla/1.0")]
    public class getInvoicesResponseInvoice : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string invoicenumberField;
        
        private string partnerField;
        
        private string customer_nameField;
        
        private string payment_typeField;
        
        private string fulfillment_dateField;
        
        private string net_amountField;
        
        private string vat_amountField;
        
        private string gross_amountField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("invoice-number", Order=0)]
        public string invoicenumber {
            get {
                return this.invoicenumberField;
            }
            set {
                this.invoicenumberField = value;
                this.RaisePropertyChanged("invoicenumber");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string partner {
            get {
                return this.partnerField;
            }
            set {
                this.partnerField = value;
                this.RaisePropertyChanged("partner");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string customer_name {
            get {
                return this.customer_nameField;
            }
            set {
                this.customer_nameField = value;
                this.RaisePropertyChanged("customer_name");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string payment_type {
            get {
                return this.payment_typeField;
            }
            set {
                this.payment_typeField = value;
                this.RaisePropertyChanged("payment_type");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string fulfillment_date {
            get {
                return this.fulfillment_dateField;
            }
            set {
                this.fulfillment_dateField = value;
                this.RaisePropertyChanged("fulfillment_date");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string net_amount {
            get {
                return this.net_amountField;
            }
            set {
                this.net_amountField = value;
                this.RaisePropertyChanged("net_amount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string vat_amount {
            get {
                return this.vat_amountField;
            }
            set {
                this.vat_amountField = value;
                this.RaisePropertyChanged("vat_amount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string gross_amount {
            get {
                return this.gross_amountField;
            }
            set {
                this.gross_amountField = value;
                this.RaisePropertyChanged("gross_amount");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

#pragma warning restore 1591
