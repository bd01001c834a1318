/*
 * Maintains exchange-rate rows (arfolyam) keyed by devrovnev, bankid and devdat. It can add, edit
 * or delete single rows, look up the latest rate on or before a date, and bulk-load rates from
 * either a SOAP rate service or the first worksheet of a spreadsheet file. Both bulk loaders open
 * their own context and transaction and write every rate with bankid 1. They copy the one fetched
 * value into deverte, devertk and devertv, and update a matching row instead of adding a second
 * one. ArftipMuv and UserAdatKiolvas use the shared wkdc context of the partial class, while
 * GetAktualisArfolyam queries whichever context it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using obratiacommon;
using System.Xml;
using System.Data;
using System.Data.Entity;
namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// newormodi selects the operation: 0 adds adat as a new row, 1 copies the six rate fields
        /// of adat into the matching rows, and 2 removes those rows. Any other value changes
        /// nothing but still calls SaveChanges. Exceptions are swallowed and reported only as
        /// false.
        /// </summary>
        public bool ArftipMuv(arfolyam adat , short newormodi)
        {
            try
            {
                if (newormodi == 0) wkdc.arfolyam.Add(adat);
                if (newormodi == 1) //Modosit
                {
                    // A match is on currency, bank and date together. Every matching row is
                    // updated, and with no match nothing changes and the method still returns
                    // true.
                    var query = from c in wkdc.arfolyam where c.devrovnev == adat.devrovnev && c.bankid == adat.bankid && c.devdat == adat.devdat select c;
                    foreach (arfolyam p in query)
                    {
                        p.deverte = adat.deverte ;
                        p.devertk = adat.devertk;
                        p.devertv = adat.devertv;
                        p.deverteure  = adat.deverteure;
                        p.deverteurk = adat.deverteurk;
                        p.deverteurv = adat.deverteurv ;
                    }
                }
                if (newormodi == 2) //Torol
                {
                    var query = from c in wkdc.arfolyam where c.devrovnev == adat.devrovnev && c.bankid == adat.bankid && c.devdat == adat.devdat select c;
                    foreach (arfolyam p in query)
                    {
                        wkdc.arfolyam.Remove(p);
                    }
                }
                // One SaveChanges writes whichever branch ran, along with any other pending
                // changes already tracked by the shared wkdc context.
                wkdc.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Sorts the rows for bank bid and currency dnem dated on or before d newest first and
        /// takes the first one. result must already be an object, because its fields are
        /// overwritten in place. Example: with rows dated the 1st and the 5th and d on the 3rd, the
        /// values come from the 1st, while result.devdat is set to the 3rd.
        /// </summary>
        public bool GetAktualisArfolyam(webkalmarEntities wkdcx , int bid, string dnem, DateTime d, ref arfolyam result)
        {
            try
            {
                // DateTime.MinValue stands for no date given and is replaced with today.
                if (d == DateTime.MinValue) d = DateTime.Today;
                var query = from c in wkdcx.arfolyam where c.bankid == bid && c.devrovnev == dnem && c.devdat <= d orderby c.devdat descending select c;
                arfolyam b = query.FirstOrDefault();
                result.bankid = bid;
                result.devrovnev = dnem;
                result.devdat = d ;
                if (b != null)
                {
                    result.deverte = Convert.ToDecimal(b.deverte);
                    result.devertv = Convert.ToDecimal(b.devertv);
                    result.devertk = Convert.ToDecimal(b.devertk);
                    result.deverteure = Convert.ToDecimal(b.deverteure);
                    result.deverteurv = Convert.ToDecimal(b.deverteurv);
                    result.deverteurk = Convert.ToDecimal(b.deverteurk);
                }
                else
                {
                    // When no rate exists on or before d, all six fields become zero and true is
                    // still returned. A zero rate, not the return value, tells the caller that
                    // nothing was found.
                    result.deverte = Convert.ToDecimal(0);
                    result.devertv = Convert.ToDecimal(0);
                    result.devertk = Convert.ToDecimal(0);
                    result.deverteure = Convert.ToDecimal(0);
                    result.deverteurv = Convert.ToDecimal(0);
                    result.deverteurk = Convert.ToDecimal(0);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Sends one request per devizatip that has a devrovnev, in devrovnev order, each covering
        /// the range d0 to d1. A failure anywhere, including in one currency's request, rolls back
        /// every row of the run and returns false.
        /// </summary>
        public bool MnbSoap(DateTime d0 , DateTime d1)
        {
            webkalmarEntities wkdc = new webkalmarEntities(prgvar.EFConnectionString );
            DbContextTransaction dmtransaction = null;
            try
            {
                wkdc.Database.Connection.Open();
                dmtransaction = wkdc.Database.BeginTransaction();
                MNBServiceReference.MNBArfolyamServiceSoapClient MNB = new MNBServiceReference.MNBArfolyamServiceSoapClient();
                List<devizatip> devlist = new List<devizatip>();
                devlist = wkdc.devizatip.Where(c => c.devrovnev != null).OrderBy(d => d.devrovnev).ToList();
                foreach (devizatip d in devlist)
                {
                    MNBServiceReference.GetExchangeRatesRequestBody req = new MNBServiceReference.GetExchangeRatesRequestBody();
                    // This format writes the month and day without leading zeros.
                    req.startDate = d0.ToString("yyyy-M-d");
                    req.endDate = d1.ToString("yyyy-M-d");
                    req.currencyNames = d.devrovnev;
                    MNBServiceReference.GetExchangeRatesResponseBody response = MNB.GetExchangeRates(req);
                    System.IO.StringReader rdr = new System.IO.StringReader(response.GetExchangeRatesResult);
                    System.Xml.Linq.XElement responseXml = System.Xml.Linq.XElement.Load(rdr);
                    // The result is an XML string. Each Day element that has both a date attribute
                    // and a Rate child becomes one rate, and Day elements missing either are
                    // skipped.
                    var rates = from x in responseXml.Elements("Day") select x;
                    foreach (var r in rates)
                    {
                        arfolyam arf = new arfolyam();
                        arf.bankid = 1;
                        arf.devrovnev = d.devrovnev;
                        if (r.Attribute("date") != null && r.Element("Rate") != null)
                        {
                            arf.devdat = Convert.ToDateTime(r.Attribute("date").Value);
                            // Dividing by the unit attribute gives the rate for a single unit: for
                            // example, a Rate of 250 with unit 100 gives 2.5. A missing unit
                            // attribute throws and aborts the whole run.
                            arf.devertk = Convert.ToDecimal(r.Element("Rate").Value) / Convert.ToInt32(r.Element("Rate").Attribute("unit").Value);
                            arf.deverte = arf.devertk;
                            arf.devertv = arf.devertk;
                            var query = from c in wkdc.arfolyam where c.devrovnev == arf.devrovnev && c.bankid == arf.bankid && c.devdat == arf.devdat select c;
                            // An existing row for this currency, bank 1 and date is overwritten
                            // with the new rate and has its eur fields zeroed; otherwise the new
                            // row is added.
                            if (query.Count() > 0)
                            {
                                foreach (arfolyam p in query)
                                {
                                    p.deverte = arf.devertk;
                                    p.devertk = arf.devertk;
                                    p.devertv = arf.devertk;
                                    p.deverteure = 0;
                                    p.deverteurk = 0;
                                    p.deverteurv = 0;
                                }
                            }
                            else
                            {
                                wkdc.arfolyam.Add(arf);
                            }

                        }
                    }
                }
                // All changes are saved at once and then committed. An exception before Commit
                // reaches the catch block, which rolls the transaction back.
                wkdc.SaveChanges();
                dmtransaction.Commit();
                return true;
            }
            catch (Exception)
            {
                if (dmtransaction != null) dmtransaction.Rollback();
                return false;
            }
            finally
            {
                // The connection was opened explicitly so the transaction and every query share
                // it, and it is closed here on both success and failure.
                if (wkdc.Database.Connection.State == System.Data.ConnectionState.Open) wkdc.Database.Connection.Close();
            }


        }
        /// <summary>
        /// Reads the first worksheet. Row 1 holds currency headers from column 3 on, and column 1
        /// holds dates from row 3 down. Each cell at a date row and a currency column is the rate
        /// for that day. Only rows dated within d0 to d1 inclusive are stored.
        /// </summary>
        public bool MnbExcelimport(DateTime d0 , DateTime d1 , string file)
        {
            webkalmarEntities wkdc = new webkalmarEntities(prgvar.EFConnectionString);
            DbContextTransaction dmtransaction = null;
            try
            {
                string dnem;
                DateTime d;
                wkdc.Database.Connection.Open();
                dmtransaction = wkdc.Database.BeginTransaction();
                Spire.Xls.Workbook book = new Spire.Xls.Workbook();
                book.LoadFromFile(file);
                Spire.Xls.Worksheet sheet = book.Worksheets[0];
                var firstRow = 1;
                var firstCell = 1;
                var currentCell = sheet.Range[firstRow, firstCell];
                string fnev = currentCell.Value;
                var lastrow = sheet.LastRow ;
                var lastcol = sheet.LastColumn;
                dnem = string.Empty;
                for (int col = 3; col <= lastcol; col++)
                {
                    // A column is imported only when its header, shortened by SafeSubstring(0, 3),
                    // equals an existing devizatip.devrovnev; other columns are skipped entirely.
                    dnem = ExcelStringAdatOlvas(sheet, 1, col).SafeSubstring(0, 3);
                    if (wkdc.devizatip.FirstOrDefault(x => x.devrovnev == dnem) != null)
                    {
                        for (int row = 3; row <= lastrow; row++)
                        {
                            currentCell = sheet.Range[row, 1];
                            // Every row from 3 down is converted for each imported column, so a
                            // date cell that does not convert throws and rolls back the whole
                            // import.
                            d = Convert.ToDateTime(currentCell.Value);
                            if (d >= d0 && d <= d1)
                            {
                                arfolyam arf = new arfolyam();
                                currentCell = sheet.Range[row, col];
                                arf.bankid = 1;
                                arf.devrovnev = dnem;
                                arf.devdat = d;
                                arf.devertk = Convert.ToDecimal(currentCell.Value);
                                arf.deverte = arf.devertk;
                                arf.devertv = arf.devertk;
                                var query = from c in wkdc.arfolyam where c.devrovnev == arf.devrovnev && c.bankid == arf.bankid && c.devdat == arf.devdat select c;
                                // Only the first matching row is updated here, and its eur fields
                                // are set to zero.
                                arfolyam p = query.FirstOrDefault();
                                if (p != null)
                                {
                                    p.deverte = arf.devertk;
                                    p.devertk = arf.devertk;
                                    p.devertv = arf.devertk;
                                    p.deverteure = 0;
                                    p.deverteurk = 0;
                                    p.deverteurv = 0;
                                }
                                else
                                {
                                    wkdc.arfolyam.Add(arf);
                                }
                            }

                        }
                    }
                }
                book.Dispose();
                wkdc.SaveChanges();
                dmtransaction.Commit();
                return true;
            }
            catch
            {
                if (dmtransaction != null) dmtransaction.Rollback();
                return false;
            }
            finally
            {
                if (wkdc.Database.Connection.State == System.Data.ConnectionState.Open) wkdc.Database.Connection.Close();
            }
        }
        /// <summary>
        /// Builds a UserParams for user uid, filling in company data from CegnevRead and the result
        /// of GetAltparxml, and loads rights only when aktjogok is true. An empty userprofile is
        /// replaced with "Kalmar" before returning.
        /// </summary>
        public UserParams UserAdatKiolvas(int uid , Boolean aktjogok)
        {
            UserParams r = new UserParams();
            List<kruser> user = new List<kruser>();
            // Only the first user with this id is used.
            user = wkdc.kruser.Where(u => u.kruserid == uid).ToList();
            if (user.Count > 0)
            {
                r.User = user[0];
                r.Cegadatokxmlbol = CegnevRead(prgvar.Cegnyitasbolcegadat.Id);
                if (aktjogok) r.userjogok = UserJogokKiolvas(r.User.kruserid, r.User.krusergroupid, aktjogok);
                r.altparam = GetAltparxml();
            }
            else r.User.kruserid = 0;
            if (string.IsNullOrEmpty(r.User.userprofile)) r.User.userprofile = "Kalmar";
            return r;
        }
    }
}
