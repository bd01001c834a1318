/*
 * Holds the message types for calls to an invoice service: request types for uploadInvoice,
 * setStatus, unsetStatus and getStatus, response types for the first three, and a fault body type.
 * Each request and response is a wrapped message contract: its public fields become child elements
 * of a wrapper element named after the operation, written in ascending Order. XmlElement
 * attributes rename invoicenumber to invoice-number on the wire and mark byte arrays as
 * base64Binary. The response types declare no members, so a reply puts nothing into the object.
 */
namespace obratia.e_szamla_InvoiceService {

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-szamla.hu/e-szamla/1.0")]
    public class faultResponse : object, global::System.ComponentModel.INotifyPropertyChanged {
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Copies the handler to a local before the null check, so an unsubscribe on another thread
        /// in between cannot lead to invoking null.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="uploadInvoice", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class uploadInvoiceRequest {
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        public string partner;
        
        /// <summary>
        /// Sent as base64 text, which grows the payload by a third: a 3,000-byte document becomes
        /// 4,000 characters. The same holds for meta, pdf and each attachment content.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=2)]
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] xml;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=3)]
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] meta;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=4)]
        public int displayable;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=5)]
        public int accomplished;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=6)]
        public int pro_forma;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=7)]
        public int notify;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=8)]
        public string pid;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=9)]
        public string other_emails;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=10)]
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] pdf;
        
        /// <summary>
        /// Attachments come as three fixed filename/content pairs at consecutive Order values
        /// (11–12, 13–14, 15–16). There is no list, so a fourth file has no slot.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=11)]
        public string attachment1_filename;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=12)]
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] attachment1_content;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=13)]
        public string attachment2_filename;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=14)]
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] attachment2_content;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=15)]
        public string attachment3_filename;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=16)]
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] attachment3_content;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=17)]
        public int embed;
        
        /// <summary>
        /// Lets the serializer, or code that fills fields one at a time, create an instance; ints
        /// start at 0 and references at null.
        /// </summary>
        public uploadInvoiceRequest() {
        }
        
        /// <summary>
        /// Parameters follow the same sequence as the Order values, so positional calls must match
        /// it exactly. Several adjacent parameters share a type (four ints in a row, strings and
        /// byte arrays), so a swapped argument still compiles. Arrays are stored by reference and
        /// not copied, so changing a caller's array before the message is sent changes what is
        /// sent.
        /// </summary>
        public uploadInvoiceRequest(string sessionid, string partner, byte[] xml, byte[] meta, int displayable, int accomplished, int pro_forma, int notify, string pid, string other_emails, byte[] pdf, string attachment1_filename, byte[] attachment1_content, string attachment2_filename, byte[] attachment2_content, string attachment3_filename, byte[] attachment3_content, int embed) {
            this.sessionid = sessionid;
            this.partner = partner;
            this.xml = xml;
            this.meta = meta;
            this.displayable = displayable;
            this.accomplished = accomplished;
            this.pro_forma = pro_forma;
            this.notify = notify;
            this.pid = pid;
            this.other_emails = other_emails;
            this.pdf = pdf;
            this.attachment1_filename = attachment1_filename;
            this.attachment1_content = attachment1_content;
            this.attachment2_filename = attachment2_filename;
            this.attachment2_content = attachment2_content;
            this.attachment3_filename = attachment3_filename;
            this.attachment3_content = attachment3_content;
            this.embed = embed;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="uploadInvoiceResponse", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class uploadInvoiceResponse {
        
        public uploadInvoiceResponse() {
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="setStatus", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class setStatusRequest {
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
        
        /// <summary>
        /// XmlElement sets the element name because a hyphen cannot appear in a C# identifier;
        /// renaming the field leaves the wire name unchanged.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        [global::System.Xml.Serialization.XmlElementAttribute("invoice-number")]
        public string invoicenumber;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=2)]
        public string status;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=3)]
        public int pro_forma;
        
        public setStatusRequest() {
        }
        
        /// <summary>
        /// Assigns the four fields in Order sequence; status is taken as any string, with no check
        /// against a set of values.
        /// </summary>
        public setStatusRequest(string sessionid, string invoicenumber, string status, int pro_forma) {
            this.sessionid = sessionid;
            this.invoicenumber = invoicenumber;
            this.status = status;
            this.pro_forma = pro_forma;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="setStatusResponse", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class setStatusResponse {
        
        public setStatusResponse() {
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="unsetStatus", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class unsetStatusRequest {
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        [global::System.Xml.Serialization.XmlElementAttribute("invoice-number")]
        public string invoicenumber;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=2)]
        public string status;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=3)]
        public int pro_forma;
        
        public unsetStatusRequest() {
        }
        
        public unsetStatusRequest(string sessionid, string invoicenumber, string status, int pro_forma) {
            this.sessionid = sessionid;
            this.invoicenumber = invoicenumber;
            this.status = status;
            this.pro_forma = pro_forma;
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="unsetStatusResponse", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class unsetStatusResponse {
        
        public unsetStatusResponse() {
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getStatus", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class getStatusRequest {
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
        
        [global::System.Xml.Serialization.XmlElementAttribute("invoice-number")]
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        public string invoicenumber;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=2)]
        public string partner;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=3)]
        public int pro_forma;
        
        public getStatusRequest() {
        }
        
        /// <summary>
        /// Argument order follows the Order values: session id, invoice number, partner, pro_forma.
        /// The first three are all strings, so swapping any of them still compiles.
        /// </summary>
        public getStatusRequest(string sessionid, string invoicenumber, string partner, int pro_forma) {
            this.sessionid = sessionid;
            this.invoicenumber = invoicenumber;
            this.partner = partner;
            this.pro_forma = pro_forma;
        }
    }
}
