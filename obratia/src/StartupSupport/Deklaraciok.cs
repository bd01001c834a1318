using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Resources;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
namespace StartupSupport
{
	internal class ModuleGuard
	{
		private static bool initialized;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static ModuleGuard()
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ModuleGuard()
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}
	}
}
namespace obratia
{
	public enum tetState
	{
		tsNormal,
		tsInsert,
		tsModi
	}
	public enum csvCellState
	{
		texNotUsed,
		texInteger,
		texFloat,
		texString,
		texBoolean,
		texDateTime,
		texDate,
		numeric,
		numString,
		integer,
		String,
		Text,
		tsubmissionformat,
		// Flags added to a cell state: a row starting a group, bold and centred text.
		startgroup = 0x100,
		bold = 0x200,
		centralt = 0x400
	}
	public delegate void TwainEventHandler(WpfTwain sender);
	public delegate void TwainTransferReadyHandler(WpfTwain sender, List<ImageSource> imageSources);
}
namespace obratia.FVService
{
	[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[ServiceContract(ConfigurationName = "FVService.IFVService")]
	public interface IFVService
	{
		[OperationContract(Action = "http://tempuri.org/IFVService/DownloadFile", ReplyAction = "http://tempuri.org/IFVService/DownloadFileResponse")]
		RemoteFileInfo DownloadFile(DownloadRequest request);

		[OperationContract(Action = "http://tempuri.org/IFVService/FrissitInfo", ReplyAction = "http://tempuri.org/IFVService/FrissitInfoResponse")]
		FrissitInfoResponse FrissitInfo(DownloadRequest request);
	}
}
namespace obratia.checkvatservice
{
	[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[ServiceContract(Namespace = "urn:ec.europa.eu:taxud:vies:services:checkVat", ConfigurationName = "checkvatservice.checkVatPortType")]
	public interface checkVatPortType
	{
		[OperationContract(Action = "", ReplyAction = "*")]
		checkVatResponse checkVat(checkVatRequest request);

		[OperationContract(Action = "", ReplyAction = "*")]
		Task<checkVatResponse> checkVatAsync(checkVatRequest request);

		[OperationContract(Action = "", ReplyAction = "*")]
		checkVatApproxResponse checkVatApprox(checkVatApproxRequest request);

		[OperationContract(Action = "", ReplyAction = "*")]
		Task<checkVatApproxResponse> checkVatApproxAsync(checkVatApproxRequest request);
	}
}
namespace obratia.e_szamla_AdministrationService
{
	[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[ServiceContract(Namespace = "http://www.e-szamla.hu/e-szamla/1.0", ConfigurationName = "e_szamla_AdministrationService.AdministrationService")]
	public interface AdministrationService
	{
		[OperationContract(Action = "AdministrationService#changePassword", ReplyAction = "*")]
		[XmlSerializerFormat(SupportFaults = true)]
		[FaultContract(typeof(faultResponse), Action = "AdministrationService#changePassword", Name = "faultResponse")]
		void changePassword(string sessionid, string username, string oldpassword, string newpassword);

		[FaultContract(typeof(faultResponse), Action = "AdministrationService#registerCustomer", Name = "faultResponse")]
		[OperationContract(Action = "AdministrationService#registerCustomer", ReplyAction = "*")]
		[XmlSerializerFormat(SupportFaults = true)]
		[return: MessageParameter(Name = "username")]
		registerCustomerResponse registerCustomer(registerCustomerRequest request);

		[XmlSerializerFormat(SupportFaults = true)]
		[FaultContract(typeof(faultResponse), Action = "AdministrationService#registeriPhone", Name = "faultResponse")]
		[OperationContract(Action = "AdministrationService#registeriPhone", ReplyAction = "*")]
		void registeriPhone(string sessionid, string token);
	}
}
namespace obratia.e_szamla_AuthenticationService
{
	[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[ServiceContract(Namespace = "http://www.e-szamla.hu/e-szamla/1.0", ConfigurationName = "e_szamla_AuthenticationService.AuthenticationService")]
	public interface AuthenticationService
	{
		[FaultContract(typeof(faultResponse), Action = "AuthenticationService#startSession", Name = "faultResponse")]
		[OperationContract(Action = "AuthenticationService#startSession", ReplyAction = "*")]
		startSessionResponse startSession(startSessionRequest request);

		[OperationContract(Action = "AuthenticationService#endSession", ReplyAction = "*")]
		[FaultContract(typeof(faultResponse), Action = "AuthenticationService#endSession", Name = "faultResponse")]
		endSessionResponse endSession(endSessionRequest request);
	}
}
namespace obratia.e_szamla_CompanyService
{
	[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[ServiceContract(Namespace = "http://www.e-szamla.hu/e-szamla/1.0", ConfigurationName = "e_szamla_CompanyService.CompanyService")]
	public interface CompanyService
	{
		[XmlSerializerFormat(SupportFaults = true)]
		[FaultContract(typeof(faultResponse), Action = "CompanyService#setCompanyData", Name = "faultResponse")]
		[OperationContract(Action = "CompanyService#setCompanyData", ReplyAction = "*")]
		setCompanyDataResponse setCompanyData(setCompanyDataRequest request);

		[FaultContract(typeof(faultResponse), Action = "CompanyService#getCompanyData", Name = "faultResponse")]
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action = "CompanyService#getCompanyData", ReplyAction = "*")]
		[return: MessageParameter(Name = "taxnumber")]
		getCompanyDataResponse getCompanyData(getCompanyDataRequest request);

		[OperationContract(Action = "CompanyService#searchCompany", ReplyAction = "*")]
		[XmlSerializerFormat(SupportFaults = true)]
		[FaultContract(typeof(faultResponse), Action = "CompanyService#searchCompany", Name = "faultResponse")]
		[return: MessageParameter(Name = "id")]
		searchCompanyResponse searchCompany(searchCompanyRequest request);

		[FaultContract(typeof(faultResponse), Action = "CompanyService#setEmail", Name = "faultResponse")]
		[XmlSerializerFormat(SupportFaults = true)]
		[OperationContract(Action = "CompanyService#setEmail", ReplyAction = "*")]
		void setEmail(string sessionid, string id, string email);
	}
}
namespace obratia.TavnyomtatasServiceReference
{
	[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[ServiceContract(ConfigurationName = "TavnyomtatasServiceReference.Itavnyomtatasservice")]
	public interface Itavnyomtatasservice
	{
		[OperationContract(Action = "http://tempuri.org/Itavnyomtatasservice/AutheticationSevice", ReplyAction = "http://tempuri.org/Itavnyomtatasservice/AutheticationSeviceResponse")]
		bool AutheticationSevice(out string respxml, string cd, string un, string up, string mid, string data);

		[OperationContract(Action = "http://tempuri.org/Itavnyomtatasservice/PicturePostSevice", ReplyAction = "http://tempuri.org/Itavnyomtatasservice/PicturePostSeviceResponse")]
		bool PicturePostSevice(out string respxml, string cd, string un, string up, string mid, string data);

		[OperationContract(Action = "http://tempuri.org/Itavnyomtatasservice/PrxmlPostSevice", ReplyAction = "http://tempuri.org/Itavnyomtatasservice/PrxmlPostSeviceResponse")]
		bool PrxmlPostSevice(out string respxml, string cd, string un, string up, string mid, string data, string prxml);

		[OperationContract(Action = "http://tempuri.org/Itavnyomtatasservice/StatusSevice", ReplyAction = "http://tempuri.org/Itavnyomtatasservice/StatusSeviceResponse")]
		bool StatusSevice(out string respxml, string cd, string un, string up, string mid, string data);

		[OperationContract(Action = "http://tempuri.org/Itavnyomtatasservice/DocPostSevice", ReplyAction = "http://tempuri.org/Itavnyomtatasservice/DocPostSeviceResponse")]
		bool DocPostSevice(out string respxml, string cd, string un, string up, string data, string t);

		[OperationContract(Action = "http://tempuri.org/Itavnyomtatasservice/DocGetSevice", ReplyAction = "http://tempuri.org/Itavnyomtatasservice/DocGetSeviceResponse")]
		bool DocGetSevice(out string respxml, string cd, string un, string up, string t);

		[OperationContract(Action = "http://tempuri.org/Itavnyomtatasservice/InvoicesGetSevice", ReplyAction = "http://tempuri.org/Itavnyomtatasservice/InvoicesGetSeviceResponse")]
		ObservableCollection<xmlset> InvoicesGetSevice(string cd, string un, string up, string mid, string data);

		[OperationContract(Action = "http://tempuri.org/Itavnyomtatasservice/InvoicesDeleteSevice", ReplyAction = "http://tempuri.org/Itavnyomtatasservice/InvoicesDeleteSeviceResponse")]
		bool InvoicesDeleteSevice(string cd, string un, string up, string mid, string data);
	}
}
namespace WordsMatching
{
	public delegate float Similarity(string s1, string s2);
	internal interface ISimilarity
	{
		float GetSimilarity(string string1, string string2);
	}
}
namespace TwainLib
{
	public enum TwainCommand
	{
		Not = -1,
		Null,
		TransferReady,
		CloseRequest,
		CloseOk,
		DeviceEvent
	}
	internal enum TwCap : short
	{
		XferCount = 1,
		ICompression = 256,
		IPixelType = 257,
		IUnits = 258,
		IXferMech = 259
	}
	[Flags]
	internal enum TwDG : short
	{
		Control = 1,
		Image = 2,
		Audio = 4
	}
	internal enum TwOn : short
	{
		Array = 3,
		Enum = 4,
		One = 5,
		Range = 6,
		DontCare = -1
	}
	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	internal struct TwEvent
	{
		public IntPtr EventPtr;

		public short Message;
	}
}
