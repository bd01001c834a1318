// NAV Online Invoice v3.0 data classes, in the shape xsd.exe gives NAV's public v3.0 schemas
// (invoiceData.xsd, invoiceBase.xsd, invoiceApi.xsd, common.xsd), cut down to the classes,
// members and enum values the program uses. Deviations from the schema the program relies on:
// invoiceDeliveryDate, invoiceAccountingDeliveryDate, paymentDate, exchangeRate,
// cashAccountingIndicator, modifyWithoutMaster, lineNumber and lineNumberReference are strings;
// processingResults.processingResult and taxpayerAddressList.taxpayerAddressItem are single
// objects (the first one sent), invoiceStatus and taxpayerAddressType are strings.
namespace navonline30
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// The namespace URIs are constants so they can appear in attribute arguments; each class names
    /// its XML type's namespace from here.
    /// </summary>
    static class Ns
    {
        public const string Data = "http://schemas.nav.gov.hu/OSA/3.0/data";
        public const string Base = "http://schemas.nav.gov.hu/OSA/3.0/base";
        public const string Api = "http://schemas.nav.gov.hu/OSA/3.0/api";
        public const string Common = "http://schemas.nav.gov.hu/NTCA/1.0/common";
    }

    #region invoiceData.xsd

    [XmlType(AnonymousType = true, Namespace = Ns.Data)]
    [XmlRoot(Namespace = Ns.Data, IsNullable = false)]
    public partial class InvoiceData
    {
        public string invoiceNumber;
        /// <summary>
        /// DataType date writes only the day, as yyyy-MM-dd, and drops the time of day.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime invoiceIssueDate;
        /// <summary>
        /// bool and other value-type members without a Specified flag are always written, including
        /// false and 0.
        /// </summary>
        public bool completenessIndicator;
        public InvoiceMainType invoiceMain;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class InvoiceMainType
    {
        /// <summary>
        /// Each invoice element becomes one InvoiceType in Items, written straight under
        /// invoiceMain without a wrapper element.
        /// </summary>
        [XmlElement("invoice", typeof(InvoiceType))]
        public object[] Items;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class InvoiceType
    {
        /// <summary>
        /// Null reference members such as invoiceReference are left out of the written XML
        /// entirely.
        /// </summary>
        public InvoiceReferenceType invoiceReference;
        public InvoiceHeadType invoiceHead;
        public LinesType invoiceLines;
        public SummaryType invoiceSummary;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class InvoiceReferenceType
    {
        public string originalInvoiceNumber;
        public string modifyWithoutMaster;
        /// <summary>
        /// An int is always written, so 0 appears when nothing was set.
        /// </summary>
        public int modificationIndex;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class InvoiceHeadType
    {
        public SupplierInfoType supplierInfo;
        public CustomerInfoType customerInfo;
        public InvoiceDetailType invoiceDetail;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class SupplierInfoType
    {
        /// <summary>
        /// XmlSerializer writes fields in declaration order, so this order is the element order of
        /// the output.
        /// </summary>
        public TaxNumberType supplierTaxNumber;
        public TaxNumberType groupMemberTaxNumber;
        public string supplierName;
        public AddressType supplierAddress;
        /// <summary>
        /// individualExemption is written only when individualExemptionSpecified is true; the flag
        /// itself never appears in the XML.
        /// </summary>
        public bool individualExemption;
        [XmlIgnore]
        public bool individualExemptionSpecified;
        public string exciseLicenceNum;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class CustomerInfoType
    {
        /// <summary>
        /// Enum members are written by name, for example PRIVATE_PERSON as the element text.
        /// </summary>
        public CustomerVatStatusType customerVatStatus;
        public CustomerVatDataType customerVatData;
        public string customerName;
        public AddressType customerAddress;
    }

    [XmlType(Namespace = Ns.Data)]
    public enum CustomerVatStatusType
    {
        DOMESTIC,
        OTHER,
        PRIVATE_PERSON,
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class CustomerVatDataType
    {
        /// <summary>
        /// Item holds either a string or a CustomerTaxNumberType, and ItemElementName picks the
        /// element. A string needs communityVatNumber or thirdStateTaxId; a tax number needs
        /// customerTaxNumber.
        /// </summary>
        [XmlElement("communityVatNumber", typeof(string))]
        [XmlElement("customerTaxNumber", typeof(CustomerTaxNumberType))]
        [XmlElement("thirdStateTaxId", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item;
        [XmlIgnore]
        public ItemChoiceType ItemElementName;
    }

    /// <summary>
    /// IncludeInSchema false keeps this choice enum out of any schema; it only names elements for
    /// Item.
    /// </summary>
    [XmlType(Namespace = Ns.Data, IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        communityVatNumber,
        customerTaxNumber,
        thirdStateTaxId,
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class CustomerTaxNumberType : TaxNumberType
    {
        /// <summary>
        /// Base-class fields are written before this one, so groupMemberTaxNumber follows the
        /// inherited taxpayerId, vatCode and countyCode.
        /// </summary>
        public TaxNumberType groupMemberTaxNumber;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class InvoiceDetailType
    {
        public InvoiceCategoryType invoiceCategory;
        /// <summary>
        /// invoiceDeliveryDate has no flag: a null string is left out, and any other value is
        /// written as given.
        /// </summary>
        public string invoiceDeliveryDate;
        public string invoiceAccountingDeliveryDate;
        /// <summary>
        /// Each Specified bool gates the member just above it and defaults to false, so that member
        /// is left out until the flag is set.
        /// </summary>
        [XmlIgnore]
        public bool invoiceAccountingDeliveryDateSpecified;
        public bool smallBusinessIndicator;
        [XmlIgnore]
        public bool smallBusinessIndicatorSpecified;
        /// <summary>
        /// currencyCode and exchangeRate are written verbatim; nothing here checks their format.
        /// </summary>
        public string currencyCode;
        public string exchangeRate;
        /// <summary>
        /// paymentMethod is dropped without paymentMethodSpecified, even though the enum field
        /// always holds a value.
        /// </summary>
        public PaymentMethodType paymentMethod;
        [XmlIgnore]
        public bool paymentMethodSpecified;
        public string paymentDate;
        [XmlIgnore]
        public bool paymentDateSpecified;
        public string cashAccountingIndicator;
        [XmlIgnore]
        public bool cashAccountingIndicatorSpecified;
        /// <summary>
        /// invoiceAppearance has no flag and is always written; if unset, it is the first member,
        /// PAPER.
        /// </summary>
        public InvoiceAppearanceType invoiceAppearance;
    }

    [XmlType(Namespace = Ns.Data)]
    public enum InvoiceCategoryType
    {
        /// <summary>
        /// An enum field left unset holds its first member, here NORMAL.
        /// </summary>
        NORMAL,
        SIMPLIFIED,
        AGGREGATE,
    }

    [XmlType(Namespace = Ns.Data)]
    public enum PaymentMethodType
    {
        TRANSFER,
        CASH,
        CARD,
        VOUCHER,
        OTHER,
    }

    [XmlType(Namespace = Ns.Data)]
    public enum InvoiceAppearanceType
    {
        PAPER,
        ELECTRONIC,
        EDI,
        UNKNOWN,
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class LinesType
    {
        /// <summary>
        /// Always written, and false when unset.
        /// </summary>
        public bool mergedItemIndicator;
        /// <summary>
        /// Writes one line element per array entry directly under invoiceLines; a null array writes
        /// none.
        /// </summary>
        [XmlElement("line")]
        public LineType[] line;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class LineType
    {
        public string lineNumber;
        public LineModificationReferenceType lineModificationReference;
        public AdvanceDataType advanceData;
        /// <summary>
        /// Written as a productCodes wrapper element with one productCode child per entry.
        /// </summary>
        [XmlArrayItem("productCode", IsNullable = false)]
        public ProductCodeType[] productCodes;
        public bool lineExpressionIndicator;
        public LineNatureIndicatorType lineNatureIndicator;
        [XmlIgnore]
        public bool lineNatureIndicatorSpecified;
        public string lineDescription;
        /// <summary>
        /// quantity, unitPrice and unitPriceHUF are decimals, each written only when its own
        /// Specified flag is set.
        /// </summary>
        public decimal quantity;
        [XmlIgnore]
        public bool quantitySpecified;
        public UnitOfMeasureType unitOfMeasure;
        [XmlIgnore]
        public bool unitOfMeasureSpecified;
        /// <summary>
        /// unitOfMeasureOwn is a string written whenever it is non-null, independently of
        /// unitOfMeasure.
        /// </summary>
        public string unitOfMeasureOwn;
        public decimal unitPrice;
        [XmlIgnore]
        public bool unitPriceSpecified;
        public decimal unitPriceHUF;
        [XmlIgnore]
        public bool unitPriceHUFSpecified;
        /// <summary>
        /// lineDiscountData is a class and is written only when non-null.
        /// </summary>
        public DiscountDataType lineDiscountData;
        /// <summary>
        /// Only LineAmountsNormalType is mapped, so Item must hold that type or null; any other
        /// type makes serialization fail.
        /// </summary>
        [XmlElement("lineAmountsNormal", typeof(LineAmountsNormalType))]
        public object Item;
        // The program sets it without a ...Specified flag: written only when true.
        [DefaultValue(false)]
        public bool intermediatedService;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class LineModificationReferenceType
    {
        /// <summary>
        /// Refers to a line by the same string form that lineNumber uses.
        /// </summary>
        public string lineNumberReference;
        /// <summary>
        /// Written by name as CREATE or MODIFY; if unset it is CREATE.
        /// </summary>
        public LineOperationType lineOperation;
    }

    [XmlType(Namespace = Ns.Data)]
    public enum LineOperationType
    {
        CREATE,
        MODIFY,
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class AdvanceDataType
    {
        /// <summary>
        /// advanceIndicator is always written; advancePaymentData only when it is non-null.
        /// </summary>
        public bool advanceIndicator;
        public AdvancePaymentDataType advancePaymentData;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class AdvancePaymentDataType
    {
        public string advanceOriginalInvoice;
        /// <summary>
        /// Date part only, like invoiceIssueDate.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime advancePaymentDate;
        /// <summary>
        /// A decimal with no flag: written whenever advancePaymentData is present, including 0.
        /// </summary>
        public decimal advanceExchangeRate;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class ProductCodeType
    {
        public ProductCodeCategoryType productCodeCategory;
        /// <summary>
        /// Both choices are strings, so only ItemElementName tells them apart; set it together with
        /// Item to productCodeValue or productCodeOwnValue.
        /// </summary>
        [XmlElement("productCodeOwnValue", typeof(string))]
        [XmlElement("productCodeValue", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item;
        [XmlIgnore]
        public ItemChoiceType1 ItemElementName;
    }

    /// <summary>
    /// Used only by ProductCodeType to name its Item element.
    /// </summary>
    [XmlType(Namespace = Ns.Data, IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        productCodeOwnValue,
        productCodeValue,
    }

    /// <summary>
    /// Written by name; an unset category is VTSZ, the first member.
    /// </summary>
    [XmlType(Namespace = Ns.Data)]
    public enum ProductCodeCategoryType
    {
        VTSZ,
        SZJ,
        KN,
        AHK,
        CSK,
        KT,
        EJ,
        TESZOR,
        OWN,
        OTHER,
    }

    [XmlType(Namespace = Ns.Data)]
    public enum LineNatureIndicatorType
    {
        PRODUCT,
        SERVICE,
        OTHER,
    }

    /// <summary>
    /// An unset unitOfMeasure is PIECE, but it is written only when unitOfMeasureSpecified is set.
    /// </summary>
    [XmlType(Namespace = Ns.Data)]
    public enum UnitOfMeasureType
    {
        PIECE,
        KILOGRAM,
        TON,
        KWH,
        DAY,
        HOUR,
        MINUTE,
        MONTH,
        LITER,
        KILOMETER,
        CUBIC_METER,
        METER,
        LINEAR_METER,
        CARTON,
        PACK,
        OWN,
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class DiscountDataType
    {
        /// <summary>
        /// discountDescription is written when non-null; discountValue and discountRate each need
        /// their own flag.
        /// </summary>
        public string discountDescription;
        public decimal discountValue;
        [XmlIgnore]
        public bool discountValueSpecified;
        public decimal discountRate;
        [XmlIgnore]
        public bool discountRateSpecified;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class LineAmountsNormalType
    {
        /// <summary>
        /// The net amounts and VAT rate of one line; both are classes, written only when non-null.
        /// </summary>
        public LineNetAmountDataType lineNetAmountData;
        public VatRateType lineVatRate;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class LineNetAmountDataType
    {
        /// <summary>
        /// lineNetAmount and its HUF counterpart are both decimals and are always written.
        /// </summary>
        public decimal lineNetAmount;
        public decimal lineNetAmountHUF;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class VatRateType
    {
        /// <summary>
        /// vatExemption and vatOutOfScope share DetailedReasonType, so the type cannot pick the
        /// element and ItemElementName must. vatPercentage needs a decimal in Item.
        /// </summary>
        [XmlElement("vatExemption", typeof(DetailedReasonType))]
        [XmlElement("vatOutOfScope", typeof(DetailedReasonType))]
        [XmlElement("vatPercentage", typeof(decimal))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item;
        /// <summary>
        /// Must be set together with Item; its default is vatExemption, the first member.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType2 ItemElementName;
    }

    [XmlType(Namespace = Ns.Data, IncludeInSchema = false)]
    public enum ItemChoiceType2
    {
        vatExemption,
        vatOutOfScope,
        vatPercentage,
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class DetailedReasonType
    {
        /// <summary>
        /// The @ escapes the C# keyword; the element is named case.
        /// </summary>
        [XmlElement("case")]
        public string @case;
        public string reason;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class SummaryType
    {
        /// <summary>
        /// Only summaryNormal is mapped, and each entry becomes one such element.
        /// </summary>
        [XmlElement("summaryNormal", typeof(SummaryNormalType))]
        public object[] Items;
        public SummaryGrossDataType summaryGrossData;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class SummaryNormalType
    {
        /// <summary>
        /// Writes one summaryByVatRate element per entry, repeated without a wrapper.
        /// </summary>
        [XmlElement("summaryByVatRate")]
        public SummaryByVatRateType[] summaryByVatRate;
        /// <summary>
        /// Four decimals, always written.
        /// </summary>
        public decimal invoiceNetAmount;
        public decimal invoiceNetAmountHUF;
        public decimal invoiceVatAmount;
        public decimal invoiceVatAmountHUF;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class SummaryByVatRateType
    {
        /// <summary>
        /// vatRate follows the same choice rules as lineVatRate.
        /// </summary>
        public VatRateType vatRate;
        public VatRateNetDataType vatRateNetData;
        public VatRateVatDataType vatRateVatData;
        public VatRateGrossDataType vatRateGrossData;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class VatRateNetDataType
    {
        public decimal vatRateNetAmount;
        public decimal vatRateNetAmountHUF;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class VatRateVatDataType
    {
        public decimal vatRateVatAmount;
        public decimal vatRateVatAmountHUF;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class VatRateGrossDataType
    {
        public decimal vatRateGrossAmount;
        public decimal vatRateGrossAmountHUF;
    }

    [XmlType(Namespace = Ns.Data)]
    public partial class SummaryGrossDataType
    {
        /// <summary>
        /// Always written, and 0 when unset.
        /// </summary>
        public decimal invoiceGrossAmount;
        public decimal invoiceGrossAmountHUF;
    }

    #endregion

    #region invoiceBase.xsd

    [XmlType(Namespace = Ns.Base)]
    public partial class TaxNumberType
    {
        /// <summary>
        /// Three strings; each is left out when null.
        /// </summary>
        public string taxpayerId;
        public string vatCode;
        public string countyCode;
    }

    [XmlType(Namespace = Ns.Base)]
    public partial class AddressType
    {
        /// <summary>
        /// No choice identifier is needed here: the runtime type of Item, DetailedAddressType or
        /// SimpleAddressType, names the element.
        /// </summary>
        [XmlElement("detailedAddress", typeof(DetailedAddressType))]
        [XmlElement("simpleAddress", typeof(SimpleAddressType))]
        public object Item;
    }

    [XmlType(Namespace = Ns.Base)]
    public partial class SimpleAddressType
    {
        public string countryCode;
        public string postalCode;
        public string city;
        public string additionalAddressDetail;
    }

    [XmlType(Namespace = Ns.Base)]
    public partial class DetailedAddressType
    {
        /// <summary>
        /// Written in field order; null parts such as building or door are skipped.
        /// </summary>
        public string countryCode;
        public string postalCode;
        public string city;
        public string streetName;
        public string publicPlaceCategory;
        public string number;
        public string building;
        public string staircase;
        public string floor;
        public string door;
    }

    #endregion

    #region invoiceApi.xsd, common.xsd (answers read by navonline.onlineinvoice)

    [XmlType(Namespace = Ns.Common)]
    public partial class BasicResultType
    {
        /// <summary>
        /// When reading, XmlSerializer skips elements these classes don't declare, so the reduced
        /// classes still parse complete answers.
        /// </summary>
        public string funcCode;
        public string errorCode;
        public string message;
    }

    [XmlType(Namespace = Ns.Common)]
    public partial class BasicResponseType
    {
        /// <summary>
        /// Null when the answer has no result element.
        /// </summary>
        public BasicResultType result;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Api)]
    [XmlRoot(Namespace = Ns.Api, IsNullable = false)]
    public partial class GeneralErrorResponse : BasicResponseType
    {
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Api)]
    [XmlRoot(Namespace = Ns.Api, IsNullable = false)]
    public partial class TokenExchangeResponse : BasicResponseType
    {
        /// <summary>
        /// The base64 text is decoded to bytes when reading.
        /// </summary>
        [XmlElement(DataType = "base64Binary")]
        public byte[] encodedExchangeToken;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Api)]
    [XmlRoot(Namespace = Ns.Api, IsNullable = false)]
    public partial class ManageInvoiceResponse : BasicResponseType
    {
        /// <summary>
        /// Null when the answer lacks it.
        /// </summary>
        public string transactionId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Api)]
    [XmlRoot(Namespace = Ns.Api, IsNullable = false)]
    public partial class QueryTransactionStatusResponse : BasicResponseType
    {
        /// <summary>
        /// Null when the answer has no processingResults element.
        /// </summary>
        public ProcessingResultListType processingResults;
    }

    [XmlType(Namespace = Ns.Api)]
    public partial class ProcessingResultListType
    {
        /// <summary>
        /// Null when no processing result came back.
        /// </summary>
        public ProcessingResultType processingResult;
    }

    [XmlType(Namespace = Ns.Api)]
    public partial class ProcessingResultType
    {
        /// <summary>
        /// Reads as 0 when the element is missing.
        /// </summary>
        public int index;
        public string invoiceStatus;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Api)]
    [XmlRoot(Namespace = Ns.Api, IsNullable = false)]
    public partial class QueryInvoiceCheckResponse : BasicResponseType
    {
        /// <summary>
        /// A missing element reads as false.
        /// </summary>
        public bool invoiceCheckResult;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Api)]
    [XmlRoot(Namespace = Ns.Api, IsNullable = false)]
    public partial class QueryInvoiceDataResponse : BasicResponseType
    {
        /// <summary>
        /// Null when the answer has no invoiceDataResult element.
        /// </summary>
        public InvoiceDataResultType invoiceDataResult;
    }

    [XmlType(Namespace = Ns.Api)]
    public partial class InvoiceDataResultType
    {
        /// <summary>
        /// Each level is null when its element is missing.
        /// </summary>
        public AuditDataType auditData;
    }

    [XmlType(Namespace = Ns.Api)]
    public partial class AuditDataType
    {
        public string transactionId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Api)]
    [XmlRoot(Namespace = Ns.Api, IsNullable = false)]
    public partial class QueryTaxpayerResponse : BasicResponseType
    {
        /// <summary>
        /// taxpayerValidity reads as false when absent, and taxpayerData is then null.
        /// </summary>
        public bool taxpayerValidity;
        public TaxpayerDataType taxpayerData;
    }

    [XmlType(Namespace = Ns.Api)]
    public partial class TaxpayerDataType
    {
        public string taxpayerName;
        public string taxpayerShortName;
        public TaxpayerAddressListType taxpayerAddressList;
    }

    [XmlType(Namespace = Ns.Api)]
    public partial class TaxpayerAddressListType
    {
        /// <summary>
        /// Null when the list has no item.
        /// </summary>
        public TaxpayerAddressItemType taxpayerAddressItem;
    }

    [XmlType(Namespace = Ns.Api)]
    public partial class TaxpayerAddressItemType
    {
        /// <summary>
        /// The address type is kept as text, and the address itself in the detailed form.
        /// </summary>
        public string taxpayerAddressType;
        public DetailedAddressType taxpayerAddress;
    }

    #endregion
}
