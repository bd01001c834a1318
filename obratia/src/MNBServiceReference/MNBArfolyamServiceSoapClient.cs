namespace obratia.MNBServiceReference {


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MNBArfolyamServiceSoapClient : System.ServiceModel.ClientBase<MNBArfolyamServiceSoap>, MNBArfolyamServiceSoap {
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MNBArfolyamServiceSoapClient() {
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MNBArfolyamServiceSoapClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MNBArfolyamServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MNBArfolyamServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MNBArfolyamServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCurrenciesResponse MNBArfolyamServiceSoap.GetCurrencies(GetCurrenciesRequest request) {
            return base.Channel.GetCurrencies(request);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetCurrenciesResponseBody GetCurrencies(GetCurrenciesRequestBody GetCurrencies1) {
            GetCurrenciesRequest inValue = new GetCurrenciesRequest();
            inValue.GetCurrencies = GetCurrencies1;
            GetCurrenciesResponse retVal = ((MNBArfolyamServiceSoap)(this)).GetCurrencies(inValue);
            return retVal.GetCurrenciesResponse1;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetCurrenciesResponse> MNBArfolyamServiceSoap.GetCurrenciesAsync(GetCurrenciesRequest request) {
            return base.Channel.GetCurrenciesAsync(request);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Threading.Tasks.Task<GetCurrenciesResponse> GetCurrenciesAsync(GetCurrenciesRequestBody GetCurrencies) {
            GetCurrenciesRequest inValue = new GetCurrenciesRequest();
            inValue.GetCurrencies = GetCurrencies;
            return ((MNBArfolyamServiceSoap)(this)).GetCurrenciesAsync(inValue);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCurrencyUnitsResponse MNBArfolyamServiceSoap.GetCurrencyUnits(GetCurrencyUnitsRequest request) {
            return base.Channel.GetCurrencyUnits(request);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetCurrencyUnitsResponseBody GetCurrencyUnits(GetCurrencyUnitsRequestBody GetCurrencyUnits1) {
            GetCurrencyUnitsRequest inValue = new GetCurrencyUnitsRequest();
            inValue.GetCurrencyUnits = GetCurrencyUnits1;
            GetCurrencyUnitsResponse retVal = ((MNBArfolyamServiceSoap)(this)).GetCurrencyUnits(inValue);
            return retVal.GetCurrencyUnitsResponse1;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetCurrencyUnitsResponse> MNBArfolyamServiceSoap.GetCurrencyUnitsAsync(GetCurrencyUnitsRequest request) {
            return base.Channel.GetCurrencyUnitsAsync(request);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Threading.Tasks.Task<GetCurrencyUnitsResponse> GetCurrencyUnitsAsync(GetCurrencyUnitsRequestBody GetCurrencyUnits) {
            GetCurrencyUnitsRequest inValue = new GetCurrencyUnitsRequest();
            inValue.GetCurrencyUnits = GetCurrencyUnits;
            return ((MNBArfolyamServiceSoap)(this)).GetCurrencyUnitsAsync(inValue);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCurrentExchangeRatesResponse MNBArfolyamServiceSoap.GetCurrentExchangeRates(GetCurrentExchangeRatesRequest request) {
            return base.Channel.GetCurrentExchangeRates(request);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetCurrentExchangeRatesResponseBody GetCurrentExchangeRates(GetCurrentExchangeRatesRequestBody GetCurrentExchangeRates1) {
            GetCurrentExchangeRatesRequest inValue = new GetCurrentExchangeRatesRequest();
            inValue.GetCurrentExchangeRates = GetCurrentExchangeRates1;
            GetCurrentExchangeRatesResponse retVal = ((MNBArfolyamServiceSoap)(this)).GetCurrentExchangeRates(inValue);
            return retVal.GetCurrentExchangeRatesResponse1;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetCurrentExchangeRatesResponse> MNBArfolyamServiceSoap.GetCurrentExchangeRatesAsync(GetCurrentExchangeRatesRequest request) {
            return base.Channel.GetCurrentExchangeRatesAsync(request);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Threading.Tasks.Task<GetCurrentExchangeRatesResponse> GetCurrentExchangeRatesAsync(GetCurrentExchangeRatesRequestBody GetCurrentExchangeRates) {
            GetCurrentExchangeRatesRequest inValue = new GetCurrentExchangeRatesRequest();
            inValue.GetCurrentExchangeRates = GetCurrentExchangeRates;
            return ((MNBArfolyamServiceSoap)(this)).GetCurrentExchangeRatesAsync(inValue);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDateIntervalResponse MNBArfolyamServiceSoap.GetDateInterval(GetDateIntervalRequest request) {
            return base.Channel.GetDateInterval(request);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetDateIntervalResponseBody GetDateInterval(GetDateIntervalRequestBody GetDateInterval1) {
            GetDateIntervalRequest inValue = new GetDateIntervalRequest();
            inValue.GetDateInterval = GetDateInterval1;
            GetDateIntervalResponse retVal = ((MNBArfolyamServiceSoap)(this)).GetDateInterval(inValue);
            return retVal.GetDateIntervalResponse1;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetDateIntervalResponse> MNBArfolyamServiceSoap.GetDateIntervalAsync(GetDateIntervalRequest request) {
            return base.Channel.GetDateIntervalAsync(request);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Threading.Tasks.Task<GetDateIntervalResponse> GetDateIntervalAsync(GetDateIntervalRequestBody GetDateInterval) {
            GetDateIntervalRequest inValue = new GetDateIntervalRequest();
            inValue.GetDateInterval = GetDateInterval;
            return ((MNBArfolyamServiceSoap)(this)).GetDateIntervalAsync(inValue);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetExchangeRatesResponse MNBArfolyamServiceSoap.GetExchangeRates(GetExchangeRatesRequest request) {
            return base.Channel.GetExchangeRates(request);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetExchangeRatesResponseBody GetExchangeRates(GetExchangeRatesRequestBody GetExchangeRates1) {
            GetExchangeRatesRequest inValue = new GetExchangeRatesRequest();
            inValue.GetExchangeRates = GetExchangeRates1;
            GetExchangeRatesResponse retVal = ((MNBArfolyamServiceSoap)(this)).GetExchangeRates(inValue);
            return retVal.GetExchangeRatesResponse1;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetExchangeRatesResponse> MNBArfolyamServiceSoap.GetExchangeRatesAsync(GetExchangeRatesRequest request) {
            return base.Channel.GetExchangeRatesAsync(request);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Threading.Tasks.Task<GetExchangeRatesResponse> GetExchangeRatesAsync(GetExchangeRatesRequestBody GetExchangeRates) {
            GetExchangeRatesRequest inValue = new GetExchangeRatesRequest();
            inValue.GetExchangeRates = GetExchangeRates;
            return ((MNBArfolyamServiceSoap)(this)).GetExchangeRatesAsync(inValue);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetInfoResponse MNBArfolyamServiceSoap.GetInfo(GetInfoRequest request) {
            return base.Channel.GetInfo(request);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetInfoResponseBody GetInfo(GetInfoRequestBody GetInfo1) {
            GetInfoRequest inValue = new GetInfoRequest();
            inValue.GetInfo = GetInfo1;
            GetInfoResponse retVal = ((MNBArfolyamServiceSoap)(this)).GetInfo(inValue);
            return retVal.GetInfoResponse1;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetInfoResponse> MNBArfolyamServiceSoap.GetInfoAsync(GetInfoRequest request) {
            return base.Channel.GetInfoAsync(request);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Threading.Tasks.Task<GetInfoResponse> GetInfoAsync(GetInfoRequestBody GetInfo) {
            GetInfoRequest inValue = new GetInfoRequest();
            inValue.GetInfo = GetInfo;
            return ((MNBArfolyamServiceSoap)(this)).GetInfoAsync(inValue);
        }
    }
}
