/*
 * Loads and saves partner master records through Entity Framework, and bulk-imports partners from
 * XML or Excel files. GetPartnerModiAdat builds the data an edit screen needs: three lookup lists,
 * each headed by an id-0 placeholder, plus either a blank partner or a detached copy of the stored
 * one. PartnerInsertModi is the one write path. It normalizes empty fields, inserts when partnerid
 * is 0 or updates the matching rows otherwise, saves, and returns the resulting id, or 0 on any
 * error. PartnerImport reads each record from an XML element or a worksheet row and fills in
 * defaults. It passes every record to PartnerInsertModi on one shared context inside one
 * transaction, and commits only if every record was saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using obratiacommon;
using System.Data;
using System.Data.Entity;
using Spire.Xls;
using System.IO;
using System.Windows.Controls;
using System.Dynamic;
using System.Data.SqlClient;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Runtime.CompilerServices;

namespace obratia
{
    public partial class torzsadatok
    {
        #region PartnerTorzsadat
        //Minden partnerhez tartozó összes letöltendő adatot
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PartnerModiAdat GetPartnerModiAdat(int pid)
        {
            //partnerid, ha 0 akkor új rekord, ha nem akkor módosítás
            var partnerKod = obratiacommon.StringExtensions.SetStringForDatabase(true, 1, 0);
            // Each lookup list gets an extra first entry with id 0, named by the string built
            // above. The id-0 defaults given to a new partner below then select that entry.
            PartnerModiAdat adat = new PartnerModiAdat();
            adat.a = GetAllArtipus();
            artip a = new artip();
            a.artipid = 0;
            a.artipnev = partnerKod;
            adat.a.Insert(0, a);

            adat.f = GetAllFizmod();
            fizmoddispl fm = new fizmoddispl();
            // A freshly constructed fizmoddispl may not have its inner fizmod yet, so one is
            // created before its id is set to 0.
            if (fm.fz == null)
                fm.fz = new fizmod();
            fm.fz.fizmodid = 0;
            fm.bnev = partnerKod; ;
            adat.f.Insert(0, fm);

            // This list is read through the wkdc field's context and sorted by name before the
            // placeholder is inserted, so the placeholder stays first.
            adat.cs = wkdc.pcsoptip.OrderBy(body => body.pcsnev).ToList();
            pcsoptip cs = new pcsoptip();
            cs.pcsnev = partnerKod;
            cs.pcstipid = 0;
            adat.cs.Insert(0, cs);

            // pid 0 means a new record. Its artipid, fizmodtip and csodjelzo start at 0 so they
            // point at the placeholder entries added above.
            if (pid == 0)
            {
                //Új rekordos felvitel           
                adat.p = new partner();
                adat.p.artipid = 0;
                adat.p.fizmodtip = 0;
                adat.p.csodjelzo = 0;
            }
            else
            {
                // A separate, short-lived context is used here. The values are copied into a new
                // partner object, so the returned entity is not tracked by any open context.
                using (webkalmarEntities wkcDC = new webkalmarEntities(ConnString))
                {
                    partner p = new partner();
                    // If no row has this id, the loop body never runs and adat.p is a blank
                    // partner with default field values. The caller must not assume the record
                    // exists.
                    foreach (partner o in wkcDC.partner.Where(x => x.partnerid == pid))
                    {
                        p.partnerid = o.partnerid;
                        p.pidregi = o.pidregi;
                        p.nev1 = o.nev1;
                        p.nev2 = o.nev2;
                        p.orszag = o.orszag;
                        p.irsz = o.irsz;
                        p.telepules = o.telepules;
                        p.utca = o.utca;
                        p.megjegyzes = o.megjegyzes;
                        p.vevofszam = o.vevofszam;
                        p.szallitofszam = o.szallitofszam;
                        p.engtermek = o.engtermek;
                        p.engforg = o.engforg;
                        p.engpartcsoport = o.engpartcsoport;
                        p.megjelenik = o.megjelenik;
                        p.fizmodtip = o.fizmodtip;
                        p.csodjelzo = o.csodjelzo;
                        p.csjelzoindok = o.csjelzoindok;
                        p.ugyintezo = o.ugyintezo;
                        p.telefon = o.telefon;
                        p.fax = o.fax;
                        p.email = o.email;
                        p.adoszam = o.adoszam;
                        p.euadoszam = o.euadoszam;
                        p.bankszam = o.bankszam;
                        p.artipid = o.artipid;
                        p.atutalasnap = o.atutalasnap;
                        p.kruserid = o.kruserid;
                        p.hasznalt = o.hasznalt;
                        p.kulsoid = o.kulsoid;
                        p.kozterjell = o.kozterjell;
                        p.hazszam = o.hazszam;
                        p.epulet = o.epulet;
                        p.lepcsohaz = o.lepcsohaz;
                        p.emelet = o.emelet;
                        p.ajto = o.ajto;
                        p.engi = o.engi;
                        p.jovengszam = o.jovengszam;
                        p.mukengszam = o.mukengszam;
                        p.idegenid = o.idegenid;
                        p.param = o.param;
                        p.csopadoszam = o.csopadoszam;
                    }
                    // kruserid is copied here as well. This matters because the update branch of
                    // PartnerInsertModi writes kruserid back as given.
                    adat.p = p;
                }
            }
            return adat;
        }

        /// <summary>
        /// Callers treat a return value of 0 as failure. Every exception, including one from
        /// SaveChanges, is caught and turned into 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int PartnerInsertModi(webkalmarEntities _wkdc, partner adat)
        {
            try
            {
                //partnerid, ha 0 akkor új rekord, ha nem akkor módosítás
                if (adat.partnerid == 0)
                {
                    // Empty strings become null, and missing flag values get fixed defaults: 1 for
                    // engtermek, engforg, engpartcsoport and megjelenik, 0 for the others. Only
                    // csopadoszam and param also treat whitespace-only text as empty. The other
                    // string fields keep a value such as "   ".
                    adat.pidregi = adat.pidregi ?? 0;
                    adat.nev1 = string.IsNullOrEmpty(adat.nev1) ? null : adat.nev1;
                    adat.nev2 = string.IsNullOrEmpty(adat.nev2) ? null : adat.nev2;
                    adat.orszag = string.IsNullOrEmpty(adat.orszag) ? null : adat.orszag;
                    adat.irsz = string.IsNullOrEmpty(adat.irsz) ? null : adat.irsz;
                    adat.telepules = string.IsNullOrEmpty(adat.telepules) ? null : adat.telepules;
                    adat.utca = string.IsNullOrEmpty(adat.utca) ? null : adat.utca;
                    adat.megjegyzes = string.IsNullOrEmpty(adat.megjegyzes) ? null : adat.megjegyzes;
                    adat.vevofszam = string.IsNullOrEmpty(adat.vevofszam) ? null : adat.vevofszam;
                    adat.szallitofszam = string.IsNullOrEmpty(adat.szallitofszam) ? null : adat.szallitofszam;
                    adat.engtermek = adat.engtermek ?? 1;
                    adat.engforg = adat.engforg ?? 1;
                    adat.engpartcsoport = adat.engpartcsoport ?? 1;
                    adat.megjelenik = adat.megjelenik ?? 1;
                    adat.fizmodtip = adat.fizmodtip ?? 0;
                    adat.csodjelzo = adat.csodjelzo ?? 0;
                    adat.csjelzoindok = string.IsNullOrEmpty(adat.csjelzoindok) ? null : adat.csjelzoindok;
                    adat.ugyintezo = string.IsNullOrEmpty(adat.ugyintezo) ? null : adat.ugyintezo;
                    adat.telefon = string.IsNullOrEmpty(adat.telefon) ? null : adat.telefon;
                    adat.fax = string.IsNullOrEmpty(adat.fax) ? null : adat.fax;
                    adat.email = string.IsNullOrEmpty(adat.email) ? null : adat.email;
                    adat.adoszam = string.IsNullOrEmpty(adat.adoszam) ? null : adat.adoszam;
                    adat.euadoszam = string.IsNullOrEmpty(adat.euadoszam) ? null : adat.euadoszam;
                    adat.bankszam = string.IsNullOrEmpty(adat.bankszam) ? null : adat.bankszam;
                    adat.artipid = adat.artipid ?? 0;
                    adat.atutalasnap = adat.atutalasnap ?? 0;
                    adat.hasznalt = adat.hasznalt ?? 0;
                    adat.kulsoid = string.IsNullOrEmpty(adat.kulsoid) ? null : adat.kulsoid;
                    adat.kozterjell = string.IsNullOrEmpty(adat.kozterjell) ? null : adat.kozterjell;
                    adat.hazszam = string.IsNullOrEmpty(adat.hazszam) ? null : adat.hazszam;
                    adat.epulet = string.IsNullOrEmpty(adat.epulet) ? null : adat.epulet;
                    adat.lepcsohaz = string.IsNullOrEmpty(adat.lepcsohaz) ? null : adat.lepcsohaz;
                    adat.emelet = string.IsNullOrEmpty(adat.emelet) ? null : adat.emelet;
                    adat.ajto = string.IsNullOrEmpty(adat.ajto) ? null : adat.ajto;
                    adat.engi = adat.engi ?? 0;
                    adat.jovengszam = string.IsNullOrEmpty(adat.jovengszam) ? null : adat.jovengszam;
                    adat.mukengszam = string.IsNullOrEmpty(adat.mukengszam) ? null : adat.mukengszam;
                    adat.idegenid = adat.idegenid;
                    adat.csopadoszam = string.IsNullOrWhiteSpace(adat.csopadoszam) ? null : adat.csopadoszam;
                    // A blank param is stored as an empty XML element rather than null.
                    adat.param = string.IsNullOrWhiteSpace(adat.param) ? "<param/>" : adat.param;
                    // Add only stages the insert. The generated partnerid is read back into adat
                    // by the SaveChanges below.
                    _wkdc.partner.Add(adat);
                }
                else
                {
                    // On update, every tracked row with this id gets the same normalization as an
                    // insert. Unlike the insert branch, kruserid is overwritten with the incoming
                    // value, even when that value is null.
                    IQueryable<partner> pa = _wkdc.partner.Where(x => x.partnerid == adat.partnerid);
                    foreach (partner item in pa)
                    {
                        item.partnerid = adat.partnerid;
                        item.pidregi = adat.pidregi ?? 0;
                        item.nev1 = string.IsNullOrEmpty(adat.nev1) ? null : adat.nev1;
                        item.nev2 = string.IsNullOrEmpty(adat.nev2) ? null : adat.nev2;
                        item.orszag = string.IsNullOrEmpty(adat.orszag) ? null : adat.orszag;
                        item.irsz = string.IsNullOrEmpty(adat.irsz) ? null : adat.irsz;
                        item.telepules = string.IsNullOrEmpty(adat.telepules) ? null : adat.telepules;
                        item.utca = string.IsNullOrEmpty(adat.utca) ? null : adat.utca;
                        item.megjegyzes = string.IsNullOrEmpty(adat.megjegyzes) ? null : adat.megjegyzes;
                        item.vevofszam = string.IsNullOrEmpty(adat.vevofszam) ? null : adat.vevofszam;
                        item.szallitofszam = string.IsNullOrEmpty(adat.szallitofszam) ? null : adat.szallitofszam;
                        item.engtermek = adat.engtermek ?? 1;
                        item.engforg = adat.engforg ?? 1;
                        item.engpartcsoport = adat.engpartcsoport ?? 1;
                        item.megjelenik = adat.megjelenik ?? 1;
                        item.fizmodtip = adat.fizmodtip ?? 0;
                        item.csodjelzo = adat.csodjelzo ?? 0;
                        item.csjelzoindok = string.IsNullOrEmpty(adat.csjelzoindok) ? null : adat.csjelzoindok;
                        item.ugyintezo = string.IsNullOrEmpty(adat.ugyintezo) ? null : adat.ugyintezo;
                        item.telefon = string.IsNullOrEmpty(adat.telefon) ? null : adat.telefon;
                        item.fax = string.IsNullOrEmpty(adat.fax) ? null : adat.fax;
                        item.email = string.IsNullOrEmpty(adat.email) ? null : adat.email;
                        item.adoszam = string.IsNullOrEmpty(adat.adoszam) ? null : adat.adoszam;
                        item.euadoszam = string.IsNullOrEmpty(adat.euadoszam) ? null : adat.euadoszam;
                        item.bankszam = string.IsNullOrEmpty(adat.bankszam) ? null : adat.bankszam;
                        item.artipid = adat.artipid ?? 0;
                        item.atutalasnap = adat.atutalasnap ?? 0;
                        item.kruserid = adat.kruserid;
                        item.hasznalt = adat.hasznalt ?? 0;
                        item.kulsoid = string.IsNullOrEmpty(adat.kulsoid) ? null : adat.kulsoid;
                        item.kozterjell = string.IsNullOrEmpty(adat.kozterjell) ? null : adat.kozterjell;
                        item.hazszam = string.IsNullOrEmpty(adat.hazszam) ? null : adat.hazszam;
                        item.epulet = string.IsNullOrEmpty(adat.epulet) ? null : adat.epulet;
                        item.lepcsohaz = string.IsNullOrEmpty(adat.lepcsohaz) ? null : adat.lepcsohaz;
                        item.emelet = string.IsNullOrEmpty(adat.emelet) ? null : adat.emelet;
                        item.ajto = string.IsNullOrEmpty(adat.ajto) ? null : adat.ajto;
                        item.engi = adat.engi ?? 0;
                        item.jovengszam = string.IsNullOrEmpty(adat.jovengszam) ? null : adat.jovengszam;
                        item.mukengszam = string.IsNullOrEmpty(adat.mukengszam) ? null : adat.mukengszam;
                        item.idegenid = adat.idegenid;
                        item.csopadoszam = string.IsNullOrWhiteSpace(adat.csopadoszam) ? null : adat.csopadoszam;
                        item.param = string.IsNullOrWhiteSpace(adat.param) ? "<param/>" : adat.param;
                    }
                }

                // This save also flushes anything else pending on the shared context. During an
                // import, that includes the pcsop row staged after the previous record.
                _wkdc.SaveChanges();
                // For an insert this is the key filled in by the save. For an update it is the id
                // that was passed in, returned even when no row matched.
                return adat.partnerid;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ExcelStringAdatOlvas(Worksheet oSheet, int row, int col)
        {
            // An empty cell reads as an empty string, never null. The callers' SafeSubstring calls
            // therefore always get text.
            CellRange range = oSheet.Range[row, col];
            return range.Value == null ? string.Empty : range.Value.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int ExcelIntAdatOlvas(Worksheet oSheet, int row, int col)
        {
            string str = ExcelStringAdatOlvas(oSheet, row, col);

            try
            {
                // Empty or non-integer text such as "12.5" makes Convert.ToInt32 throw, so such
                // cells read as 0.
                return Convert.ToInt32(str);
            }
            catch
            {
                return 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private double ExceldoubleAdatOlvas(Worksheet oSheet, int row, int col)
        {
            try
            {
                // Any error reading the cell's numeric value yields 0.
                CellRange range = oSheet.Range[row, col];
                return range.NumberValue;
            }
            catch
            {
                return 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PartnerImport(string file)
        {
            // One context serves every insert of the import. Its per-record saves all run inside
            // the transaction started below.
            webkalmarEntities _wkdc = new webkalmarEntities(ConnString);
            DbContextTransaction trans = null;
            try
            {
                bool ret = true;
                // The connection is opened by hand so that the transaction and every SaveChanges
                // share it. The finally block closes it.
                _wkdc.Database.Connection.Open();
                trans = _wkdc.Database.BeginTransaction();
                // Only .xml and .xls are handled, compared case-insensitively. Any other
                // extension, including .xlsx, skips both branches, and the method then commits an
                // empty transaction and returns true.
                string fileExtension = Path.GetExtension(file).ToLower();
                // When Altparam holds no pcstipid, the value is 0 and no pcsop rows are created.
                int pcstipid = obratiacommon.strproc.FindIntegerParam(prgvar.Altparam, "pcstipid", 0);
                if (fileExtension == ".xml")
                {
                    // Only direct "cst" children of the root element are read as partners.
                    XElement rootElement = XElement.Load(file);
                    IEnumerable<XElement> xElements = from el in rootElement.Elements("cst")
                                                      select el;
                    foreach (XElement item in xElements)
                    {
                        partner adat = new partner();
                        adat.partnerid = 0;
                        // The id attribute fills both kulsoid and idegenid. A missing attribute or
                        // child element makes .Value throw, which rolls back the whole import and
                        // returns false.
                        adat.kulsoid = item.Attribute("id").Value;
                        adat.idegenid = item.Attribute("id").Value;
                        adat.nev1 = item.Element("nev").Value;
                        adat.orszag = item.Element("orszag").Value;
                        adat.telepules = item.Element("varos").Value;
                        adat.irsz = item.Element("zip").Value;
                        adat.utca = item.Element("utca").Value;
                        adat.bankszam = item.Element("bankszamla").Value;
                        adat.adoszam = item.Element("adoszam").Value;
                        adat.megjegyzes = item.Element("megj").Value;
                        adat.euadoszam = item.Element("adoszam_eu").Value;
                        adat.email = item.Element("url").Value;
                        // partnerid was just set to 0, so this block runs for every element.
                        if (adat.partnerid != 1)
                        {
                            adat.partnerid = 0;
                            adat.artipid = 0;
                            adat.atutalasnap = 0;
                            adat.csodjelzo = 0;
                            adat.engforg = 1;
                            adat.engi = 0;
                            adat.engpartcsoport = 1;
                            adat.engtermek = 1;
                            adat.fizmodtip = 0;
                            adat.hasznalt = 0;
                            // Imported records are attributed to the currently logged-in user.
                            adat.kruserid = prgvar.Aktuseradat.kruserid;
                            adat.megjelenik = 1;
                            adat.pidregi = 0;
                            // PartnerInsertModi saves this record at once, inside the open
                            // transaction, and returns its new id. It returns 0 if the save
                            // failed.
                            adat.partnerid = PartnerInsertModi(_wkdc, adat);
                            // A failed record does not stop the loop. It only clears ret, which
                            // later blocks the commit.
                            ret = ret && adat.partnerid != 0;
                            // The pcsop link is only staged here. The next record's save, or the
                            // final SaveChanges, writes it.
                            if (pcstipid != 0 && adat.partnerid > 0)
                            {
                                pcsop ppcsop = new pcsop();
                                ppcsop.partnerid = adat.partnerid;
                                ppcsop.pcstipid = pcstipid;
                                ppcsop.prim = 1;
                                _wkdc.pcsop.Add(ppcsop);
                            }
                        }
                    }
                }
                // Excel import reads the first worksheet of the workbook with Spire.Xls.
                if (fileExtension == ".xls")
                {
                    // maxlength holds the largest value strzeroreverse returns over the rows. ukod
                    // holds the id returned for the last row processed.
                    int maxlength = 0;
                    int kodhossz = 0;
                    int ukod = 0;
                    Workbook book = new Workbook();
                    //Load document
                    book.LoadFromFile(file);
                    //Get first worksheet
                    Worksheet sheet = book.Worksheets[0];

                    //Adatok oszlfejlece kihagyása
                    for (int i = sheet.LastRow, row = 2; row <= i; row++)
                    {
                        partner adat = new partner();
                        adat.partnerid = 0;
                        // Columns map by fixed position, and each value is cut to a set length.
                        // For example, a 50-character name in column A keeps its first 40
                        // characters.
                        adat.nev1 = ExcelStringAdatOlvas(sheet, row, 1).SafeSubstring(0, 40);
                        adat.nev2 = ExcelStringAdatOlvas(sheet, row, 2).SafeSubstring(0, 40);
                        adat.orszag = ExcelStringAdatOlvas(sheet, row, 3).SafeSubstring(0, 20);
                        // Column 5 fills telepules and column 4 fills irsz, so the order here does
                        // not follow the column numbers.
                        adat.telepules = ExcelStringAdatOlvas(sheet, row, 5).SafeSubstring(0, 30);
                        adat.irsz = ExcelStringAdatOlvas(sheet, row, 4).SafeSubstring(0, 8);
                        adat.utca = ExcelStringAdatOlvas(sheet, row, 6).SafeSubstring(0, 30);
                        adat.kozterjell = ExcelStringAdatOlvas(sheet, row, 7).SafeSubstring(0, 10);
                        adat.hazszam = ExcelStringAdatOlvas(sheet, row, 8).SafeSubstring(0, 5);
                        adat.epulet = ExcelStringAdatOlvas(sheet, row, 9).SafeSubstring(0, 5);
                        adat.lepcsohaz = ExcelStringAdatOlvas(sheet, row, 10).SafeSubstring(0, 5);
                        adat.emelet = ExcelStringAdatOlvas(sheet, row, 11).SafeSubstring(0, 5);
                        adat.ajto = ExcelStringAdatOlvas(sheet, row, 12).SafeSubstring(0, 5);
                        adat.bankszam = ExcelStringAdatOlvas(sheet, row, 13).SafeSubstring(0, 40);
                        adat.adoszam = ExcelStringAdatOlvas(sheet, row, 14).SafeSubstring(0, 20);
                        adat.euadoszam = ExcelStringAdatOlvas(sheet, row, 15).SafeSubstring(0, 20);
                        adat.ugyintezo = ExcelStringAdatOlvas(sheet, row, 16).SafeSubstring(0, 40);
                        adat.telefon = ExcelStringAdatOlvas(sheet, row, 17).SafeSubstring(0, 20);
                        adat.fax = ExcelStringAdatOlvas(sheet, row, 18).SafeSubstring(0, 20);
                        adat.email = ExcelStringAdatOlvas(sheet, row, 19).SafeSubstring(0, 50);
                        // A value above Int16 range, such as 40000, makes Convert.ToInt16 throw.
                        // That fails the whole import and rolls it back.
                        adat.atutalasnap = Convert.ToInt16(ExcelIntAdatOlvas(sheet, row, 20));
                        adat.kulsoid = ExcelStringAdatOlvas(sheet, row, 21).SafeSubstring(0, 20);
                        // Column 21 fills both kulsoid and idegenid. The null fallback keeps the
                        // Length check below from throwing.
                        adat.idegenid = ExcelStringAdatOlvas(sheet, row, 21).SafeSubstring(0, 20) ?? string.Empty;
                        // kodhossz is not reset for each row. When an idegenid is longer than 9
                        // characters, the previous row's value is carried into the maximum check.
                        if (adat.idegenid.Length <= 9)
                            kodhossz = obratiacommon.StringExtensions.strzeroreverse(adat.idegenid);
                        if (kodhossz > maxlength)
                            maxlength = kodhossz;
                        if (adat.partnerid != 1)
                        {
                            adat.partnerid = 0;
                            adat.artipid = 0;
                            adat.csodjelzo = 0;
                            adat.engforg = 1;
                            adat.engi = 0;
                            adat.engpartcsoport = 1;
                            adat.engtermek = 1;
                            adat.fizmodtip = 0;
                            adat.hasznalt = 0;
                            adat.kruserid = prgvar.Aktuseradat.kruserid;
                            adat.megjelenik = 1;
                            adat.pidregi = 0;

                            adat.partnerid = PartnerInsertModi(_wkdc, adat);
                            // If this row failed, ukod becomes 0, so the reseed check below
                            // compares maxlength against 0.
                            ukod = adat.partnerid;
                            ret = ret && adat.partnerid != 0;
                            if (pcstipid != 0 && adat.partnerid > 0)
                            {
                                pcsop ppcsop = new pcsop();
                                ppcsop.partnerid = adat.partnerid;
                                ppcsop.pcstipid = pcstipid;
                                ppcsop.prim = 1;
                                _wkdc.pcsop.Add(ppcsop);
                            }
                        }
                    }
                    // The partner table's identity is moved only when the last id returned is
                    // below maxlength. For example, if the last id is 120 and maxlength is 5000,
                    // the identity is reseeded to 5000 and later ids continue from there. An empty
                    // sheet leaves both values at 0 and skips the reseed.
                    if (ukod < maxlength)
                    {
                        // The reseed runs inside the open transaction. It happens before the ret
                        // check, so it also runs when some rows failed.
                        _wkdc.Database.ExecuteSqlCommand("DBCC CHECKIDENT ('partner', RESEED, {0})", maxlength);
                    }
                }
                // The final save writes the pcsop link still pending for the last record, then
                // commits. When ret is false, the method neither saves nor commits, so the
                // per-record inserts are not kept.
                if (ret)
                {
                    _wkdc.SaveChanges();
                    trans.Commit();
                }
                return ret;
            }
            catch
            {
                // trans is still null if opening the connection or starting the transaction threw,
                // so rollback is attempted only after a transaction exists.
                if (trans != null)
                    trans.Rollback();
                return false;
            }
            finally
            {
                // The connection is closed on every path, whether the import committed, skipped
                // the commit or failed.
                if (_wkdc.Database.Connection.State == ConnectionState.Open)
                    _wkdc.Database.Connection.Close();
            }
        }
        #endregion PartnerTorzsadat
    }
}
