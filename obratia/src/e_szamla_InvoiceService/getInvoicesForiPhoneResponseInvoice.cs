#pragma warning disable 1591

namespace obratia.e_szamla_InvoiceService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-szamla.hu/e-szamla/1.0")]
    public class getInvoicesForiPhoneResponseInvoice : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string invoicenumberField;
        
        private string partnernameField;
        
        private int amountField;
        
        private string currencyField;
        
        private System.DateTime createdField;
        
        private System.DateTime promptField;
        
        private string simplestatusField;
        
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
        [System.Xml.Serialization.XmlElementAttribute("partner-name", Order=1)]
        public string partnername {
            get {
                return this.partnernameField;
            }
            set {
                this.partnernameField = value;
                this.RaisePropertyChanged("partnername");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
                this.RaisePropertyChanged("currency");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Order=4)]
        public System.DateTime created {
            get {
                return this.createdField;
            }
            set {
                this.createdField = value;
                this.RaisePropertyChanged("created");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Order=5)]
        public System.DateTime prompt {
            get {
                return this.promptField;
            }
            set {
                this.promptField = value;
                this.RaisePropertyChanged("prompt");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("simple-status", Order=6)]
        public string simplestatus {
            get {
                return this.simplestatusField;
            }
            set {
                this.simplestatusField = value;
                this.RaisePropertyChanged("simplestatus");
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
