/*
 * Turns a read invoice (tbizadat) into XML in two ways, as part of torzsadatok. Szamla2xml builds
 * an invoiceData tree from the document itself: supplier and customer blocks, a header, one line
 * per item plus negative lines for used advance invoices, and a per-VAT-rate summary. It then
 * builds a separate XMLAlairas document with customer codes, notes, licence numbers and a net
 * total, and saves each file only if no file exists at its path. NavXmlCreate selects the invoices
 * of a date or number range from wkdc, reads each one through Bizonylatkiolvas and maps it with
 * NavXmlSzamla, which fills addresses through NavXmlCim, into a szamla_tipus that a navxmlclass
 * collects, writes and zips. Both paths take the supplier address from GetTavnyomtatasparameter
 * and the tax number from badat.cegadat; Szamla2xml picks HUF or foreign amounts by
 * fejlec.devizae, while NavXmlSzamla reads only the HUF fields.
 */
using System;
using System.Linq;
using System.Windows;
using obratiacommon;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using navxml;


namespace obratia
{
    public partial class torzsadatok
    {        
        /// <summary>
        /// Fills two XML files from an already read document: filenev gets the invoiceData tree,
        /// and a sibling path gets the XMLAlairas data. Result stays true throughout, so the method
        /// returns true whenever it reaches the end, and any exception from the XML or file calls
        /// goes to the caller.
        /// </summary>
        public bool Szamla2xml(tbizadat badat, ref string err, string filenev)
        {
            // Sums the per-rate net amounts over the loop that builds the summary, always from
            // NettoErtek, the non-currency value, even on foreign currency documents; the companion
            // file writes this total as OsszesenNetto.
            double afaertek = 0;

            bool Result = true;
            // nyelvispc separates a local name from its foreign name. The foreign name is appended
            // whenever fejlec.nyelvid is positive and that name is non-empty, so names A and B
            // give "A B".
            string nyelvispc = " ";

            // A fresh NumberFormatInfo carries invariant defaults, including "," as the group
            // separator. With the decimal separator set to ".", the pattern "{0:#,0.00}" used
            // throughout gives 1234.5 as "1,234.50" whatever the machine culture is.
            NumberFormatInfo nfo = new System.Globalization.NumberFormatInfo();
            nfo.NumberDecimalSeparator = ".";

            XmlDocument doc = new XmlDocument();

            // The declaration is appended before the root element, so Save writes it first.
            XmlNode node = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(node);

            //<invoiceData>
            XmlNode nInvoiceData = doc.CreateElement("invoiceData");//gyökérelem  
            // The default namespace is set through a plain xmlns attribute, and the CreateElement
            // calls below pass no namespace URI. The elements fall under this namespace only in
            // the saved text, not in the DOM.
            XmlAttribute nInvoiceData_xmlns = doc.CreateAttribute("xmlns");
            nInvoiceData_xmlns.Value = "http://schemas.nav.gov.hu/OSA/3.0/data";
            nInvoiceData.Attributes.Append(nInvoiceData_xmlns);
            // Binds the n prefix that the address element names below start with.
            XmlAttribute nInvoiceData_n = doc.CreateAttribute("xmlns:n");
            nInvoiceData.Attributes.Append(nInvoiceData_n);
            nInvoiceData_n.Value = "http://schemas.nav.gov.hu/NTCA/1.0/common";
            // The root is attached at once, but its children are attached later; the order of the
            // AppendChild calls, not the order of creation, sets the element order in the file.
            doc.AppendChild(nInvoiceData);

            //<invoiceMain>
            XmlNode nInvoiceMain = doc.CreateElement("invoiceMain");

            //<supplierInfo>
            XmlNode nInvoice_invoiceHead_supplierInfo = doc.CreateElement("supplierInfo");

            // The supplier name comes from badat.regcegnev, and the tax number below is looked up
            // under the key adoszam in badat.cegadat.
            XmlNode nInvoice_invoiceHead_supplierInfo_TaxNumber = doc.CreateElement("name");
            nInvoice_invoiceHead_supplierInfo_TaxNumber.InnerText = badat.regcegnev;
            nInvoice_invoiceHead_supplierInfo.AppendChild(nInvoice_invoiceHead_supplierInfo_TaxNumber);

            XmlNode nInvoice_invoiceHead_supplierInfo_GroupTaxNumber = doc.CreateElement("adoszam");
            nInvoice_invoiceHead_supplierInfo_GroupTaxNumber.InnerText = strproc.FindStringParam(badat.cegadat, "adoszam", "");
            nInvoice_invoiceHead_supplierInfo.AppendChild(nInvoice_invoiceHead_supplierInfo_GroupTaxNumber);
            
            XmlNode nInvoice_invoiceHead_supplierInfo_Name = doc.CreateElement("name");
            nInvoice_invoiceHead_supplierInfo_Name.InnerText = MiazIp();

            // GetTavnyomtatasparameter is called with null here, while NavXmlCreate passes wkdc.
            // ceg is read again near the end for e_egyebadat.
            Tavnyomtatasparameter ceg = GetTavnyomtatasparameter(null);

            XmlNode nInvoice_invoiceHead_supplierInfo_addr = doc.CreateElement("supplierAddress");
            
            // Address values are copied as they are, so an empty field still produces an empty
            // element; unlike NavXmlCim, no part is left out. The street name utca goes into
            // additionalAddressDetail.
            XmlNode nInvoice_invoiceHead_supplierInfo_addr_Country = doc.CreateElement("n:countryCode");
            nInvoice_invoiceHead_supplierInfo_addr_Country.InnerText = ceg.orszag;
            XmlNode nInvoice_invoiceHead_supplierInfo_addr_City = doc.CreateElement("n:city");
            nInvoice_invoiceHead_supplierInfo_addr_City.InnerText = ceg.telepules;
            XmlNode nInvoice_invoiceHead_supplierInfo_addr_PostalCode = doc.CreateElement("n:postalCode");
            nInvoice_invoiceHead_supplierInfo_addr_PostalCode.InnerText = ceg.irsz;
            XmlNode nInvoice_invoiceHead_supplierInfo_addr_Streetname = doc.CreateElement("n:additionalAddressDetail");
            nInvoice_invoiceHead_supplierInfo_addr_Streetname.InnerText = ceg.utca;
            XmlNode nInvoice_invoiceHead_supplierInfo_addr_Public = doc.CreateElement("n:publicPlaceCategory");
            nInvoice_invoiceHead_supplierInfo_addr_Public.InnerText = ceg.kozterjell;
            XmlNode nInvoice_invoiceHead_supplierInfo_addr_Housenumber = doc.CreateElement("n:number");
            nInvoice_invoiceHead_supplierInfo_addr_Housenumber.InnerText = ceg.hazszam;
            XmlNode nInvoice_invoiceHead_supplierInfo_addr_Building = doc.CreateElement("n:building");
            nInvoice_invoiceHead_supplierInfo_addr_Building.InnerText = ceg.epulet;
            XmlNode nInvoice_invoiceHead_supplierInfo_addr_Staircase = doc.CreateElement("n:staircase");
            nInvoice_invoiceHead_supplierInfo_addr_Staircase.InnerText = ceg.lepcsohaz;
            XmlNode nInvoice_invoiceHead_supplierInfo_addr_floor = doc.CreateElement("n:floor");
            nInvoice_invoiceHead_supplierInfo_addr_floor.InnerText = ceg.emelet;
            XmlNode nInvoice_invoiceHead_supplierInfo_addr_Door = doc.CreateElement("n:door");
            nInvoice_invoiceHead_supplierInfo_addr_Door.InnerText = ceg.ajto;

            // This AppendChild sequence, country first and door last, is the element order in the
            // file, so reordering these calls changes the output.
            nInvoice_invoiceHead_supplierInfo_addr.AppendChild(nInvoice_invoiceHead_supplierInfo_addr_Country);
            nInvoice_invoiceHead_supplierInfo_addr.AppendChild(nInvoice_invoiceHead_supplierInfo_addr_City);
            nInvoice_invoiceHead_supplierInfo_addr.AppendChild(nInvoice_invoiceHead_supplierInfo_addr_PostalCode);
            nInvoice_invoiceHead_supplierInfo_addr.AppendChild(nInvoice_invoiceHead_supplierInfo_addr_Streetname);
            nInvoice_invoiceHead_supplierInfo_addr.AppendChild(nInvoice_invoiceHead_supplierInfo_addr_Public);
            nInvoice_invoiceHead_supplierInfo_addr.AppendChild(nInvoice_invoiceHead_supplierInfo_addr_Housenumber);
            nInvoice_invoiceHead_supplierInfo_addr.AppendChild(nInvoice_invoiceHead_supplierInfo_addr_Building);
            nInvoice_invoiceHead_supplierInfo_addr.AppendChild(nInvoice_invoiceHead_supplierInfo_addr_Staircase);
            nInvoice_invoiceHead_supplierInfo_addr.AppendChild(nInvoice_invoiceHead_supplierInfo_addr_floor);
            nInvoice_invoiceHead_supplierInfo_addr.AppendChild(nInvoice_invoiceHead_supplierInfo_addr_Door);

            nInvoice_invoiceHead_supplierInfo.AppendChild(nInvoice_invoiceHead_supplierInfo_addr);

            

            // The customer name joins nev1 and nev2 with a space and trims the result, so an empty
            // nev2 leaves no trailing blank.
            XmlNode nInvoice_invoiceHead_customerInfo = doc.CreateElement("customerInfo");

            XmlNode nInvoice_invoiceHead_customerInfo_Name = doc.CreateElement("name");
            nInvoice_invoiceHead_customerInfo_Name.InnerText = (badat.partner.nev1 + " " + badat.partner.nev2).Trim();
            nInvoice_invoiceHead_customerInfo.AppendChild(nInvoice_invoiceHead_customerInfo_Name);

            // Only EUs_adószámos_adóalany writes communityVatNumber from euadoszam; every other
            // eu_tipus writes adoszam. The customer therefore always gets exactly one tax number
            // element, which may be empty.
            if (badat.fejlec.eutip == eu_tipus.EUs_adószámos_adóalany)
            {
                XmlNode nInvoice_invoiceHead_customerInfo_TaxNumber = doc.CreateElement("communityVatNumber");
                nInvoice_invoiceHead_customerInfo_TaxNumber.InnerText = badat.partner.euadoszam;
                nInvoice_invoiceHead_customerInfo.AppendChild(nInvoice_invoiceHead_customerInfo_TaxNumber);
            }
            else
            {
                XmlNode nInvoice_invoiceHead_customerInfo_TaxNumber = doc.CreateElement("adoszam");
                nInvoice_invoiceHead_customerInfo_TaxNumber.InnerText = badat.partner.adoszam;
                nInvoice_invoiceHead_customerInfo.AppendChild(nInvoice_invoiceHead_customerInfo_TaxNumber);
            }

            // The customer address has the same shape and order as the supplier's, with every
            // value taken from badat.partner.
            XmlNode nInvoice_invoiceHead_customerInfo_addr = doc.CreateElement("customerAddress");
            XmlNode nInvoice_invoiceHead_customerInfo_addr_Country = doc.CreateElement("n:countryCode");
            nInvoice_invoiceHead_customerInfo_addr_Country.InnerText = badat.partner.orszag;
            XmlNode nInvoice_invoiceHead_customerInfo_addr_City = doc.CreateElement("n:city");
            nInvoice_invoiceHead_customerInfo_addr_City.InnerText = badat.partner.telepules;
            XmlNode nInvoice_invoiceHead_customerInfo_addr_PostalCode = doc.CreateElement("n:postalCode");
            nInvoice_invoiceHead_customerInfo_addr_PostalCode.InnerText = badat.partner.irsz;
            XmlNode nInvoice_invoiceHead_customerInfo_addr_Streetname = doc.CreateElement("n:additionalAddressDetail");
            nInvoice_invoiceHead_customerInfo_addr_Streetname.InnerText = badat.partner.utca;
            XmlNode nInvoice_invoiceHead_customerInfo_addr_Public = doc.CreateElement("n:publicPlaceCategory");
            nInvoice_invoiceHead_customerInfo_addr_Public.InnerText = badat.partner.kozterjell;
            XmlNode nInvoice_invoiceHead_customerInfo_addr_Housenumber = doc.CreateElement("n:number");
            nInvoice_invoiceHead_customerInfo_addr_Housenumber.InnerText = badat.partner.hazszam;
            XmlNode nInvoice_invoiceHead_customerInfo_addr_Building = doc.CreateElement("n:building");
            nInvoice_invoiceHead_customerInfo_addr_Building.InnerText = badat.partner.epulet;
            XmlNode nInvoice_invoiceHead_customerInfo_addr_Staircase = doc.CreateElement("n:staircase");
            nInvoice_invoiceHead_customerInfo_addr_Staircase.InnerText = badat.partner.lepcsohaz;
            XmlNode nInvoice_invoiceHead_customerInfo_addr_floor = doc.CreateElement("n:floor");
            nInvoice_invoiceHead_customerInfo_addr_floor.InnerText = badat.partner.emelet;
            XmlNode nInvoice_invoiceHead_customerInfo_addr_Door = doc.CreateElement("n:door");
            nInvoice_invoiceHead_customerInfo_addr_Door.InnerText = badat.partner.ajto;

            nInvoice_invoiceHead_customerInfo_addr.AppendChild(nInvoice_invoiceHead_customerInfo_addr_Country);
            nInvoice_invoiceHead_customerInfo_addr.AppendChild(nInvoice_invoiceHead_customerInfo_addr_City);
            nInvoice_invoiceHead_customerInfo_addr.AppendChild(nInvoice_invoiceHead_customerInfo_addr_PostalCode);
            nInvoice_invoiceHead_customerInfo_addr.AppendChild(nInvoice_invoiceHead_customerInfo_addr_Streetname);
            nInvoice_invoiceHead_customerInfo_addr.AppendChild(nInvoice_invoiceHead_customerInfo_addr_Public);
            nInvoice_invoiceHead_customerInfo_addr.AppendChild(nInvoice_invoiceHead_customerInfo_addr_Housenumber);
            nInvoice_invoiceHead_customerInfo_addr.AppendChild(nInvoice_invoiceHead_customerInfo_addr_Building);
            nInvoice_invoiceHead_customerInfo_addr.AppendChild(nInvoice_invoiceHead_customerInfo_addr_Staircase);
            nInvoice_invoiceHead_customerInfo_addr.AppendChild(nInvoice_invoiceHead_customerInfo_addr_floor);
            nInvoice_invoiceHead_customerInfo_addr.AppendChild(nInvoice_invoiceHead_customerInfo_addr_Door);
            nInvoice_invoiceHead_customerInfo.AppendChild(nInvoice_invoiceHead_customerInfo_addr);

            //<invoiceHead> - a többi elem
            XmlNode nInvoice_invoiceHead_fejaadat = doc.CreateElement("invoiceHead");

            XmlNode nInvoice_invoiceHead_fejdat_invnum = doc.CreateElement("invoiceNumber");
            nInvoice_invoiceHead_fejdat_invnum.InnerText = badat.fejlec.bszamstr;
            nInvoice_invoiceHead_fejaadat.AppendChild(nInvoice_invoiceHead_fejdat_invnum);

            XmlNode nInvoice_invoiceHead_fejaadat_tranzdatum = doc.CreateElement("invoiceIssueDate");
            nInvoice_invoiceHead_fejaadat_tranzdatum.InnerText = badat.fejlec.bizkelt.ToString("yyyy-MM-dd");
            nInvoice_invoiceHead_fejaadat.AppendChild(nInvoice_invoiceHead_fejaadat_tranzdatum);

            XmlNode nInvoice_invoiceHead_fejaadat_teljdat = doc.CreateElement("deliveryDate");
            nInvoice_invoiceHead_fejaadat_teljdat.InnerText = badat.fejlec.teljdat.ToString("yyyy-MM-dd");
            nInvoice_invoiceHead_fejaadat.AppendChild(nInvoice_invoiceHead_fejaadat_teljdat);

            XmlNode nInvoice_invoiceHead_fejaadat_fizethat = doc.CreateElement("paymentDate");
            nInvoice_invoiceHead_fejaadat_fizethat.InnerText = badat.fejlec.fizhat.ToString("yyyy-MM-dd");
            nInvoice_invoiceHead_fejaadat.AppendChild(nInvoice_invoiceHead_fejaadat_fizethat); // fizetesi hatarido

            // paymentMethod takes fizmod.fz.fiznev plus the foreign name under the nyelvid rule.
            // paymentMethodOwn below applies the same rule to the document type name
            // biztip.bt.nev.
            XmlNode nInvoice_invoiceHead_fejaadat_paymentMethod = doc.CreateElement("paymentMethod");
            nInvoice_invoiceHead_fejaadat_paymentMethod.InnerText = badat.fizmod.fz.fiznev;
            if (badat.fejlec.nyelvid > 0 && !string.IsNullOrEmpty(badat.fizmod.idegennev))
            {
                nInvoice_invoiceHead_fejaadat_paymentMethod.InnerText = nInvoice_invoiceHead_fejaadat_paymentMethod.InnerText + nyelvispc + badat.fizmod.idegennev;
            }
            nInvoice_invoiceHead_fejaadat.AppendChild(nInvoice_invoiceHead_fejaadat_paymentMethod);

            XmlNode nInvoice_invoiceHead_fejaadat_paymentMethodnev = doc.CreateElement("paymentMethodOwn");
            nInvoice_invoiceHead_fejaadat_paymentMethodnev.InnerText = badat.biztip.bt.nev;
            if (badat.fejlec.nyelvid > 0 && !string.IsNullOrEmpty(badat.biztip.bt.idegennev))
            {
                nInvoice_invoiceHead_fejaadat_paymentMethodnev.InnerText = nInvoice_invoiceHead_fejaadat_paymentMethodnev.InnerText + nyelvispc + badat.biztip.bt.idegennev;
            }
            nInvoice_invoiceHead_fejaadat.AppendChild(nInvoice_invoiceHead_fejaadat_paymentMethodnev);

            // paidAmount lists the referenced documents of badat.hivbiz and then the advance
            // invoices as one comma-separated string.
            XmlNode nInvoice_invoiceHead_fejaadat_paidamounts = doc.CreateElement("paidAmount");
            string nInvoice_invoiceHead_fejaadat_paidamounts_tmp = string.Empty;

            foreach (thivarcpenzadat biz in badat.hivbiz)
            {
                // Entries classified as Eloleg are skipped in both branches; advance invoices are
                // listed from badat.eloleg.szamlak below. With nyelvid 0, an entry with name N and
                // number 12 adds "N 12, ".
                if (badat.fejlec.nyelvid == 0)
                {
                    if (biz.hivbesorolas != bizbesorol.Eloleg)
                        nInvoice_invoiceHead_fejaadat_paidamounts_tmp = nInvoice_invoiceHead_fejaadat_paidamounts_tmp + biz.hivbiznev + " " + biz.bszamstr + ", ";
                }
                else
                {
                        // Any non-zero nyelvid takes this branch. The foreign name goes between
                        // the name and the number only when nyelvid is positive, so a negative
                        // value adds nothing extra.
                        if (biz.hivbesorolas != bizbesorol.Eloleg)
                        {
                            nInvoice_invoiceHead_fejaadat_paidamounts_tmp = nInvoice_invoiceHead_fejaadat_paidamounts_tmp + biz.hivbiznev;
                            if (badat.fejlec.nyelvid > 0 && !string.IsNullOrEmpty(biz.idegenhivbiznev))
                            {
                                nInvoice_invoiceHead_fejaadat_paidamounts_tmp = nInvoice_invoiceHead_fejaadat_paidamounts_tmp + nyelvispc + biz.idegenhivbiznev;
                            }
                            nInvoice_invoiceHead_fejaadat_paidamounts_tmp = nInvoice_invoiceHead_fejaadat_paidamounts_tmp + " " + biz.bszamstr + ", ";
                        }
                }
            }

            // Advance invoices are listed after the referenced documents with their gross amount
            // and currency, e.g. "1,000.00 EUR".
            if (badat.eloleg.szamlak.Count() > 0)
            {
                foreach (thivarcpenzadat biz in badat.eloleg.szamlak)
                {
                    nInvoice_invoiceHead_fejaadat_paidamounts_tmp = nInvoice_invoiceHead_fejaadat_paidamounts_tmp + biz.hivbiznev;
                    if (badat.fejlec.nyelvid > 0 && !string.IsNullOrEmpty(biz.idegenhivbiznev))
                    {
                        nInvoice_invoiceHead_fejaadat_paidamounts_tmp = nInvoice_invoiceHead_fejaadat_paidamounts_tmp + nyelvispc + biz.idegenhivbiznev;
                    }
                    // Each advance entry also carries its gross amount: name N, number 7 and
                    // brutto 1000 on a HUF document add "N 7 1,000.00 HUF, ".
                    nInvoice_invoiceHead_fejaadat_paidamounts_tmp = nInvoice_invoiceHead_fejaadat_paidamounts_tmp + " " + biz.bszamstr + " " + string.Format(nfo, "{0:#,0.00}", biz.brutto);

                    if (string.IsNullOrEmpty(badat.fejlec.devrovnev))
                        nInvoice_invoiceHead_fejaadat_paidamounts_tmp = nInvoice_invoiceHead_fejaadat_paidamounts_tmp + " HUF, ";
                    else
                        nInvoice_invoiceHead_fejaadat_paidamounts_tmp = nInvoice_invoiceHead_fejaadat_paidamounts_tmp + " " + badat.fejlec.devrovnev + ", ";
                }
            }

            // Removes the trailing ", "; for "A 1, " the result is "A 1".
            if (nInvoice_invoiceHead_fejaadat_paidamounts_tmp.Length > 0) nInvoice_invoiceHead_fejaadat_paidamounts_tmp = nInvoice_invoiceHead_fejaadat_paidamounts_tmp.Substring(0, nInvoice_invoiceHead_fejaadat_paidamounts_tmp.Length - 2);

            // With no references and no advances the text stays empty and paidAmount is left out.
            // The trimming above runs only on non-empty text, so Substring never gets a negative
            // length.
            nInvoice_invoiceHead_fejaadat_paidamounts.InnerText = nInvoice_invoiceHead_fejaadat_paidamounts_tmp;
            if (!string.IsNullOrEmpty(nInvoice_invoiceHead_fejaadat_paidamounts.InnerText)) nInvoice_invoiceHead_fejaadat.AppendChild(nInvoice_invoiceHead_fejaadat_paidamounts);

            //Megjegyzések

            //belső
            XmlNode nInvoice_invoiceHead_fejaadat_comments_internal = doc.CreateElement("comments");
            // The document note megjbiz is written as comments only when it is non-empty.
            nInvoice_invoiceHead_fejaadat_comments_internal.InnerText = badat.fejlec.megjbiz;
            if (!string.IsNullOrEmpty(nInvoice_invoiceHead_fejaadat_comments_internal.InnerText)) nInvoice_invoiceHead_fejaadat.AppendChild(nInvoice_invoiceHead_fejaadat_comments_internal);

            XmlNode nInvoice_invoiceHead_fejaadat_currencycode = doc.CreateElement("currencyCode");
            // currencyCode falls back to HUF when devrovnev is null or empty, the same test used
            // for the advance entries above.
            if (string.IsNullOrEmpty(badat.fejlec.devrovnev)) nInvoice_invoiceHead_fejaadat_currencycode.InnerText = "HUF"; else nInvoice_invoiceHead_fejaadat_currencycode.InnerText = badat.fejlec.devrovnev;
            nInvoice_invoiceHead_fejaadat.AppendChild(nInvoice_invoiceHead_fejaadat_currencycode);

            XmlNode nInvoice_invoiceHead_fejaadat_exchangerate = doc.CreateElement("exchangeRate");
            double devizaosszeg = 0;
            // Only a positive devizae writes the stored rate, formatted through nfo, so 385.25
            // becomes "385.25". Zero or a negative value writes "1".
            if (badat.fejlec.devizae > 0)
            {
                nInvoice_invoiceHead_fejaadat_exchangerate.InnerText = badat.fejlec.arfolyam.ToString(nfo);
                for (int i = 0; i < badat.afabont.Count; i++)
                {
                    devizaosszeg = devizaosszeg + badat.afabont.AfaErtek(i);
                }
            }
            else
            {
                nInvoice_invoiceHead_fejaadat_exchangerate.InnerText = "1";
            }
            nInvoice_invoiceHead_fejaadat.AppendChild(nInvoice_invoiceHead_fejaadat_exchangerate);

            // These appends place invoiceHead, though built last, after supplierInfo and
            // customerInfo. invoiceMain then becomes the first child of the root, ahead of
            // invoiceLines and invoiceSummary.
            nInvoiceMain.AppendChild(nInvoice_invoiceHead_supplierInfo);
            nInvoiceMain.AppendChild(nInvoice_invoiceHead_customerInfo);
            nInvoiceMain.AppendChild(nInvoice_invoiceHead_fejaadat);

            nInvoiceData.AppendChild(nInvoiceMain);

            //tetelek
            XmlNode nInvoice_tetelek = doc.CreateElement("invoiceLines");
            // lineNumber keeps counting across the product lines and the advance lines that follow
            // them: three products get 1 to 3, and the first advance line gets 4.
            int lineNumber = 1;
            string dllparstr = "aruk." + strproc.FindStringParam(badat.altpar,"helyi", "felso") + ".";

            //áruk
            foreach (tteteladat tetel in badat.tetelek)
            {
                // Builds one line element per item of badat.tetelek, carrying its lineNumber
                // attribute.
                XmlNode nInvoice_tetelek_tetel = doc.CreateElement("line");

                XmlAttribute nInvoice_tetelek_lineNumber = doc.CreateAttribute("lineNumber");
                nInvoice_tetelek_lineNumber.Value = lineNumber.ToString();
                nInvoice_tetelek_tetel.Attributes.Append(nInvoice_tetelek_lineNumber);

                XmlNode nInvoice_tetelek_tetel_productcode = doc.CreateElement("productCode");
                // productCode joins termekkid and the product name with " - ", so K1 and Name give
                // "K1 - Name", and any foreign name is added after that.
                nInvoice_tetelek_tetel_productcode.InnerText = tetel.termekkid + " - " + tetel.termek.nev;
                if (badat.fejlec.nyelvid > 0 && !string.IsNullOrEmpty(tetel.termek.idegennev))
                {
                    nInvoice_tetelek_tetel_productcode.InnerText = nInvoice_tetelek_tetel_productcode.InnerText + nyelvispc + tetel.termek.idegennev;
                }
                nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_productcode);


                XmlNode nInvoice_tetelek_tetel_productname = doc.CreateElement("productName");
                // productName takes besorolas1 when the aj/lsn integer in badat.dllparam.param is
                // 1, or is missing, since 1 is the default. It takes besorolas2 when the value is
                // 2. Any other value leaves the element empty but still written.
                if (strproc.FindIntegerParam(badat.dllparam.param, "aj/lsn", 1) == 1 ) nInvoice_tetelek_tetel_productname.InnerText = tetel.termek.besorolas1;
                if (strproc.FindIntegerParam(badat.dllparam.param, "aj/lsn", 1) == 2 ) nInvoice_tetelek_tetel_productname.InnerText = tetel.termek.besorolas2;
                nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_productname);

                XmlNode nInvoice_tetelek_tetel_unitofmeasure = doc.CreateElement("unitOfMeasure");
                nInvoice_tetelek_tetel_unitofmeasure.InnerText = tetel.kegysegadat.knev;
                if (badat.fejlec.nyelvid > 0 && !string.IsNullOrEmpty(tetel.kegysegadat.idegenknev))
                {
                    nInvoice_tetelek_tetel_unitofmeasure.InnerText = nInvoice_tetelek_tetel_unitofmeasure.InnerText + nyelvispc + tetel.kegysegadat.idegenknev;
                }
                nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_unitofmeasure);

                XmlNode nInvoice_tetelek_tetel_tetelmennyiseg = doc.CreateElement("quantity");
                // Quantities are shown with two decimals and group separators, so 1500 becomes
                // "1,500.00", and any further decimals are rounded away in the text.
                nInvoice_tetelek_tetel_tetelmennyiseg.InnerText = string.Format(nfo, "{0:#,0.00}", tetel.mennyiseg);
                nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_tetelmennyiseg);

                XmlNode nInvoice_tetelek_tetel_unitprice = doc.CreateElement("unitPrice");
                // HUF documents (devizae 0) use the HUF price nettoeladar, others the foreign
                // price nettodevizaeladar. The same choice picks the source of the net, VAT and
                // gross below, so each line is in one currency.
                if(badat.fejlec.devizae == 0)
                    nInvoice_tetelek_tetel_unitprice.InnerText = string.Format(nfo, "{0:#,0.00}", tetel.nettoeladar);
                else
                    nInvoice_tetelek_tetel_unitprice.InnerText = string.Format(nfo, "{0:#,0.00}", tetel.nettodevizaeladar);
                nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_unitprice);

                XmlNode nInvoice_tetelek_tetel_linenetamount = doc.CreateElement("lineNetAmount");
                // The net amount is quantity times unit price times (1 + engedmeny / 100). With
                // engedmeny 0 the factor is 1, so a quantity of 3 at 10.00 gives "30.00".
                if (badat.fejlec.devizae == 0)
                    nInvoice_tetelek_tetel_linenetamount.InnerText = string.Format(nfo, "{0:#,0.00}", tetel.mennyiseg * tetel.nettoeladar * (1 + tetel.engedmeny / 100));
                else
                    nInvoice_tetelek_tetel_linenetamount.InnerText = string.Format(nfo, "{0:#,0.00}", tetel.mennyiseg * tetel.nettodevizaeladar * (1 + tetel.engedmeny / 100));
                nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_linenetamount);

                XmlNode nInvoice_tetelek_tetel_vatkod = doc.CreateElement("vatRateCode");
                // The VAT code element holds the rate name text afatetnev from the line's VAT
                // type.
                nInvoice_tetelek_tetel_vatkod.InnerText = tetel.afatipadat.afatipdat.afatetnev;
                nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_vatkod);


                // atiszto repeats the lineNetAmount computation without rounding, so VAT and gross
                // are derived from the same value.
                double atiszto = 0;

                if (badat.fejlec.devizae == 0)
                {
                    atiszto = tetel.mennyiseg * tetel.nettoeladar * (1 + tetel.engedmeny / 100);
                }
                else
                {
                    atiszto = tetel.mennyiseg * tetel.nettodevizaeladar * (1 + tetel.engedmeny / 100);
                }

                // VAT and gross are computed from unrounded doubles and rounded only when
                // formatted. The printed gross can therefore differ by a cent from the printed net
                // plus the printed VAT.
                double tetel_afaerteke = atiszto * (tetel.afa / 100);

                XmlNode nInvoice_tetelek_tetel_vatAmount = doc.CreateElement("lineVatAmount");
                nInvoice_tetelek_tetel_vatAmount.InnerText = string.Format(nfo, "{0:#,0.00}", tetel_afaerteke);
                nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_vatAmount);

                XmlNode nInvoice_tetelek_tetel_totalamount = doc.CreateElement("lineGrossAmount");
                nInvoice_tetelek_tetel_totalamount.InnerText = string.Format(nfo, "{0:#,0.00}", atiszto + tetel_afaerteke);
                nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_totalamount);

                // lineDiscount is written only for a non-zero engedmeny, through nfo but without
                // the two-decimal pattern.
                if (tetel.engedmeny != 0)
                {
                    XmlNode nInvoice_tetelek_tetel_discount = doc.CreateElement("lineDiscount");
                    nInvoice_tetelek_tetel_discount.InnerText = tetel.engedmeny.ToString(nfo);
                    nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_discount);
                }

                //Egyéb megjegyezsek tételsoron
                //          --> megjbiz, ha nem üres
                String comments = tetel.megjbiz + " ";
                // Batch numbers from tetel.gysz follow the line note behind a label read from
                // badat.altpar under the key gyszgyartetel. Note M, label L and numbers A and B
                // give "M L: A, B".
                if (tetel.gysz.Count > 0)
                {
                    string gysztetelmegj = strproc.FindStringParam(badat.altpar, "gyszgyartetel", "gyszgyartetel") + ": ";

                    foreach (String ee in tetel.gysz)
                    {
                        gysztetelmegj = gysztetelmegj + ee + ", ";
                    }

                    // The cut removes the ", " left after the last number.
                    if (gysztetelmegj.Length > 0) gysztetelmegj = gysztetelmegj.Substring(0, gysztetelmegj.Length - 2);

                    comments = comments + gysztetelmegj;
                }
                // Trim drops the space appended after megjbiz, so a line with no note and no
                // numbers ends up empty and gets no comment element.
                comments = comments.Trim();
                if (!string.IsNullOrEmpty(comments))
                {
                    XmlNode nInvoice_tetelek_tetel_comment = doc.CreateElement("comment");
                    nInvoice_tetelek_tetel_comment.InnerText = comments;
                    nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_comment);
                }

                nInvoice_tetelek.AppendChild(nInvoice_tetelek_tetel);
                lineNumber = lineNumber + 1;
            }

            // ev is reused as scratch text: first for the advance line labels, then for the
            // company id, the customer code and the currency label of the second file.
            string ev;

            //elolegfelhasznalas
            if (badat.eloleg.szamlak.Count > 0)
            {
                // Each advance invoice adds one line per row of its own VAT split afafelbont,
                // holding that row's negated net, so the advances reduce the totals. A row with
                // NettoErtek 1000 gives unitPrice and lineNetAmount "-1,000.00".
                foreach (thivarcpenzadat biz in badat.eloleg.szamlak)
                {
                    ev = biz.hivbiznev + " " + biz.bszamstr;


                    for (int i = 0; i < biz.afafelbont.Count; i++)
                    {
                        // Advance lines carry only productCode, unitPrice, lineNetAmount, the VAT
                        // code, VAT and gross. productName, unitOfMeasure, quantity and comment
                        // are not written.
                        XmlNode nInvoice_tetelek_tetel = doc.CreateElement("line");

                        XmlAttribute nInvoice_tetelek_lineNumber = doc.CreateAttribute("lineNumber");
                        nInvoice_tetelek_lineNumber.Value = lineNumber.ToString();
                        nInvoice_tetelek_tetel.Attributes.Append(nInvoice_tetelek_lineNumber);

                        XmlNode nInvoice_tetelek_tetel_productname = doc.CreateElement("productCode");
                        nInvoice_tetelek_tetel_productname.InnerText = ev;
                        nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_productname);

                        XmlNode nInvoice_tetelek_tetel_tetelnettoignev = doc.CreateElement("unitPrice");
                        // devizae 0 takes the HUF value NettoErtek and any other value the foreign
                        // value DevNettoErtek, the same rule as the product lines.
                        if (badat.fejlec.devizae == 0)
                            nInvoice_tetelek_tetel_tetelnettoignev.InnerText = string.Format(nfo, "{0:#,0.00}", (-1 * biz.afafelbont.NettoErtek(i)));
                        else
                            nInvoice_tetelek_tetel_tetelnettoignev.InnerText = string.Format(nfo, "{0:#,0.00}", (-1 * biz.afafelbont.DevNettoErtek(i)));
                        nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_tetelnettoignev);

                        XmlNode nInvoice_tetelek_tetel_linenetamount = doc.CreateElement("lineNetAmount");
                        if (badat.fejlec.devizae == 0)
                            nInvoice_tetelek_tetel_linenetamount.InnerText = string.Format(nfo, "{0:#,0.00}", (-1 * biz.afafelbont.NettoErtek(i)));
                        else
                            nInvoice_tetelek_tetel_linenetamount.InnerText = string.Format(nfo, "{0:#,0.00}", (-1 * biz.afafelbont.DevNettoErtek(i)));
                        nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_linenetamount);

                        XmlNode nInvoice_tetelek_tetel_vatkod = doc.CreateElement("vatRateCode");
                        // The VAT code is the rate name Afanev of the same row of the advance's
                        // own split.
                        nInvoice_tetelek_tetel_vatkod.InnerText = biz.afafelbont.Afanev(i);
                        nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_vatkod);

                        double atiszto = 0;

                        if (badat.fejlec.devizae == 0)
                        {
                            atiszto = -1 * biz.afafelbont.NettoErtek(i);
                        }
                        else
                        {
                            atiszto = -1 * biz.afafelbont.DevNettoErtek(i);
                        }

                        // VAT applies that row's rate AfaKulcs to the already negated net, so VAT
                        // and gross come out negative as well.
                        double tetel_afaerteke = atiszto * (biz.afafelbont.AfaKulcs(i) / 100);

                        XmlNode nInvoice_tetelek_tetel_vatAmount = doc.CreateElement("lineVatAmount");
                        nInvoice_tetelek_tetel_vatAmount.InnerText = string.Format(nfo, "{0:#,0.00}", tetel_afaerteke);
                        nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_vatAmount);

                        XmlNode nInvoice_tetelek_tetel_totalamount = doc.CreateElement("lineGrossAmount");
                        nInvoice_tetelek_tetel_totalamount.InnerText = string.Format(nfo, "{0:#,0.00}", atiszto + tetel_afaerteke);
                        nInvoice_tetelek_tetel.AppendChild(nInvoice_tetelek_tetel_totalamount);

                        nInvoice_tetelek.AppendChild(nInvoice_tetelek_tetel);
                        lineNumber = lineNumber + 1;
                    }

                }
            }

            // invoiceLines goes after invoiceMain and before invoiceSummary, which is appended
            // last.
            nInvoiceData.AppendChild(nInvoice_tetelek);


            
            // invoiceSummary holds one summaryByVatRate per row of badat.afabont, numbered from 1
            // on its own, followed by summaryNormal with the totals.
            XmlNode nInvoice_tetelek_summary = doc.CreateElement("invoiceSummary");

            double osszeg_netto = 0;
            double osszeg_afa = 0;
            double osszeg_brutto = 0;

            // The summary reads the document's stored VAT split rather than the line values
            // computed above, so rounding in the lines does not feed into it.
            for (int i = 0; i < badat.afabont.Count; i++)
            {
                XmlNode nInvoice_tetelek_summary_sumsum_nRow_tetel = doc.CreateElement("summaryByVatRate");

                XmlAttribute nInvoice_tetelek_lineNumber = doc.CreateAttribute("lineNumber");
                nInvoice_tetelek_lineNumber.Value = (i+1).ToString();
                nInvoice_tetelek_summary_sumsum_nRow_tetel.Attributes.Append(nInvoice_tetelek_lineNumber);

                XmlNode nInvoice_tetelek_summary_sumsum_nRow_tetel_vatKod = doc.CreateElement("vatRateCode");
                nInvoice_tetelek_summary_sumsum_nRow_tetel_vatKod.InnerText = badat.afabont.Afanev(i);
                nInvoice_tetelek_summary_sumsum_nRow_tetel.AppendChild(nInvoice_tetelek_summary_sumsum_nRow_tetel_vatKod);

                // HUF documents write and total NettoErtek, AfaErtek and BruttoErtek; others use
                // the Dev counterparts. The rows and the summaryNormal totals are therefore in the
                // currency named in currencyCode.
                if (badat.fejlec.devizae == 0)
                {
                    XmlNode nInvoice_tetelek_summary_sumsum_nRow_tetel_evosszeg = doc.CreateElement("lineNetAmount");
                    nInvoice_tetelek_summary_sumsum_nRow_tetel_evosszeg.InnerText = string.Format(nfo, "{0:#,0.00}", badat.afabont.NettoErtek(i));
                    nInvoice_tetelek_summary_sumsum_nRow_tetel.AppendChild(nInvoice_tetelek_summary_sumsum_nRow_tetel_evosszeg);

                    XmlNode nInvoice_tetelek_summary_sumsum_nRow_tetel_afaerteke = doc.CreateElement("lineVatAmount");
                    nInvoice_tetelek_summary_sumsum_nRow_tetel_afaerteke.InnerText = string.Format(nfo, "{0:#,0.00}", badat.afabont.AfaErtek(i));
                    nInvoice_tetelek_summary_sumsum_nRow_tetel.AppendChild(nInvoice_tetelek_summary_sumsum_nRow_tetel_afaerteke);

                    XmlNode nInvoice_tetelek_summary_sumsum_nRow_tetel_brutto = doc.CreateElement("lineGrossAmount");
                    nInvoice_tetelek_summary_sumsum_nRow_tetel_brutto.InnerText = string.Format(nfo, "{0:#,0.00}", badat.afabont.BruttoErtek(i));
                    nInvoice_tetelek_summary_sumsum_nRow_tetel.AppendChild(nInvoice_tetelek_summary_sumsum_nRow_tetel_brutto);

                    osszeg_netto = osszeg_netto + badat.afabont.NettoErtek(i);
                    osszeg_afa = osszeg_afa + badat.afabont.AfaErtek(i);
                    osszeg_brutto = osszeg_brutto + badat.afabont.BruttoErtek(i);

                }
                else
                {
                    XmlNode nInvoice_tetelek_summary_sumsum_nRow_tetel_devosszeg = doc.CreateElement("lineNetAmount");
                    nInvoice_tetelek_summary_sumsum_nRow_tetel_devosszeg.InnerText = string.Format(nfo, "{0:#,0.00}", badat.afabont.DevNettoErtek(i));
                    nInvoice_tetelek_summary_sumsum_nRow_tetel.AppendChild(nInvoice_tetelek_summary_sumsum_nRow_tetel_devosszeg);

                    XmlNode nInvoice_tetelek_summary_sumsum_nRow_tetel_afaerteke = doc.CreateElement("lineVatAmount");
                    nInvoice_tetelek_summary_sumsum_nRow_tetel_afaerteke.InnerText = string.Format(nfo, "{0:#,0.00}", badat.afabont.DevAfaErtek(i));
                    nInvoice_tetelek_summary_sumsum_nRow_tetel.AppendChild(nInvoice_tetelek_summary_sumsum_nRow_tetel_afaerteke);

                    XmlNode nInvoice_tetelek_summary_sumsum_nRow_tetel_brutto = doc.CreateElement("lineGrossAmount");
                    nInvoice_tetelek_summary_sumsum_nRow_tetel_brutto.InnerText = string.Format(nfo, "{0:#,0.00}", badat.afabont.DevBruttoErtek(i));
                    nInvoice_tetelek_summary_sumsum_nRow_tetel.AppendChild(nInvoice_tetelek_summary_sumsum_nRow_tetel_brutto);

                    osszeg_netto = osszeg_netto + badat.afabont.DevNettoErtek(i);
                    osszeg_afa = osszeg_afa + badat.afabont.DevAfaErtek(i);
                    osszeg_brutto = osszeg_brutto + badat.afabont.DevBruttoErtek(i);

                }

                nInvoice_tetelek_summary.AppendChild(nInvoice_tetelek_summary_sumsum_nRow_tetel);

                afaertek = afaertek + badat.afabont.NettoErtek(i);
            }

            //Összesen
            XmlNode nInvoice_tetelek_summary_sumsum_nRow_osszesen = doc.CreateElement("summaryNormal");

            XmlNode nInvoice_tetelek_summary_sumsum_nRow_osszesen_netto = doc.CreateElement("invoiceNetAmount");
            nInvoice_tetelek_summary_sumsum_nRow_osszesen_netto.InnerText = string.Format(nfo, "{0:#,0.00}", osszeg_netto);
            nInvoice_tetelek_summary_sumsum_nRow_osszesen.AppendChild(nInvoice_tetelek_summary_sumsum_nRow_osszesen_netto);

            XmlNode nInvoice_tetelek_summary_sumsum_nRow_osszesen_afa = doc.CreateElement("invoiceVatAmount");
            nInvoice_tetelek_summary_sumsum_nRow_osszesen_afa.InnerText = string.Format(nfo, "{0:#,0.00}", osszeg_afa);
            nInvoice_tetelek_summary_sumsum_nRow_osszesen.AppendChild(nInvoice_tetelek_summary_sumsum_nRow_osszesen_afa);

            XmlNode nInvoice_tetelek_summary_sumsum_nRow_osszesen_brutto = doc.CreateElement("invoiceGrossAmount");
            nInvoice_tetelek_summary_sumsum_nRow_osszesen_brutto.InnerText = string.Format(nfo, "{0:#,0.00}", osszeg_brutto);
            nInvoice_tetelek_summary_sumsum_nRow_osszesen.AppendChild(nInvoice_tetelek_summary_sumsum_nRow_osszesen_brutto);

            nInvoice_tetelek_summary.AppendChild(nInvoice_tetelek_summary_sumsum_nRow_osszesen);

            nInvoiceData.AppendChild(nInvoice_tetelek_summary);


            //xml mentés (torzsadatok)
            if (!File.Exists(filenev)) doc.Save(filenev);

            // The companion path swaps the extension text, so inv.xml becomes inv.Sign.xml.
            string xmlfile = filenev.Replace(Path.GetExtension(filenev), ".Sign.xml");

            // The second document has its own declaration and a root XMLAlairas that holds only
            // flat child elements.
            XmlDocument xadesdoc = new XmlDocument();

            XmlNode xadesnode = xadesdoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xadesdoc.AppendChild(xadesnode);

            //elindító root
            XmlNode xades_gyoker = xadesdoc.CreateElement("XMLAlairas");//gyökérelem  
            xadesdoc.AppendChild(xades_gyoker);

            // VevoAzonosito comes from the cegid key in badat.cegadat.
            ev = strproc.FindStringParam(badat.cegadat, "cegid", "");

            XmlNode xades_customerid = xadesdoc.CreateElement("VevoAzonosito");//customerid
            xades_customerid.InnerText = ev;
            xades_gyoker.AppendChild(xades_customerid);

            // The note joins the kozlemeny texts of the document type and the payment mode, then
            // trims them. Unlike the optional elements below, SzamlaMegjegyzes is written even
            // when it is empty.
            string szam_megj = badat.biztip.bs.kozlemeny + " " + badat.fizmod.fz.kozlemeny;
            szam_megj = szam_megj.Trim();
            XmlNode xades_megjegyzes_belso = xadesdoc.CreateElement("SzamlaMegjegyzes");
            xades_megjegyzes_belso.InnerText = szam_megj;
            xades_gyoker.AppendChild(xades_megjegyzes_belso);

            // VevoKod takes the first non-empty value of fejlec.partnerkid and partner.kulsoid.
            // With neither present, it falls back to partnerid run through strzero(8).
            if (!string.IsNullOrEmpty(badat.fejlec.partnerkid))
            {
                ev = badat.fejlec.partnerkid;//vkod
            }
            else
            {
                if (!string.IsNullOrEmpty(badat.partner.kulsoid))
                    ev = badat.partner.kulsoid; //from vevo
                else
                    ev = badat.fejlec.partnerid.ToString().strzero(8);
            }

            XmlNode xades_vevoazonosito = xadesdoc.CreateElement("VevoKod");//customerid
            xades_vevoazonosito.InnerText = ev;
            xades_gyoker.AppendChild(xades_vevoazonosito);
            
            XmlNode xades_vevokod = xadesdoc.CreateElement("PenznemNev");
            ev = "";
            // PenznemNev is a fixed label chosen by language: foreign-currency documents get an
            // exchange-rate label and HUF ones a currency-name label. nyelvid values other than 0,
            // 1 and 2 use the English text, and a HUF document with nyelvid 0 writes the element
            // empty.
            if (badat.fejlec.devizae != 0)
            {
                switch (badat.fejlec.nyelvid)
                {
                    case 0:
                        ev = "Árfolyam";
                        break;
                    case 1:
                        ev = "Exchange rate";
                        break;
                    case 2:
                        ev = "Kursa klimas";
                        break;
                    default:
                        ev = "Exchange rate";
                        break;
                }
            }
            else
            {
                switch (badat.fejlec.nyelvid)
                {
                    case 0:
                        ev = "";
                        break;
                    case 1:
                        ev = "Currency name";
                        break;
                    case 2:
                        ev = "Monedha name";
                        break;
                    default:
                        ev = "Currency name";
                        break;
                }
            }
            xades_vevokod.InnerText = ev;
            xades_gyoker.AppendChild(xades_vevokod);

            //ha uzleti titoklt.
            if (!string.IsNullOrEmpty(ceg.e_egyebadat)) //egyéb adatok/TitoktartasiSzabalyzat
            {
                XmlNode xades_poindicator_exc_uztit = xadesdoc.CreateElement("TitoktartasiSzabalyzat");
                xades_poindicator_exc_uztit.InnerText = ceg.e_egyebadat;
                xades_gyoker.AppendChild(xades_poindicator_exc_uztit);
            }


            // Both licence numbers share one element, and each present number adds its own label.
            // With only mukengszam present, the text starts with a space, because only the
            // emptiness test trims it.
            string engszamok = string.Empty;
            if (!string.IsNullOrEmpty(badat.partner.jovengszam)) engszamok = engszamok + "Jövedéki engedélyszám: " + badat.partner.jovengszam;
            if (!string.IsNullOrEmpty(badat.partner.mukengszam)) engszamok = engszamok + " Magnezit antimonit engedélyszám: " + badat.partner.mukengszam;

            if (!string.IsNullOrEmpty(engszamok.Trim()))
            {
                XmlNode xades_jokenyszs = xadesdoc.CreateElement("Jogosultsagi_szamok");
                xades_jokenyszs.InnerText = engszamok;
                xades_gyoker.AppendChild(xades_jokenyszs);
            }

            // communityVatNumber here is the company's valstid value from badat.cegadat, written
            // only when it is not blank.
            ev = strproc.FindStringParam(badat.cegadat, "valstid", "");
            if (!string.IsNullOrEmpty(ev.Trim()))
            {
                XmlNode xades_eujoazon = xadesdoc.CreateElement("communityVatNumber");
                xades_eujoazon.InnerText = ev;
                xades_gyoker.AppendChild(xades_eujoazon);
            }

            //összesen
            XmlNode xades_osszeg_osszesen_net = xadesdoc.CreateElement("OsszesenNetto");
            xades_osszeg_osszesen_net.InnerText = string.Format(nfo, "{0:#,0.00}", afaertek);
            xades_gyoker.AppendChild(xades_osszeg_osszesen_net);

            // FizetesiHatarido repeats the paymentDate value fizhat in the same yyyy-MM-dd
            // pattern.
            XmlNode xades_fizhatarido = xadesdoc.CreateElement("FizetesiHatarido");
            xades_fizhatarido.InnerText = badat.fejlec.fizhat.ToString("yyyy-MM-dd");
            xades_gyoker.AppendChild(xades_fizhatarido);

            // The companion file is likewise saved only when nothing exists at its path. The two
            // checks are independent, so one file may be written while the other is kept as it
            // was.
            if (!File.Exists(xmlfile)) xadesdoc.Save(xmlfile);
            return Result;
        }

        /// <summary>
        /// NAV 2013-as számla export (szamlak xml, http://schemas.nav.gov.hu/2013/szamla): the
        /// invoices (besorolas 1, 5, 100) of the period - par.datumtip 0: issue date between
        /// par.datumtol and par.datumig; 1: year par.ev, numbers par.sorszamtol..par.sorszamig -
        /// are written to par.pdffilename, checked against the schema and zipped beside it (same
        /// name, .zip). A document that can't be read or that has no line of the product group
        /// par.tcsoptipid is left out and named in par.err; the result is then false.
        /// </summary>
        public bool NavXmlCreate(ref Listaparams par)
        {
            bool Result = true;
            // par.err is cleared first. It then collects one line per skipped document number, and
            // finally any error text from nx or the zip step.
            par.err = string.Empty;
            int datumtip = par.datumtip;
            DateTime tol = par.datumtol.Date;
            // The upper bound is the start of the day after datumig and the filter below uses <,
            // so documents issued at any time on the datumig day are included. The time part of
            // datumtol is dropped.
            DateTime ig = par.datumig.Date.AddDays(1);
            short ev = (short)par.ev;
            int sorszamtol = par.sorszamtol;
            int sorszamig = par.sorszamig;
            int tcsoptipid = par.tcsoptipid;

            // nx gathers the invoices in memory; its file name is set only after all of them are
            // added, just before Veglegesit.
            navxmlclass nx = new navxmlclass();
            Tavnyomtatasparameter ceg = GetTavnyomtatasparameter(wkdc);
            // With no product group every line goes out (null list).
            List<int> csoptermekek = null;
            // The product group is the set of tcsop rows whose tcstipid equals tcsoptipid. A zero
            // or negative tcsoptipid leaves the list null.
            if (tcsoptipid > 0)
                csoptermekek = wkdc.tcsop.Where(c => c.tcstipid == tcsoptipid).Select(c => c.termekid).ToList();

            // Only arcpenz rows whose document type in biztip has one of the three listed
            // besorolas values are exported.
            var query = from a in wkdc.arcpenz
                        join b in wkdc.biztip on a.biztipid equals b.biztipid
                        where b.besorolas == beskhely.alapszamla || b.besorolas == bizbesorol.Eloleg || b.besorolas == bizbesorol.Helyesbito
                        select a;
            // datumtip 0 filters on issue date. Every other value filters on year ev and an
            // inclusive number range, so 10 to 20 takes both ends.
            if (datumtip == 0)
                query = query.Where(a => a.bizkelt >= tol && a.bizkelt < ig);
            else
                query = query.Where(a => a.ev == ev && a.bszam >= sorszamtol && a.bszam <= sorszamig);
            // The query is ordered by issue date, then number, and reduced to four key fields by
            // ToList. It is therefore finished before any document is read through the same wkdc.
            var bizonylatok = query.OrderBy(a => a.bizkelt).ThenBy(a => a.bszam)
                                   .Select(a => new { a.ev, a.biztipid, a.bszam, a.bszamstr }).ToList();

            foreach (var biz in bizonylatok)
            {
                tbizadat badat = new tbizadat();
                szamla_tipus sz = null;
                // Bizonylatkiolvas fills badat in place. When it returns false, sz stays null and
                // the document is reported like one with no matching lines.
                if (Bizonylatkiolvas(wkdc, ref badat, 0, biz.ev, biz.biztipid, biz.bszam, true, false))
                    sz = NavXmlSzamla(nx, badat, ceg, csoptermekek);
                // A failed document is named in par.err and skipped. The remaining documents are
                // still exported and the file is still written, but the result becomes false.
                if (sz == null)
                {
                    par.err = par.err + biz.bszamstr + Environment.NewLine;
                    Result = false;
                    continue;
                }
                nx.szamlaaddd(sz);
            }

            nx.filename = par.pdffilename;
            // The method returns false without a zip when Veglegesit fails, when nx.err is
            // non-empty or when Validate returns true. In each case nx.err is appended to par.err.
            if (!nx.Veglegesit() || !string.IsNullOrEmpty(nx.err) || nx.Validate())
            {
                par.err = par.err + nx.err;
                return false;
            }

            string tmppath = navxmlclass.GetTmpPath();
            // tmppath is joined to the file name by plain concatenation, so it must end with a
            // separator. File.Copy without overwrite throws if a file with that name is already
            // there.
            File.Copy(nx.filename, tmppath + Path.GetFileName(nx.filename));
            string zerr;
            // Path.ChangeExtension puts the zip beside the XML, so export.xml gives export.zip. A
            // failed zip adds zerr and returns false, and the XML file stays in place.
            if (!navxmlclass.SetZip(tmppath, Path.ChangeExtension(nx.filename, ".zip"), out zerr))
            {
                par.err = par.err + zerr;
                Result = false;
            }
            return Result;
        }

        /// <summary>
        /// One invoice of the NAV 2013 export from a read document; amounts are in HUF (the
        /// document's HUF values). Only lines whose product is in csoptermekek are written when
        /// the list is given; null when no line is left. The VAT rows and totals are the whole
        /// document's.
        /// </summary>
        public szamla_tipus NavXmlSzamla(navxmlclass nx, tbizadat badat, Tavnyomtatasparameter ceg, List<int> csoptermekek)
        {
            // Filters the document's lines, keeping every line when csoptermekek is null. When
            // none are left, the caller records the document as skipped.
            List<tteteladat> tetelek = badat.tetelek.Where(t => csoptermekek == null || csoptermekek.Contains(t.termekid)).ToList();
            if (tetelek.Count == 0) return null;

            // NewSzamla_tipus receives the VAT row count and the filtered line count. The loops
            // below index sz.termek_szolgaltatas_tetelek and sz.osszesites.afarovat directly, so
            // these counts must match the loops.
            szamla_tipus sz = nx.NewSzamla_tipus(badat.afabont.Count, tetelek.Count);

            // The invoice number is trimmed, and szlatipus is set to the same
            // szlatipus_tipus.Item1 for every exported document.
            sz.fejlec.szlasorszam = badat.fejlec.bszamstr.Trim();
            sz.fejlec.szlatipus = szlatipus_tipus.Item1;
            sz.fejlec.szladatum = badat.fejlec.bizkelt;
            sz.fejlec.teljdatum = badat.fejlec.teljdat;

            // Supplier data: the tax number is taken from the adoszam key in badat.cegadat, the
            // name from regcegnev, and the address from ceg through NavXmlCim, which receives no
            // country.
            sz.szamlakibocsato.adoszam = strproc.FindStringParam(badat.cegadat, "adoszam", "");
            sz.szamlakibocsato.nev = badat.regcegnev;
            NavXmlCim(sz.szamlakibocsato.cim, ceg.irsz, ceg.telepules, ceg.utca, ceg.kozterjell, ceg.hazszam, ceg.epulet, ceg.lepcsohaz, ceg.emelet, ceg.ajto);

            // As in Szamla2xml: eutip 1 gives the community VAT number, any other the domestic one.
            if (badat.fejlec.eutip == eu_tipus.EUs_adószámos_adóalany)
                sz.vevo.kozadoszam = String.IsNullOrEmpty(badat.partner.euadoszam) ? null : badat.partner.euadoszam;
            else
                sz.vevo.adoszam = String.IsNullOrEmpty(badat.partner.adoszam) ? null : badat.partner.adoszam;
            // The buyer name joins nev1 and nev2 with a space and trims, as in Szamla2xml.
            sz.vevo.nev = (badat.partner.nev1 + " " + badat.partner.nev2).Trim();
            NavXmlCim(sz.vevo.cim, badat.partner.irsz, badat.partner.telepules, badat.partner.utca, badat.partner.kozterjell, badat.partner.hazszam, badat.partner.epulet, badat.partner.lepcsohaz, badat.partner.emelet, badat.partner.ajto);

            for (int i = 0; i < tetelek.Count; i++)
            {
                tteteladat tetel = tetelek[i];
                termek_szolgaltatas_tetelek_tipus sor = sz.termek_szolgaltatas_tetelek[i];
                // Net line value as in Szamla2xml: quantity * unit price * (1 + engedmeny / 100).
                double netto = strproc.mker(tetel.mennyiseg * tetel.nettoeladar * (1 + tetel.engedmeny / 100), 2);
                // VAT is derived from the net after mker, not from the raw product, and bruttoar
                // is the sum of the two processed values.
                double afa = strproc.mker(netto * tetel.afa / 100, 2);
                sor.termeknev = tetel.termek.nev;
                sor.besorszam = String.IsNullOrEmpty(tetel.termek.besorolas1) ? null : tetel.termek.besorolas1;
                // Amounts are converted from double to decimal for the export types; nettoegysar
                // carries the raw unit price, not a processed one.
                sor.menny = Convert.ToDecimal(tetel.mennyiseg);
                sor.mertekegys = tetel.kegysegadat.knev;
                sor.nettoar = Convert.ToDecimal(netto);
                sor.nettoegysar = Convert.ToDecimal(tetel.nettoeladar);
                sor.adokulcs = Convert.ToDecimal(tetel.afa);
                sor.adoertek = Convert.ToDecimal(afa);
                sor.bruttoar = Convert.ToDecimal(netto + afa);
            }

            // The afarovat rows mirror badat.afabont row by row: net, rate, VAT and gross.
            for (int i = 0; i < badat.afabont.Count; i++)
            {
                sz.osszesites.afarovat[i].nettoar = Convert.ToDecimal(badat.afabont.NettoErtek(i));
                sz.osszesites.afarovat[i].adokulcs = Convert.ToDecimal(badat.afabont.AfaKulcs(i));
                sz.osszesites.afarovat[i].adoertek = Convert.ToDecimal(badat.afabont.AfaErtek(i));
                sz.osszesites.afarovat[i].bruttoar = Convert.ToDecimal(badat.afabont.BruttoErtek(i));
            }

            sz.osszesites.vegosszeg.nettoarossz = Convert.ToDecimal(badat.fejlec.nettovegosszeg);
            // The VAT total is the header gross minus the header net, so 1,270 and 1,000 give 270,
            // not the sum of the VAT rows.
            sz.osszesites.vegosszeg.afaertekossz = Convert.ToDecimal(badat.fejlec.bruttovegosszeg - badat.fejlec.nettovegosszeg);
            sz.osszesites.vegosszeg.bruttoarossz = Convert.ToDecimal(badat.fejlec.bruttovegosszeg);
            return sz;
        }

        // Empty address parts are left out (null); postal code and town are always written.
        private void NavXmlCim(cim_tipus cim, string irsz, string telepules, string utca, string kozterjell, string hazszam, string epulet, string lepcsohaz, string emelet, string ajto)
        {
            cim.iranyitoszam = irsz;
            cim.telepules = telepules;
            // IsNullOrEmpty keeps whitespace-only values such as " " as they are; only null or
            // empty values become null. irsz and telepules are copied even when empty.
            cim.kozterulet_neve = String.IsNullOrEmpty(utca) ? null : utca;
            cim.kozterulet_jellege = String.IsNullOrEmpty(kozterjell) ? null : kozterjell;
            cim.hazszam = String.IsNullOrEmpty(hazszam) ? null : hazszam;
            cim.epulet = String.IsNullOrEmpty(epulet) ? null : epulet;
            cim.lepcsohaz = String.IsNullOrEmpty(lepcsohaz) ? null : lepcsohaz;
            cim.szint = String.IsNullOrEmpty(emelet) ? null : emelet;
            cim.ajto = String.IsNullOrEmpty(ajto) ? null : ajto;
        }
        
    }//end torzsadatok
}
