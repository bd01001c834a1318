#pragma warning disable 1591

namespace obratia.e_szamla_InvoiceService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-szamla.hu/e-szamla/1.0")]
    public class getOnlinePaymentsResponsePayment : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string partnerField;
        
        private string invoicenumberField;
        
        private int amountField;
        
        private System.DateTime dateField;
        
        private string transactionidField;
        
        private string transactioncodeField;
        
        private string transactiontextField;
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("transaction-id", Order=4)]
        public string transactionid {
            get {
                return this.transactionidField;
            }
            set {
                this.transactionidField = value;
                this.RaisePropertyChanged("transactionid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("transaction-code", Order=5)]
        public string transactioncode {
            get {
                return this.transactioncodeField;
            }
            set {
                this.transactioncodeField = value;
                this.RaisePropertyChanged("transactioncode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("transaction-text", Order=6)]
        public string transactiontext {
            get {
                return this.transactiontextField;
            }
            set {
                this.transactiontextField = value;
                this.RaisePropertyChanged("transactiontext");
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
