namespace obratia.e_szamla_CompanyService {
    // Messages and client of the CompanyService contract (StartupSupport/Deklaraciok.cs), with the
    // members e_szamla calls. The getCompanyData fields follow TCompanyData; the last searchCompany
    // element is sent empty by its only caller.

    // No caller sets company data: the message carries no members here.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="setCompanyData", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class setCompanyDataRequest {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="setCompanyDataResponse", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class setCompanyDataResponse {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getCompanyData", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class getCompanyDataRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        public string id;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getCompanyDataResponse", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class getCompanyDataResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("tax-number")]
        public string taxnumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        public string name;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=2)]
        public string short_name;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=3)]
        public string email;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=4)]
        public string phone;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=5)]
        public string fax;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=6)]
        public string account_number;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=7)]
        public string street;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=8)]
        public string street_type;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=9)]
        public string number;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=10)]
        public string building;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=11)]
        public string staircase;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=12)]
        public string floor;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=13)]
        public string door;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=14)]
        public string postal_code;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=15)]
        public string city;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=16)]
        public string country;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="searchCompany", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class searchCompanyRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        public string sessionid;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=1)]
        public string email;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=2)]
        public string name;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("tax-number")]
        public string taxnumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=4)]
        public string filter;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="searchCompanyResponse", WrapperNamespace="http://www.e-szamla.hu/e-szamla/1.0", IsWrapped=true)]
    public class searchCompanyResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("id")]
        public string[] id;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class CompanyServiceClient : System.ServiceModel.ClientBase<CompanyService>, CompanyService {
        
        public CompanyServiceClient() {
        }
        
        public CompanyServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public CompanyServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CompanyServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CompanyServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        setCompanyDataResponse CompanyService.setCompanyData(setCompanyDataRequest request) {
            return base.Channel.setCompanyData(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getCompanyDataResponse CompanyService.getCompanyData(getCompanyDataRequest request) {
            return base.Channel.getCompanyData(request);
        }
        
        public string getCompanyData(string sessionid, string id, out string name, out string short_name, out string email, out string phone, out string fax, out string account_number, out string street, out string street_type, out string number, out string building, out string staircase, out string floor, out string door, out string postal_code, out string city, out string country) {
            getCompanyDataRequest inValue = new getCompanyDataRequest();
            inValue.sessionid = sessionid;
            inValue.id = id;
            getCompanyDataResponse retVal = ((CompanyService)(this)).getCompanyData(inValue);
            name = retVal.name;
            short_name = retVal.short_name;
            email = retVal.email;
            phone = retVal.phone;
            fax = retVal.fax;
            account_number = retVal.account_number;
            street = retVal.street;
            street_type = retVal.street_type;
            number = retVal.number;
            building = retVal.building;
            staircase = retVal.staircase;
            floor = retVal.floor;
            door = retVal.door;
            postal_code = retVal.postal_code;
            city = retVal.city;
            country = retVal.country;
            return retVal.taxnumber;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        searchCompanyResponse CompanyService.searchCompany(searchCompanyRequest request) {
            return base.Channel.searchCompany(request);
        }
        
        public string[] searchCompany(string sessionid, string email, string name, string taxnumber, string filter) {
            searchCompanyRequest inValue = new searchCompanyRequest();
            inValue.sessionid = sessionid;
            inValue.email = email;
            inValue.name = name;
            inValue.taxnumber = taxnumber;
            inValue.filter = filter;
            searchCompanyResponse retVal = ((CompanyService)(this)).searchCompany(inValue);
            return retVal.id;
        }
        
        public void setEmail(string sessionid, string id, string email) {
            base.Channel.setEmail(sessionid, id, email);
        }
    }
}
