namespace obratia.e_szamla_AdministrationService {

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.e-szamla.hu/e-szamla/1.0")]
    public class faultResponse : object, System.ComponentModel.INotifyPropertyChanged {
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="registerCustomer", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class registerCustomerRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        public string name;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=2)]
        public string email;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("tax-number")]
        public string taxnumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=4)]
        public string password;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=5)]
        public string locale;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=6)]
        public int notify;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=7)]
        public string mail_template;
        
        public registerCustomerRequest() {
        }
        
        public registerCustomerRequest(string sessionid, string name, string email, string taxnumber, string password, string locale, int notify, string mail_template) {
            this.sessionid = sessionid;
            this.name = name;
            this.email = email;
            this.taxnumber = taxnumber;
            this.password = password;
            this.locale = locale;
            this.notify = notify;
            this.mail_template = mail_template;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="registerCustomerResponse", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class registerCustomerResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string username;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        public string password;
        
        public registerCustomerResponse() {
        }
        
        public registerCustomerResponse(string username, string password) {
            this.username = username;
            this.password = password;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AdministrationServiceClient : System.ServiceModel.ClientBase<AdministrationService>, AdministrationService {
        
        public AdministrationServiceClient() {
        }
        
        public AdministrationServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AdministrationServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AdministrationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AdministrationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void changePassword(string sessionid, string username, string oldpassword, string newpassword) {
            base.Channel.changePassword(sessionid, username, oldpassword, newpassword);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        registerCustomerResponse AdministrationService.registerCustomer(registerCustomerRequest request) {
            return base.Channel.registerCustomer(request);
        }
        
        public string registerCustomer(string sessionid, string name, string email, string taxnumber, ref string password, string locale, int notify, string mail_template) {
            registerCustomerRequest inValue = new registerCustomerRequest();
            inValue.sessionid = sessionid;
            inValue.name = name;
            inValue.email = email;
            inValue.taxnumber = taxnumber;
            inValue.password = password;
            inValue.locale = locale;
            inValue.notify = notify;
            inValue.mail_template = mail_template;
            registerCustomerResponse retVal = ((AdministrationService)(this)).registerCustomer(inValue);
            password = retVal.password;
            return retVal.username;
        }
        
        public void registeriPhone(string sessionid, string token) {
            base.Channel.registeriPhone(sessionid, token);
        }
    }
}
