namespace obratia.FVService {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadRequest", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class DownloadRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.Nullable<System.DateTime> DateD2;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int Ev;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public int Licenszkod;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public int PrgKod;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string RegkodMd5;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public short Tipus;
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DownloadRequest() {
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DownloadRequest(System.Nullable<System.DateTime> DateD2, int Ev, int Licenszkod, int PrgKod, string RegkodMd5, short Tipus) {
            this.DateD2 = DateD2;
            this.Ev = Ev;
            this.Licenszkod = Licenszkod;
            this.PrgKod = PrgKod;
            this.RegkodMd5 = RegkodMd5;
            this.Tipus = Tipus;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoteFileInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class RemoteFileInfo {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string FileName;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public double Length;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int Status;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.IO.Stream FileByteStream;
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RemoteFileInfo() {
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RemoteFileInfo(string FileName, double Length, int Status, System.IO.Stream FileByteStream) {
            this.FileName = FileName;
            this.Length = Length;
            this.Status = Status;
            this.FileByteStream = FileByteStream;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="FrissitInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class FrissitInfoResponse {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public double Length;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int Status;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public System.DateTime UtolsoFrissitDat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string FrissitesSzoveg;
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FrissitInfoResponse() {
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FrissitInfoResponse(double Length, int Status, System.DateTime UtolsoFrissitDat, string FrissitesSzoveg) {
            this.Length = Length;
            this.Status = Status;
            this.UtolsoFrissitDat = UtolsoFrissitDat;
            this.FrissitesSzoveg = FrissitesSzoveg;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class FVServiceClient : System.ServiceModel.ClientBase<IFVService>, IFVService {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FVServiceClient() {
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FVServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FVServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FVServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FVServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoteFileInfo IFVService.DownloadFile(DownloadRequest request) {
            return base.Channel.DownloadFile(request);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string DownloadFile(System.Nullable<System.DateTime> DateD2, int Ev, int Licenszkod, int PrgKod, string RegkodMd5, short Tipus, out double Length, out int Status, out System.IO.Stream FileByteStream) {
            DownloadRequest inValue = new DownloadRequest();
            inValue.DateD2 = DateD2;
            inValue.Ev = Ev;
            inValue.Licenszkod = Licenszkod;
            inValue.PrgKod = PrgKod;
            inValue.RegkodMd5 = RegkodMd5;
            inValue.Tipus = Tipus;
            RemoteFileInfo retVal = ((IFVService)(this)).DownloadFile(inValue);
            Length = retVal.Length;
            Status = retVal.Status;
            FileByteStream = retVal.FileByteStream;
            return retVal.FileName;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FrissitInfoResponse IFVService.FrissitInfo(DownloadRequest request) {
            return base.Channel.FrissitInfo(request);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double FrissitInfo(System.Nullable<System.DateTime> DateD2, int Ev, int Licenszkod, int PrgKod, string RegkodMd5, short Tipus, out int Status, out System.DateTime UtolsoFrissitDat, out string FrissitesSzoveg) {
            DownloadRequest inValue = new DownloadRequest();
            inValue.DateD2 = DateD2;
            inValue.Ev = Ev;
            inValue.Licenszkod = Licenszkod;
            inValue.PrgKod = PrgKod;
            inValue.RegkodMd5 = RegkodMd5;
            inValue.Tipus = Tipus;
            FrissitInfoResponse retVal = ((IFVService)(this)).FrissitInfo(inValue);
            Status = retVal.Status;
            UtolsoFrissitDat = retVal.UtolsoFrissitDat;
            FrissitesSzoveg = retVal.FrissitesSzoveg;
            return retVal.Length;
        }
    }
}
