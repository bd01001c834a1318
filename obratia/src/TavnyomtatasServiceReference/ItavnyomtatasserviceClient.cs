namespace obratia.TavnyomtatasServiceReference {
    // Client of the Itavnyomtatasservice contract (StartupSupport/Deklaraciok.cs).
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ItavnyomtatasserviceClient : System.ServiceModel.ClientBase<Itavnyomtatasservice>, Itavnyomtatasservice {
        
        public ItavnyomtatasserviceClient() {
        }
        
        public ItavnyomtatasserviceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ItavnyomtatasserviceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ItavnyomtatasserviceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ItavnyomtatasserviceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool AutheticationSevice(out string respxml, string cd, string un, string up, string mid, string data) {
            return base.Channel.AutheticationSevice(out respxml, cd, un, up, mid, data);
        }
        
        public bool PicturePostSevice(out string respxml, string cd, string un, string up, string mid, string data) {
            return base.Channel.PicturePostSevice(out respxml, cd, un, up, mid, data);
        }
        
        public bool PrxmlPostSevice(out string respxml, string cd, string un, string up, string mid, string data, string prxml) {
            return base.Channel.PrxmlPostSevice(out respxml, cd, un, up, mid, data, prxml);
        }
        
        public bool StatusSevice(out string respxml, string cd, string un, string up, string mid, string data) {
            return base.Channel.StatusSevice(out respxml, cd, un, up, mid, data);
        }
        
        public bool DocPostSevice(out string respxml, string cd, string un, string up, string data, string t) {
            return base.Channel.DocPostSevice(out respxml, cd, un, up, data, t);
        }
        
        public bool DocGetSevice(out string respxml, string cd, string un, string up, string t) {
            return base.Channel.DocGetSevice(out respxml, cd, un, up, t);
        }
        
        public System.Collections.ObjectModel.ObservableCollection<xmlset> InvoicesGetSevice(string cd, string un, string up, string mid, string data) {
            return base.Channel.InvoicesGetSevice(cd, un, up, mid, data);
        }
        
        public bool InvoicesDeleteSevice(string cd, string un, string up, string mid, string data) {
            return base.Channel.InvoicesDeleteSevice(cd, un, up, mid, data);
        }
    }
}
