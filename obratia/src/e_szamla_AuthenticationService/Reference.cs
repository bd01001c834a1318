namespace obratia.e_szamla_AuthenticationService {
    // Messages and client of the AuthenticationService contract (StartupSupport/Deklaraciok.cs).
    // The callers show only the first two element names of startSession; the other three follow
    // the meaning of the values e_szamla.SessionStart passes.

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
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
    [System.ServiceModel.MessageContractAttribute(WrapperName="startSession", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class startSessionRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string username;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        public string password;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=2)]
        public string token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=3)]
        public string appname;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=4)]
        public string appversion;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="startSessionResponse", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class startSessionResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="endSession", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class endSessionRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="endSessionResponse", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class endSessionResponse {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AuthenticationServiceClient : System.ServiceModel.ClientBase<AuthenticationService>, AuthenticationService {
        
        public AuthenticationServiceClient() {
        }
        
        public AuthenticationServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AuthenticationServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AuthenticationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AuthenticationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        startSessionResponse AuthenticationService.startSession(startSessionRequest request) {
            return base.Channel.startSession(request);
        }
        
        public string startSession(string username, string password, string token, string appname, string appversion) {
            startSessionRequest inValue = new startSessionRequest();
            inValue.username = username;
            inValue.password = password;
            inValue.token = token;
            inValue.appname = appname;
            inValue.appversion = appversion;
            startSessionResponse retVal = ((AuthenticationService)(this)).startSession(inValue);
            return retVal.sessionid;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        endSessionResponse AuthenticationService.endSession(endSessionRequest request) {
            return base.Channel.endSession(request);
        }
        
        public void endSession(string sessionid) {
            endSessionRequest inValue = new endSessionRequest();
            inValue.sessionid = sessionid;
            endSessionResponse retVal = ((AuthenticationService)(this)).endSession(inValue);
        }
    }
}
