/*
 * Defines the xmlset data contract exchanged with a WCF service: nine data members, each a
 * property backed by a private field, plus a slot for extension data. Reading a property returns
 * its field. Assigning a property stores the value and raises PropertyChanged with the property's
 * name, but only when the new value counts as different, so bound views refresh without redundant
 * notifications. The extension data keeps XML members this type does not declare, so an instance
 * received from the service and sent back still carries them.
 */
namespace obratia.TavnyomtatasServiceReference {

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="xmlset", Namespace="http://schemas.datacontract.org/2004/07/")]
    public class xmlset : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Marked NonSerialized so field-based formatters leave out the store of unknown members;
        /// DataContractSerializer fills and reads it through ExtensionData instead.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::System.Nullable<int> cegidField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ipField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::System.Nullable<global::System.DateTime> lastdownField;
        
        /// <summary>
        /// Unlike lastdown this is not nullable, so an unset value is DateTime.MinValue. That value
        /// is still written out, because data members emit default values unless told otherwise.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime postedField;
        
        /// <summary>
        /// A byte, so values run from 0 to 255; it stays 0 until assigned or read from a message,
        /// and the same holds for status.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte posttypeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte statusField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string urlField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string xmladatField;
        
        /// <summary>
        /// Stays Guid.Empty until assigned or read from a message.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid xmlsetidField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<int> cegid {
            get {
                return this.cegidField;
            }
            set {
                // Nullable Equals treats two nulls as equal, so assigning null over null raises
                // nothing, while changing null to 5 does raise the event.
                if ((this.cegidField.Equals(value) != true)) {
                    this.cegidField = value;
                    this.RaisePropertyChanged("cegid");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ip {
            get {
                return this.ipField;
            }
            set {
                // Compares references, not string content: assigning an equal string held in a
                // different instance still raises the event, while assigning the same instance, or
                // null over null, does not. The url and xmladat setters behave the same way.
                if ((object.ReferenceEquals(this.ipField, value) != true)) {
                    this.ipField = value;
                    this.RaisePropertyChanged("ip");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<System.DateTime> lastdown {
            get {
                return this.lastdownField;
            }
            set {
                if ((this.lastdownField.Equals(value) != true)) {
                    this.lastdownField = value;
                    this.RaisePropertyChanged("lastdown");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime posted {
            get {
                return this.postedField;
            }
            set {
                if ((this.postedField.Equals(value) != true)) {
                    this.postedField = value;
                    this.RaisePropertyChanged("posted");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte posttype {
            get {
                return this.posttypeField;
            }
            set {
                if ((this.posttypeField.Equals(value) != true)) {
                    this.posttypeField = value;
                    this.RaisePropertyChanged("posttype");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte status {
            get {
                return this.statusField;
            }
            set {
                if ((this.statusField.Equals(value) != true)) {
                    this.statusField = value;
                    this.RaisePropertyChanged("status");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string url {
            get {
                return this.urlField;
            }
            set {
                if ((object.ReferenceEquals(this.urlField, value) != true)) {
                    this.urlField = value;
                    this.RaisePropertyChanged("url");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string xmladat {
            get {
                return this.xmladatField;
            }
            set {
                if ((object.ReferenceEquals(this.xmladatField, value) != true)) {
                    this.xmladatField = value;
                    this.RaisePropertyChanged("xmladat");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid xmlsetid {
            get {
                return this.xmlsetidField;
            }
            set {
                if ((this.xmlsetidField.Equals(value) != true)) {
                    this.xmlsetidField = value;
                    this.RaisePropertyChanged("xmlsetid");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so derived types can raise the event too. The handler is copied to a local
        /// first, so a subscriber removed on another thread between the null check and the call
        /// cannot cause a NullReferenceException.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
