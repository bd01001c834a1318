/*
 * Builds the NAV online invoice data XML for one stored document and returns it through a ref
 * string. CreateNavOnlineXml30 loads the document with Bizonylatkiolvas, then fills a
 * navonline30.InvoiceData tree in a fixed order: supplier, customer, invoice details, item lines,
 * deduction lines for earlier advance invoices, and per-rate and total summaries. Finally it
 * serializes that tree. The nested static classes hold the numeric codes and parameter key strings
 * that the method compares against or looks up. The navonline.onlineinvoice helper instance is
 * shared by the VAT-rate mapping calls and the final clearxsi pass. Any exception ends the run
 * with the error text in xml and a false result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Ports;
using System.Windows.Documents;
using System.Text.RegularExpressions;
using static obratia.torzsadatok;
using System.Xml.Serialization;
using System.Xml;
using System.Globalization;
using System.Runtime.CompilerServices;
using obratiacommon;

namespace obratia
{
    /// <summary>
    /// A NAV online számlázó rendszer
    /// https://onlineszamla.nav.gov.hu/api/files/container/download/Online_Invoice_Interface_Specification_v3_fuggelek.pdf
    /// API: NAV_Online_Interface_XSDs_v3.0_r20190131\NAV_Online_Interface_XSDs_v3.0_r20190131\Online_Interface_XSDs_v3.0\onlineInvoice.xsd
    /// </summary>
    /// <param name="biztipid">Bizonylattípus id</param>
    /// <param name="bszam">Bizonylatszám egész szám</param>
    /// <param name="xml">Visszatérvén az elkészített xml</param>
    /// <returns>true, ha minden oké</returns>
    public partial class torzsadatok
    {
        #region NavOnlineInterface  3.0

        /// <summary>
        /// Reads the document with key ev, biztipid and bszam from wkdc and converts it into
        /// invoice data. On success xml holds the indented serialized text. The return value is
        /// whatever Bizonylatkiolvas returned, because ret is not checked before the build
        /// continues. When any step throws, xml receives the collected exception messages and the
        /// method returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CreateNavOnlineXml30(short ev, int biztipid, int bszam, ref string xml)
        {
            bool ret = true;
            // This helper instance is used for every Getvatratetype call below and for the
            // clearxsi pass after serialization.
            navonline.onlineinvoice _navOnlineCommon = new navonline.onlineinvoice();
            ///Létrehozza a NavOnlineInterface xml tartalmát
            try
            {
                tbizadat _bizinvoice = new tbizadat();
                // The printing parameters supply the supplier's detailed address below, not the
                // company data record.
                Tavnyomtatasparameter _navNyomtatasParam = GetTavnyomtatasparameter(wkdc);
                // Fills _bizinvoice with header, partner, company data, items, VAT breakdown and
                // advance data. Everything after this line reads those members.
                ret = Bizonylatkiolvas(wkdc, ref _bizinvoice, 0, ev, biztipid, bszam, true, false);

                // altparxml is passed to every Getvatratetype call and decides the individual
                // exemption flag. The small-business and cash-accounting flags come instead from
                // _bizinvoice.altpar.
                string altparxml = GetAltparxml();

                navonline30.InvoiceData invoiceData = new navonline30.InvoiceData();
                // The invoice is always marked as not complete, and invoiceMain holds exactly one
                // invoice, added at the end.
                invoiceData.completenessIndicator = false;

                string invoiceDatat = string.Empty;
                invoiceData.invoiceMain = new navonline30.InvoiceMainType();

                // The stored number string is trimmed so that no padding reaches the invoice
                // number.
                invoiceData.invoiceNumber = _bizinvoice.fejlec.bszamstr.Trim();
                invoiceData.invoiceIssueDate = _bizinvoice.fejlec.bizkelt;

                navonline30.InvoiceType invoice = new navonline30.InvoiceType();
                List<navonline30.InvoiceType> invoices = new List<navonline30.InvoiceType>();



                invoice.invoiceHead = new navonline30.InvoiceHeadType();
                invoice.invoiceHead.customerInfo = new navonline30.CustomerInfoType();
                invoice.invoiceHead.supplierInfo = new navonline30.SupplierInfoType();
                invoice.invoiceHead.invoiceDetail = new navonline30.InvoiceDetailType();

                // Both group tax numbers are cut to their first 8 characters. For example,
                // "12345678-2-42" becomes "12345678".
                string csoptulajdvezsya = _bizinvoice.cegadat.FindStringParam(InvoiceAdoszamok.Csoptulajdonosvezetouadoszama, "").SafeSubstring(0, 8);
                string csoptulajdvezadoszam = _bizinvoice.cegadat.FindStringParam(InvoiceAdoszamok.Csoportosiproaadoszam, "").SafeSubstring(0, 8);
                // If the first parameter is empty, the second number is the supplier's own tax
                // number and no group member is sent. Otherwise the first is the supplier number
                // and the second goes into groupMemberTaxNumber.
                if (string.IsNullOrWhiteSpace(csoptulajdvezsya))
                {
                    invoice.invoiceHead.supplierInfo.supplierTaxNumber = new navonline30.TaxNumberType();
                    invoice.invoiceHead.supplierInfo.supplierTaxNumber.taxpayerId = csoptulajdvezadoszam;
                }
                else
                {
                    invoice.invoiceHead.supplierInfo.supplierTaxNumber = new navonline30.TaxNumberType();
                    invoice.invoiceHead.supplierInfo.supplierTaxNumber.taxpayerId = csoptulajdvezsya;

                    invoice.invoiceHead.supplierInfo.groupMemberTaxNumber = new navonline30.TaxNumberType();
                    invoice.invoiceHead.supplierInfo.groupMemberTaxNumber.taxpayerId = csoptulajdvezadoszam;
                }
                invoice.invoiceHead.supplierInfo.supplierName = _bizinvoice.regcegnev;
                invoice.invoiceHead.supplierInfo.supplierAddress = new navonline30.AddressType();
                navonline30.DetailedAddressType Eladeladress = new navonline30.DetailedAddressType();

                // Empty address parts are set to null so that the serializer leaves their elements
                // out.
                Eladeladress.door = String.IsNullOrEmpty(_navNyomtatasParam.ajto) ? null : _navNyomtatasParam.ajto;
                Eladeladress.building = String.IsNullOrEmpty(_navNyomtatasParam.epulet) ? null : _navNyomtatasParam.epulet;
                Eladeladress.number = String.IsNullOrEmpty(_navNyomtatasParam.hazszam) ? null : _navNyomtatasParam.hazszam;
                // The postal code is never left empty. It falls back to "0000".
                Eladeladress.postalCode = String.IsNullOrEmpty(_navNyomtatasParam.irsz) ? "0000" : _navNyomtatasParam.irsz;
                Eladeladress.publicPlaceCategory = String.IsNullOrEmpty(_navNyomtatasParam.kozterjell) ? null : _navNyomtatasParam.kozterjell;
                Eladeladress.streetName = String.IsNullOrEmpty(_navNyomtatasParam.utca) ? null : _navNyomtatasParam.utca;
                Eladeladress.staircase = String.IsNullOrEmpty(_navNyomtatasParam.lepcsohaz) ? null : _navNyomtatasParam.lepcsohaz;
                Eladeladress.floor = String.IsNullOrEmpty(_navNyomtatasParam.emelet) ? null : _navNyomtatasParam.emelet;
                Eladeladress.city = String.IsNullOrEmpty(_navNyomtatasParam.telepules) ? null : _navNyomtatasParam.telepules;
                // The country code is upper-cased, so "hu" is sent as "HU".
                Eladeladress.countryCode = String.IsNullOrEmpty(_navNyomtatasParam.country) ? null : _navNyomtatasParam.country.ToUpper();

                invoice.invoiceHead.supplierInfo.supplierAddress.Item = Eladeladress;

                //A kiskereskedők jövedéki engedélyének száma
                string kisker_jcsz = _bizinvoice.cegadat.FindStringParam(InvoiceAdoszamok.KisKerJovediSzam, string.Empty);
                // The excise licence number is sent only when the company parameter has a
                // non-blank value.
                invoice.invoiceHead.supplierInfo.exciseLicenceNum = string.IsNullOrWhiteSpace(kisker_jcsz) ? null : kisker_jcsz;

                //Alanyi adómentesség jelölése
                if (altparxml.FindBooleanParam(EUTIPCSOP.Alanyiadomentes, false))
                {
                    invoice.invoiceHead.supplierInfo.individualExemption = true;
                    invoice.invoiceHead.supplierInfo.individualExemptionSpecified = true;
                }


                // The partner's tax-number kind selects the customer case below. -1 means the
                // parameter is missing, 0 to 3 are the handled kinds, and any other value matches
                // no case.
                int adoszamfajta = _bizinvoice.partner.param.FindIntegerParam(PartnerAdofajta.Adoszamfajta, -1);
                // The partner tax number's check digit is validated here. The result only matters
                // when the kind parameter is missing (-1).
                bool adoszamisvalid = _bizinvoice.partner.adoszam.Length >= 0 ? navonline.onlineinvoice.TaxNumberCDVCheck(_bizinvoice.partner.adoszam) : false;


                ///Vevő adatok
                invoice.invoiceHead.customerInfo.customerVatData = new navonline30.CustomerVatDataType();
                // DOMESTIC case: the kind is 0, or it is missing and the tax number passes the
                // check. The document's eutip must be domestic (0) or EU taxable person (1).
                if ((adoszamfajta == 0 || (adoszamfajta == -1 && adoszamisvalid)) && ((int)_bizinvoice.fejlec.eutip).Eleme_e(new int[] {eu_tipus.Belföldi , eu_tipus.EUs_adószámos_adóalany }))
                {

                    invoice.invoiceHead.customerInfo.customerVatStatus = navonline30.CustomerVatStatusType.DOMESTIC;
                    // For a customer that is a VAT group member, the group number is the taxpayer
                    // ID and the partner's own number becomes the group member number. Both are
                    // cut to 8 characters.
                    if (!string.IsNullOrWhiteSpace(_bizinvoice.partner.csopadoszam))
                    {
                        navonline30.CustomerTaxNumberType a1 = new navonline30.CustomerTaxNumberType();
                        a1.taxpayerId = _bizinvoice.partner.csopadoszam.SafeSubstring(0, 8);
                        a1.groupMemberTaxNumber = new navonline30.TaxNumberType();
                        a1.groupMemberTaxNumber.taxpayerId = _bizinvoice.partner.adoszam.SafeSubstring(0, 8);
                        invoice.invoiceHead.customerInfo.customerVatData.ItemElementName = navonline30.ItemChoiceType.customerTaxNumber;
                        if (_bizinvoice.fejlec.eutip == eu_tipus.EUs_adószámos_adóalany) //EU-s adószámos adóalany
                        {
                            // Only a number with exactly three dash-separated parts gives the
                            // extra codes. For example, "12345678-2-42" yields vatCode "2" and
                            // countyCode "42". Any other shape leaves both unset.
                            string[] _togk = _bizinvoice.partner.csopadoszam.Split('-');
                            if (_togk.Length == 3)
                            {
                                a1.vatCode = _togk[1];
                                a1.countyCode = _togk[2];
                            }
                        }
                        invoice.invoiceHead.customerInfo.customerVatData.Item = a1;
                    }
                    else
                    {
                        // Without a group number, the partner's own tax number, cut to 8
                        // characters, is the taxpayer ID.
                        navonline30.CustomerTaxNumberType a2 = new navonline30.CustomerTaxNumberType();
                        a2.taxpayerId = _bizinvoice.partner.adoszam.SafeSubstring(0, 8);
                        invoice.invoiceHead.customerInfo.customerVatData.ItemElementName = navonline30.ItemChoiceType.customerTaxNumber;

                        if (_bizinvoice.fejlec.eutip == eu_tipus.EUs_adószámos_adóalany) //EU-s adószámos adóalany
                        {
                            string[] _togk = _bizinvoice.partner.adoszam.Split('-');
                            if (_togk.Length == 3)
                            {
                                a2.vatCode = _togk[1];
                                a2.countyCode = _togk[2];
                            }
                        }
                        
                        invoice.invoiceHead.customerInfo.customerVatData.Item = a2;
                    }
                }
                //Vevő: közösségi adószámmal, EU-n belüli értékesítés
                if ((adoszamfajta == 0 || adoszamfajta == -1) && ((int)_bizinvoice.fejlec.eutip).Eleme_e(new int[] { eu_tipus.Kozossegen_belul }) && !string.IsNullOrWhiteSpace(_bizinvoice.partner.euadoszam))
                {
                    invoice.invoiceHead.customerInfo.customerVatStatus = navonline30.CustomerVatStatusType.OTHER;
                    invoice.invoiceHead.customerInfo.customerVatData.Item = _bizinvoice.partner.euadoszam;
                    invoice.invoiceHead.customerInfo.customerVatData.ItemElementName = navonline30.ItemChoiceType.communityVatNumber;
                }

                //Vevő: EU-s adószámos adóalany, közösségen belüli értékesítés
                if (adoszamfajta == 1 && ((int)_bizinvoice.fejlec.eutip).Eleme_e(new int[] { eu_tipus.Kozossegen_belul}) && !string.IsNullOrWhiteSpace(_bizinvoice.partner.euadoszam))
                {
                    invoice.invoiceHead.customerInfo.customerVatStatus = navonline30.CustomerVatStatusType.OTHER;
                    invoice.invoiceHead.customerInfo.customerVatData.Item = _bizinvoice.partner.euadoszam;
                    invoice.invoiceHead.customerInfo.customerVatData.ItemElementName = navonline30.ItemChoiceType.communityVatNumber;
                }

                //Vevő: EU-s adószámos adóalany, belföldi bizonylat
                if (adoszamfajta == 1 && ((int)_bizinvoice.fejlec.eutip).Eleme_e(new int[] { eu_tipus.Belföldi }) && !string.IsNullOrWhiteSpace(_bizinvoice.partner.euadoszam))
                {
                    invoice.invoiceHead.customerInfo.customerVatStatus = navonline30.CustomerVatStatusType.OTHER;
                    invoice.invoiceHead.customerInfo.customerVatData.Item = _bizinvoice.partner.euadoszam;
                    invoice.invoiceHead.customerInfo.customerVatData.ItemElementName = navonline30.ItemChoiceType.communityVatNumber;
                }

                //Adószámos eladás, adószám feltöltve
                if (adoszamfajta == 2 && !string.IsNullOrWhiteSpace(_bizinvoice.partner.adoszam) && ((int)_bizinvoice.fejlec.eutip).Eleme_e(new int[] { eu_tipus.Belföldi, eu_tipus.Kozossegen_kivuliAFA_33 }))
                {
                    invoice.invoiceHead.customerInfo.customerVatStatus = navonline30.CustomerVatStatusType.OTHER;
                    invoice.invoiceHead.customerInfo.customerVatData.Item = _bizinvoice.partner.adoszam;
                    invoice.invoiceHead.customerInfo.customerVatData.ItemElementName = navonline30.ItemChoiceType.thirdStateTaxId;
                }

                //Adószámos eladás, adószám nincs feltöltve
                if (adoszamfajta == 2 && string.IsNullOrWhiteSpace(_bizinvoice.partner.adoszam) && ((int)_bizinvoice.fejlec.eutip).Eleme_e(new int[] { eu_tipus.Belföldi, eu_tipus.Kozossegen_kivuliAFA_33 }))
                {
                    invoice.invoiceHead.customerInfo.customerVatStatus = navonline30.CustomerVatStatusType.OTHER;
                    invoice.invoiceHead.customerInfo.customerVatData = null;
                }

                //Vevő: PRIVATE_PERSON – magánszemély
                if (adoszamfajta == 3 && ((int)_bizinvoice.fejlec.eutip).Eleme_e(new int[] { eu_tipus.Belföldi }))
                {
                    invoice.invoiceHead.customerInfo.customerVatStatus = navonline30.CustomerVatStatusType.PRIVATE_PERSON;
                    invoice.invoiceHead.customerInfo.customerVatData = null;
                }

                // Customer name and address are built for every kind except 3. A private person's
                // invoice therefore carries no customer name or address.
                if (adoszamfajta != 3)
                {
                    // The two name fields are joined with a space and trimmed. An empty second
                    // name leaves no trailing space.
                    invoice.invoiceHead.customerInfo.customerName = (_bizinvoice.partner.nev1 + " " + _bizinvoice.partner.nev2).Trim();
                    invoice.invoiceHead.customerInfo.customerAddress = new navonline30.AddressType();
                    navonline30.SimpleAddressType Vevoaddress = new navonline30.SimpleAddressType();
                    Vevoaddress.postalCode = string.IsNullOrWhiteSpace(_bizinvoice.partner.irsz) ? "0000" : _bizinvoice.partner.irsz;
                    // The country comes from the partner parameters, with DEFhunCiter.HUN as the
                    // default. It is upper-cased like the supplier's.
                    string pcountryCode = _bizinvoice.partner.param.FindStringParam(CompanyAddress.countryCode, DEFhunCiter.HUN).ToUpper();
                    Vevoaddress.countryCode = pcountryCode;
                    // Blank city and street details are sent as the literal "Nincs" rather than
                    // left empty.
                    Vevoaddress.city = string.IsNullOrWhiteSpace(_bizinvoice.partner.telepules) ? "Nincs" : _bizinvoice.partner.telepules.Trim();
                    // The street parts are joined with single spaces. Empty parts leave runs of
                    // spaces, and one Replace pass turns each pair into one. Trim then removes
                    // spaces at the ends.
                    string pertesit = (_bizinvoice.partner.utca + " " + _bizinvoice.partner.kozterjell + " " + _bizinvoice.partner.hazszam + " " + _bizinvoice.partner.epulet + " " + _bizinvoice.partner.lepcsohaz + " " + _bizinvoice.partner.emelet + " " + _bizinvoice.partner.ajto).Replace("  ", " ").Trim();
                    Vevoaddress.additionalAddressDetail = string.IsNullOrWhiteSpace(pertesit) ? "Nincs" : pertesit.Trim();

                    invoice.invoiceHead.customerInfo.customerAddress = new navonline30.AddressType();
                    invoice.invoiceHead.customerInfo.customerAddress.Item = Vevoaddress;
                }

                // The invoice category is always NORMAL, including for correcting and advance
                // documents.
                invoice.invoiceHead.invoiceDetail.invoiceCategory = navonline30.InvoiceCategoryType.NORMAL;


                // The VAT delivery date comes from afateljdat and the accounting delivery date
                // from teljdat. Both use the dateonly format, for example "2024-03-05".
                invoice.invoiceHead.invoiceDetail.invoiceDeliveryDate = _bizinvoice.fejlec.afateljdat.ToString(dateonly);
                invoice.invoiceHead.invoiceDetail.invoiceAccountingDeliveryDate = _bizinvoice.fejlec.teljdat.ToString(dateonly);
                invoice.invoiceHead.invoiceDetail.invoiceAccountingDeliveryDateSpecified = true;

                //Kisadózónál kötelező
                if (_bizinvoice.altpar.FindBooleanParam(EUTIPCSOP.Kisado, false))
                {
                    invoice.invoiceHead.invoiceDetail.smallBusinessIndicator = true;
                    invoice.invoiceHead.invoiceDetail.smallBusinessIndicatorSpecified = true;
                }

                // A blank currency name means HUF, and any other name is upper-cased. Every later
                // HUF comparison uses this value.
                invoice.invoiceHead.invoiceDetail.currencyCode = (string.IsNullOrWhiteSpace(_bizinvoice.fejlec.devrovnev) ? "HUF" : _bizinvoice.fejlec.devrovnev.ToUpper());

                // The invariant culture makes the decimal separator a dot, so a rate of 385.5 is
                // sent as "385.5". HUF always gets "1.0".
                if (invoice.invoiceHead.invoiceDetail.currencyCode != "HUF") invoice.invoiceHead.invoiceDetail.exchangeRate = _bizinvoice.fejlec.arfolyam.ToString(CultureInfo.InvariantCulture);
                else invoice.invoiceHead.invoiceDetail.exchangeRate = "1.0"; //huf -hoz '1' a kulcs


                // Payment type 1 maps to cash, 2 and 3 to transfer, and 4 to card. Other values
                // leave paymentMethod unassigned, while paymentMethodSpecified is still set true
                // below.
                if (_bizinvoice.fizmod.fz.fiztipus == 1) invoice.invoiceHead.invoiceDetail.paymentMethod = navonline30.PaymentMethodType.CASH;
                if (_bizinvoice.fizmod.fz.fiztipus == 2 || _bizinvoice.fizmod.fz.fiztipus == 3) invoice.invoiceHead.invoiceDetail.paymentMethod = navonline30.PaymentMethodType.TRANSFER;
                if (_bizinvoice.fizmod.fz.fiztipus == 4) invoice.invoiceHead.invoiceDetail.paymentMethod = navonline30.PaymentMethodType.CARD;

                invoice.invoiceHead.invoiceDetail.paymentDate = _bizinvoice.fejlec.fizhat.ToString(dateonly);
                invoice.invoiceHead.invoiceDetail.paymentDateSpecified = true;
                invoice.invoiceHead.invoiceDetail.paymentMethodSpecified = true;
                
                if (_bizinvoice.altpar.FindBooleanParam(EUTIPCSOP.PKmodszerint, false))
                {
                    // The cash-accounting indicator is a string field here, so the text "true" is
                    // assigned.
                    invoice.invoiceHead.invoiceDetail.cashAccountingIndicator = "true";
                    invoice.invoiceHead.invoiceDetail.cashAccountingIndicatorSpecified = true;
                }
                // Számlakép megjelenítési mód
                invoice.invoiceHead.invoiceDetail.invoiceAppearance = navonline30.InvoiceAppearanceType.PAPER;

                // rsor numbers the new lines from 1. It runs on through the advance deduction
                // lines, so all lines form one sequence.
                int rsor = 1;
                int toprsor = 0;
                // For a correcting invoice, Kellanavonline20 supplies the original invoice number,
                // the modification index and how many lines already exist. toprsor starts after
                // those lines. For example, 3 existing lines make the first new line reference 4.
                if (_bizinvoice.biztip.bt.besorolas == bizbesorol.Helyesbito)
                {
                    invoice.invoiceReference = new navonline30.InvoiceReferenceType();
                    helyesorokosszeszed _calc = Kellanavonline20(wkdc, _bizinvoice);
                    invoice.invoiceReference.originalInvoiceNumber = _calc.originalInvoiceNumber;
                    // The boolean is sent as lowercase text, "true" or "false".
                    invoice.invoiceReference.modifyWithoutMaster = _calc.withoutmaster.ToString().ToLower();
                    invoice.invoiceReference.modificationIndex = _calc.sorszam;
                    toprsor += _calc.sorok + 1;
                }



                List<navonline30.LineType> tetelsor = new List<navonline30.LineType>();
                // This is the discount description for every discount block. It is read from the
                // program's Altparam under the enum name, with a default computed by El().
                string engmegnevstr = obratiacommon.strproc.FindStringParam(prgvar.Altparam, Altparameterek.Engmnev.ToString(), Altparameterek.Engmnev.ToString().El());

                foreach (tteteladat _item in _bizinvoice.tetelek)
                {
                    navonline30.LineType sor = new navonline30.LineType();

                    sor.lineNumber = rsor.ToString();
                    rsor++;

                    // On a correcting invoice, each item line is a CREATE operation. The line
                    // refers to the next number after the original lines, and toprsor moves on in
                    // step with rsor.
                    if (_bizinvoice.biztip.bt.besorolas == bizbesorol.Helyesbito)
                    {
                        sor.lineModificationReference = new navonline30.LineModificationReferenceType();
                        sor.lineModificationReference.lineNumberReference = toprsor.ToString();
                        sor.lineModificationReference.lineOperation = navonline30.LineOperationType.CREATE;
                        toprsor++;
                    }

                    //Ha előleg számlát állítunk ki
                    if (_bizinvoice.biztip.bt.besorolas == bizbesorol.Eloleg)
                    {
                        sor.advanceData = new navonline30.AdvanceDataType();
                        sor.advanceData.advancePaymentData = new navonline30.AdvancePaymentDataType();
                        sor.advanceData.advancePaymentData.advanceOriginalInvoice = _bizinvoice.fejlec.bszamstr;
                        sor.advanceData.advancePaymentData.advancePaymentDate = _bizinvoice.fejlec.bizkelt;
                        sor.advanceData.advancePaymentData.advanceExchangeRate = _bizinvoice.fejlec.arfolyam == 0 ? 1M : Convert.ToDecimal(_bizinvoice.fejlec.arfolyam);
                        sor.advanceData.advanceIndicator = true;
                    }

                    string  termkod = "";
                    // The parameter selects the product classification source. 1 uses besorolas1,
                    // 2 uses besorolas2, and any other value sends no product code.
                    if (_bizinvoice.dllparam.param.FindIntegerParam(prgvar.getparnev(176), 0) == 1)
                    {
                        if (!string.IsNullOrWhiteSpace(_item.termek.besorolas1))
                        {
                            termkod = _item.termek.besorolas1.ToUpper();

                        }
                    }
                    else if (_bizinvoice.dllparam.param.FindIntegerParam(prgvar.getparnev(176), 0) == 2)
                    {
                        if (!string.IsNullOrWhiteSpace(_item.termek.besorolas2))
                        {
                            termkod = _item.termek.besorolas2.ToUpper();
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(termkod))
                    {

                        List<navonline30.ProductCodeType> productCode = new List<navonline30.ProductCodeType>();
                        var productCodeLine = new navonline30.ProductCodeType();
                        // A code without a "CATEGORY:" prefix is sent as an own value under the
                        // VTSZ category. A code with the prefix is read as "CATEGORY:code".
                        if (!Regex.IsMatch(termkod, @"^[A-Z]+:", RegexOptions.IgnoreCase))
                        {
                            productCodeLine.Item = termkod;
                            productCodeLine.ItemElementName = navonline30.ItemChoiceType1.productCodeOwnValue;
                            productCodeLine.productCodeCategory = navonline.onlineinvoice.GetProductCodeCategoryType30("VTSZ");
                        }
                        else
                        {
                            string[] kodtemp = termkod.Split(':');
                            // Only the first two colon-separated parts are used. Further parts are
                            // dropped.
                            if (kodtemp.Length > 1)
                            {
                                string tisztakod = string.Empty;
                                string kodszelet = kodtemp[1].ToUpper();
                                for (int i = 0; i < kodszelet.Length; i++)
                                {
                                    if ((kodszelet[i] >= 'A' && kodszelet[i] <= 'Z') || (kodszelet[i] >= '0' && kodszelet[i] <= '9'))
                                    {
                                        tisztakod += kodszelet[i];
                                    }
                                }
                                productCodeLine.Item = tisztakod;
                                productCodeLine.ItemElementName = navonline30.ItemChoiceType1.productCodeValue;
                                productCodeLine.productCodeCategory = navonline.onlineinvoice.GetProductCodeCategoryType30(kodtemp[0].ToUpper());
                            }
                        }

                        productCode.Add(productCodeLine);
                        sor.productCodes = productCode.ToArray();
                    }

                    // Item lines are flagged as having a quantity and unit price. The advance
                    // deduction lines below are flagged false.
                    sor.lineExpressionIndicator = true;
                    // Product type 1 is a service. Every other type is sent as a product.
                    if (_item.termek.tipus == 1) sor.lineNatureIndicator = navonline30.LineNatureIndicatorType.SERVICE;
                    else sor.lineNatureIndicator = navonline30.LineNatureIndicatorType.PRODUCT;

                    sor.lineNatureIndicatorSpecified = true;
                    sor.lineDescription = _item.termek.nev;
                    sor.quantity = Convert.ToDecimal(_item.mennyiseg);
                    sor.quantitySpecified = true;


                    // A blank unit code is replaced with "DAY". This is written back into the
                    // item's unit data before the mapping, so the change stays on the loaded
                    // document.
                    if (string.IsNullOrWhiteSpace(_item.kegysegadat.navkod))
                    {
                        _item.kegysegadat.navkod = "DAY";
                    }
                    sor.unitOfMeasure = navonline.onlineinvoice.GetUnitOfMeasureType30(_item.kegysegadat.navkod);

                    // The unit's own name is always sent next to the mapped unit code.
                    sor.unitOfMeasureOwn = _item.kegysegadat.knev;
                    sor.unitOfMeasureSpecified = true;

                    sor.unitPriceSpecified = true;
                    sor.unitPriceHUFSpecified = true;

                    decimal alegyseg = 0M;

                    // For HUF, one unit price fills both price fields. A positive engedmeny raises
                    // the price. For example, 1000 with 5 becomes mker(1050, 2). A negative
                    // engedmeny is handled below as a discount, not in the price.
                    if (invoice.invoiceHead.invoiceDetail.currencyCode == "HUF")
                    {
                        alegyseg = (decimal)_item.nettoeladar;

                        if (_item.engedmeny > 0)
                        {
                            alegyseg = (decimal)strproc.mker(_item.nettoeladar * (1 + _item.engedmeny / 100), 2);
                        }

                        sor.unitPrice = alegyseg;
                        sor.unitPriceHUF = alegyseg;
                    }
                    else
                    {
                        // For foreign currency, unitPriceHUF is taken from the HUF net price and
                        // unitPrice from the currency net price. Each gets the same positive
                        // engedmeny uplift.
                        alegyseg = (decimal)_item.nettoeladar;

                        if (_item.engedmeny > 0)
                        {
                            alegyseg = (decimal)strproc.mker(_item.nettoeladar * (1 + _item.engedmeny / 100), 2);
                        }
                        sor.unitPriceHUF = alegyseg;

                        // After this point alegyseg holds the currency price, so a_ertek below is
                        // in invoice currency and a_ertek_forintban is in HUF.
                        alegyseg = (decimal)_item.nettodevizaeladar;

                        if (_item.engedmeny > 0)
                        {
                            alegyseg = (decimal)strproc.mker(_item.nettodevizaeladar * (1 + _item.engedmeny / 100), 2);
                        }

                        sor.unitPrice = alegyseg;
                    }

                    // A negative engedmeny reduces the line value. For example, quantity 2 at 1000
                    // with -10 gives 2 × 1000 × 0.9 = 1800. Otherwise the value is quantity ×
                    // price.
                    double a_ertek = _item.engedmeny < 0 ? _item.mennyiseg * (double)alegyseg * (1d + _item.engedmeny / 100d) : _item.mennyiseg * (double)alegyseg;
                    double a_ertek_forintban = _item.engedmeny < 0  ? _item.mennyiseg * (double)sor.unitPriceHUF * (1+ _item.engedmeny / 100) : _item.mennyiseg * (double)sor.unitPriceHUF;


                    // Only negative engedmeny values produce a discount block. The rate is the
                    // fraction (0.1 for -10). The value is the undiscounted amount minus a_ertek,
                    // so 2000 − 1800 = 200 in the example.
                    if (_item.engedmeny < 0)
                    {
                        decimal kedvezi = Convert.ToDecimal(Math.Abs(_item.engedmeny/100d));
                        sor.lineDiscountData = new navonline30.DiscountDataType();
                        sor.lineDiscountData.discountDescription = engmegnevstr;
                        sor.lineDiscountData.discountRate = kedvezi;
                        sor.lineDiscountData.discountRateSpecified = true;

                        sor.lineDiscountData.discountValue = Convert.ToDecimal(strproc.mker((double)alegyseg * _item.mennyiseg - a_ertek, 2));
                        sor.lineDiscountData.discountValueSpecified = true;
                    }

                    navonline30.LineAmountsNormalType lineamounts = new navonline30.LineAmountsNormalType();
                    lineamounts.lineVatRate = new navonline30.VatRateType();

                    lineamounts.lineNetAmountData = new navonline30.LineNetAmountDataType();

                    // Both net amounts go through strproc.mker with 2. The currency amount comes
                    // from a_ertek and the HUF amount from a_ertek_forintban.
                    lineamounts.lineNetAmountData.lineNetAmount = Convert.ToDecimal(strproc.mker(a_ertek, 2));
                    lineamounts.lineNetAmountData.lineNetAmountHUF = Convert.ToDecimal(strproc.mker(a_ertek_forintban, 2));

                    // The item's VAT type record supplies afatipusid. Getvatratetype fills
                    // lineVatRate from that, the item's VAT rate, eutip and altparxml.
                    afatip _afa = wkdc.afatip.FirstOrDefault(a => a.afatipid == _item.afatipid);
                    _navOnlineCommon.Getvatratetype(lineamounts.lineVatRate, altparxml, _bizinvoice.fejlec.eutip, _item.afa, _afa.afatipusid);

                    sor.Item = lineamounts;

                    // Only garanciajegy == 1 marks the line as an intermediated service.
                    if (_item.garanciajegy == 1)
                    {
                        sor.intermediatedService = true;
                    }

                    tetelsor.Add(sor);
                }

                ///ELŐLEG ÉS VÉGSZÁMLÁK BEÉPÍTÉS
                foreach (thivarcpenzadat _eloleg in _bizinvoice.eloleg.szamlak)
                {
                    // Each earlier advance or partial invoice adds one deduction line per entry of
                    // its VAT breakdown. Two advance invoices with two rates each give four lines,
                    // numbered on from the item lines.
                    for (int i = 0; i < _eloleg.afafelbont.Count; i++)
                    {
                        navonline30.LineType sor = new navonline30.LineType();
                        sor.lineNumber = rsor.ToString();
                        rsor++;

                        // Correcting invoices number these lines the same way as the item lines,
                        // continuing toprsor.
                        if (_bizinvoice.biztip.bt.besorolas == bizbesorol.Helyesbito)
                        {
                            sor.lineModificationReference = new navonline30.LineModificationReferenceType();
                            sor.lineModificationReference.lineNumberReference = toprsor.ToString();
                            sor.lineModificationReference.lineOperation = navonline30.LineOperationType.CREATE;
                            toprsor++;
                        }

                        sor.advanceData = new navonline30.AdvanceDataType();
                        sor.advanceData.advancePaymentData = new navonline30.AdvancePaymentDataType();
                        sor.advanceData.advancePaymentData.advanceOriginalInvoice = _eloleg.bszamstr;
                        // The advance payment date is the earlier invoice's VAT delivery date, and
                        // a zero exchange rate is sent as 1.
                        sor.advanceData.advancePaymentData.advancePaymentDate = _eloleg.afateljdat;
                        sor.advanceData.advancePaymentData.advanceExchangeRate = _eloleg.arfolyam == 0 ? 1M : Convert.ToDecimal(_eloleg.arfolyam);
                        sor.advanceData.advanceIndicator = true;

                        sor.lineExpressionIndicator = false;
                        sor.lineNatureIndicator = navonline30.LineNatureIndicatorType.OTHER;
                        sor.lineNatureIndicatorSpecified = true;

                        // The description joins the referenced document name, its number and its
                        // VAT delivery date in "yyyy.MM.dd." form.
                        string egyedisorszoveg = _eloleg.hivbiznev;
                        egyedisorszoveg += " " + _eloleg.bszamstr + " számú számla a fizetendő végösszegből levonva: " + _eloleg.afateljdat.ToString("yyyy.MM.dd.");

                        sor.lineDescription = egyedisorszoveg;

                        sor.quantity = 1;
                        sor.quantitySpecified = true;

                        // The deduction is negated, so a 10000 net advance gives a unit price and
                        // net amount of -10000. For foreign currency, unitPrice uses the currency
                        // net value and unitPriceHUF uses the HUF value.
                        decimal alegyseg = 0M;
                        if (invoice.invoiceHead.invoiceDetail.currencyCode == "HUF")
                        {
                            alegyseg = -1 * (decimal)_eloleg.afafelbont.NettoErtek(i);
                            sor.unitPrice = alegyseg;
                            sor.unitPriceHUF = alegyseg;
                        }
                        else
                        {
                            alegyseg = -1 * (decimal)_eloleg.afafelbont.NettoErtek(i);
                            sor.unitPriceHUF = alegyseg;

                            alegyseg = -1 * (decimal)_eloleg.afafelbont.DevNettoErtek(i);
                            sor.unitPrice = alegyseg;

                        }

                        sor.unitOfMeasureSpecified = true;
                        sor.unitPriceSpecified = true;
                        sor.unitPriceHUFSpecified = true;

                        navonline30.LineAmountsNormalType lineamounts = new navonline30.LineAmountsNormalType();
                        lineamounts.lineVatRate = new navonline30.VatRateType();

                        lineamounts.lineNetAmountData = new navonline30.LineNetAmountDataType();

                        double sorertek = (double)alegyseg;

                        lineamounts.lineNetAmountData.lineNetAmount = Convert.ToDecimal(strproc.mker(sorertek, 2));
                        // The HUF net amount is the negated unit price as it stands. The currency
                        // amount goes through strproc.mker with 2.
                        lineamounts.lineNetAmountData.lineNetAmountHUF = sor.unitPriceHUF;

                        // The VAT rate of this breakdown entry comes from its own VAT key, so each
                        // deduction line carries the rate of the part it reverses.
                        var afakey = _eloleg.afafelbont.Afakey(i);
                        afatip _elolegafa = wkdc.afatip.FirstOrDefault(a => a.afatipid == afakey);

                        _navOnlineCommon.Getvatratetype(lineamounts.lineVatRate, altparxml, _bizinvoice.fejlec.eutip, _eloleg.afafelbont.AfaKulcs(i), _elolegafa.afatipusid);

                        sor.Item = lineamounts;

                        tetelsor.Add(sor);
                    }
                }



                invoice.invoiceLines = new navonline30.LinesType();
                // Lines are never marked as merged. The array holds the item lines followed by the
                // deduction lines, in the order they were added.
                invoice.invoiceLines.mergedItemIndicator = false;
                invoice.invoiceLines.line = tetelsor.ToArray();
                invoice.invoiceSummary = new navonline30.SummaryType();

                List<navonline30.SummaryByVatRateType> saahfaffel = new List<navonline30.SummaryByVatRateType>();
                // One per-rate summary is added for each entry of the document's VAT breakdown, in
                // breakdown order.
                for (int i = 0; i < _bizinvoice.afabont.Count; i++)
                {
                    var reaafkulcsk = _bizinvoice.afabont.Afakey(i);
                    var reaafkulcs = _bizinvoice.afabont.AfaKulcs(i);
                    afatip _afak = wkdc.afatip.FirstOrDefault(a => a.afatipid == reaafkulcsk);
                    // The VAT category is looked up through the afatip record and then the
                    // afatipusok table. The afatipusid of that record goes to Getvatratetype.
                    afatipusok _afakar = wkdc.afatipusok.FirstOrDefault(a => a.afatipusid == _afak.afatipusid);

                    navonline30.SummaryByVatRateType afa = new navonline30.SummaryByVatRateType();
                    afa.vatRate = new navonline30.VatRateType();

                    _navOnlineCommon.Getvatratetype(afa.vatRate, altparxml, _bizinvoice.fejlec.eutip, reaafkulcs, _afakar.afatipusid);

                    afa.vatRateNetData = new navonline30.VatRateNetDataType();
                    afa.vatRateVatData = new navonline30.VatRateVatDataType();
                    afa.vatRateGrossData = new navonline30.VatRateGrossDataType();

                    // For HUF, each currency amount equals its HUF twin. Otherwise the currency
                    // fields take the Dev values and the HUF fields the HUF values.
                    if (invoice.invoiceHead.invoiceDetail.currencyCode == "HUF")
                    {
                        afa.vatRateNetData.vatRateNetAmount = (decimal)_bizinvoice.afabont.NettoErtek(i);
                        afa.vatRateNetData.vatRateNetAmountHUF = (decimal)_bizinvoice.afabont.NettoErtek(i);
                        afa.vatRateVatData.vatRateVatAmount = (decimal)_bizinvoice.afabont.AfaErtek(i);
                        afa.vatRateVatData.vatRateVatAmountHUF = (decimal)_bizinvoice.afabont.AfaErtek(i);
                        afa.vatRateGrossData.vatRateGrossAmount = (decimal)_bizinvoice.afabont.BruttoErtek(i);
                        afa.vatRateGrossData.vatRateGrossAmountHUF = (decimal)_bizinvoice.afabont.BruttoErtek(i);
                    }
                    else
                    {
                        afa.vatRateNetData.vatRateNetAmount = (decimal)_bizinvoice.afabont.DevNettoErtek(i);
                        afa.vatRateNetData.vatRateNetAmountHUF = (decimal)_bizinvoice.afabont.NettoErtek(i);
                        afa.vatRateVatData.vatRateVatAmount = (decimal)_bizinvoice.afabont.DevAfaErtek(i);
                        afa.vatRateVatData.vatRateVatAmountHUF = (decimal)_bizinvoice.afabont.AfaErtek(i);
                        afa.vatRateGrossData.vatRateGrossAmount = (decimal)_bizinvoice.afabont.DevBruttoErtek(i);
                        afa.vatRateGrossData.vatRateGrossAmountHUF = (decimal)_bizinvoice.afabont.BruttoErtek(i);
                    }
                    saahfaffel.Add(afa);
                }

                navonline30.SummaryNormalType szamlaosszetevo = new navonline30.SummaryNormalType();

                invoice.invoiceSummary.summaryGrossData = new navonline30.SummaryGrossDataType();

                // The VAT total is not stored; it is gross minus net. For example, net 10000 and
                // gross 12700 give 2700. For HUF the same figures fill both the currency and the
                // HUF fields.
                if (invoice.invoiceHead.invoiceDetail.currencyCode == "HUF")
                {
                    szamlaosszetevo.invoiceNetAmount = (decimal)_bizinvoice.fejlec.nettovegosszeg;
                    szamlaosszetevo.invoiceNetAmountHUF = (decimal)_bizinvoice.fejlec.nettovegosszeg;
                    szamlaosszetevo.invoiceVatAmount = (decimal)(_bizinvoice.fejlec.bruttovegosszeg - _bizinvoice.fejlec.nettovegosszeg);
                    invoice.invoiceSummary.summaryGrossData.invoiceGrossAmount = (decimal)_bizinvoice.fejlec.bruttovegosszeg;

                    szamlaosszetevo.invoiceVatAmountHUF = (decimal)(_bizinvoice.fejlec.bruttovegosszeg - _bizinvoice.fejlec.nettovegosszeg);
                }
                else
                {
                    // For foreign currency, the net, VAT and gross amounts come from the currency
                    // totals through strproc.mker with 2, while the net amount in HUF is taken
                    // directly from the HUF header total.
                    szamlaosszetevo.invoiceNetAmount = (decimal)strproc.mker(_bizinvoice.fejlec.devizanettovegosszeg, 2);
                    szamlaosszetevo.invoiceNetAmountHUF = (decimal)_bizinvoice.fejlec.nettovegosszeg;

                    szamlaosszetevo.invoiceVatAmount = (decimal)strproc.mker((double)(_bizinvoice.fejlec.devizabruttovegosszeg - _bizinvoice.fejlec.devizanettovegosszeg), 2);
                    szamlaosszetevo.invoiceVatAmountHUF = (decimal)strproc.mker(_bizinvoice.fejlec.bruttovegosszeg - _bizinvoice.fejlec.nettovegosszeg, 2);
                    invoice.invoiceSummary.summaryGrossData.invoiceGrossAmount = (decimal)strproc.mker(_bizinvoice.fejlec.devizabruttovegosszeg, 2);
                }

                szamlaosszetevo.summaryByVatRate = saahfaffel.ToArray();

                // The HUF gross amount always comes from the HUF header total, whatever the
                // currency.
                invoice.invoiceSummary.summaryGrossData.invoiceGrossAmountHUF = (decimal)_bizinvoice.fejlec.bruttovegosszeg;

                List<navonline30.SummaryNormalType> szamlaosszetovok = new List<navonline30.SummaryNormalType>();

                szamlaosszetovok.Add(szamlaosszetevo);
                // The summary holds exactly one normal-type entry, which carries the per-rate
                // list.
                invoice.invoiceSummary.Items = szamlaosszetovok.ToArray();

                invoices.Add(invoice);

                invoiceData.invoiceMain.Items = invoices.ToArray();


                XmlWriterSettings settings = null;
                settings = new XmlWriterSettings();
                settings.Indent = true;
                // The serializer uses the invoice data namespace shown here as its default
                // namespace.
                XmlSerializer ser = new XmlSerializer(typeof(navonline30.InvoiceData), "http://online-szamla.nav.gov.hu/api/v1/invoice/base");

                // The text is taken and passed through clearxsi while the writers are still open
                // inside the using blocks.
                using (var output = new navxml.StringWriterUtf8())
                using (XmlWriter writer = XmlWriter.Create(output, settings))
                {
                    ser.Serialize(writer, invoiceData);
                    invoiceDatat = output.ToString();
                    invoiceDatat = _navOnlineCommon.clearxsi(invoiceDatat);
                }

                xml = invoiceDatat;

            }
            catch (Exception hiba)
            {
                // On any failure xml holds the collected exception messages instead of invoice
                // data, and the result is false.
                xml = navonline.onlineinvoice.GetExceptionMessages(hiba, "");
                ret = false;
            }

            return ret;
        }

        /// <summary>fejlec.eutip values (0 domestic, 1 EU taxable person with domestic VAT, 2 intra-community, 3 outside the EU).</summary>
        public static class eu_tipus
        {
            public const short Belföldi = 0;
            public const short EUs_adószámos_adóalany = 1;
            public const short Kozossegen_belul = 2;
            public const short Kozossegen_kivuliAFA_33 = 3;
        }

        /// <summary>biztip.bt.besorolas values: 5 advance invoice, 100 correcting invoice.</summary>
        public static class bizbesorol
        {
            public const short Eloleg = 5;
            public const short Helyesbito = 100;
        }

        /// <summary>Keys of the company parameters (cegadat).</summary>
        public static class InvoiceAdoszamok
        {
            public const string Csoptulajdonosvezetouadoszama = "Csoptulajdonosvezetouadoszama";
            public const string Csoportosiproaadoszam = "Csoportosiproaadoszam";
            public const string KisKerJovediSzam = "KisKerJovediSzam";
        }

        /// <summary>Keys of the VAT-group settings in altpar.</summary>
        public static class EUTIPCSOP
        {
            public const string Alanyiadomentes = "Alanyiadomentes";
            public const string Kisado = "Kisado";
            public const string PKmodszerint = "PKmodszerint";
        }

        /// <summary>
        /// This key names the partner parameter that holds the tax-number kind read by
        /// CreateNavOnlineXml30.
        /// </summary>
        public static class PartnerAdofajta
        {
            public const string Adoszamfajta = "Adoszamfajta";
        }

        /// <summary>
        /// This key names the partner parameter that holds the customer's country code.
        /// </summary>
        public static class CompanyAddress
        {
            public const string countryCode = "countryCode";
        }

        /// <summary>
        /// HUN holds "HU", which is used as the customer country when the partner has no country
        /// parameter.
        /// </summary>
        public static class DEFhunCiter
        {
            public const string HUN = "HU";
        }

        /// <summary>
        /// The enum member's name is the key under which the discount description is looked up in
        /// the program's Altparam.
        /// </summary>
        public enum Altparameterek { Engmnev }

        /// <summary>
        /// This date format is used for the delivery and payment dates, so 5 March 2024 is written
        /// as "2024-03-05".
        /// </summary>
        public const string dateonly = "yyyy-MM-dd";
        #endregion
    }
}
