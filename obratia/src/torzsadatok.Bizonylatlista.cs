/*
 * Builds lists of documents (biz rows) for a date range and turns each raw row into a display row
 * with formatted dates, a print-state marker, button visibility and transfer status. It also
 * offers three helpers: finding the lowest correcting document type, gathering the item texts of
 * documents that reference a given one, and flagging the payment rows of a document as reversed.
 * All queries go through the shared wkdc context. Stornorabillent can instead use a context passed
 * in by the caller, or a new one built from ConnString.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using static obratiacommon.strproc;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Returns one display row per document with bizkelt between d0 and d1, newest first. A
        /// biztipid of 0 or more selects that type; -1, -2 and -3 select special views joined to
        /// digitalish or archive records. A non-zero partnerid narrows by b1.partnerid, and in the
        /// plain views also by bizkapcs. navfigyu only matters for -3.
        /// </summary>
        public List<BizonylatokDisplay> GetAllBizonylatDatumintervallumban(int biztipid, DateTime d0, DateTime d1, int partnerid, bool navfigyu = false)
        {
            List<BizonylatokDisplay> ll = new List<BizonylatokDisplay>();
            string q;

            // With partnerid 0 the placeholder pair (?=0 or b1.partnerid=?) is true for every row,
            // so no partner filter applies. The else branch adds a bizkapcs equality with its own
            // leading marker.
            if (partnerid == 0)
                q = @"select 1 as besorolas, '' ny,biztipnev bnev, bizkelt, biztipid, br,sb.kszam ssb, 
                                db.kszam dsb, bszam, bszamstr, 
                                case when (sb.kapcs is null) then devrovnev else rovnev end as devrovnev, ev, fizhat, fetlev.nev as fiznev, 
                                                               case when (sb.kapcs is null) then partner.nev else partcsop.partnernev end  nev
                        ,nyomtatva,storno,st,teljdat, null tranid, null status, null csomag, null hiba, null fizmodid, null tranzkezdet, null sid
                        from  biz b1
                      left join webkalmar.zteny sb
	                    on b1.bizkelt between sb.kezd and sb.veg and (sb.kapcs is null or sb.kapcs<>1)
                      left join webkalmar.zteny db
	                    on coalesce(b1.sztbdatum,b1.teljdat) between db.kezd and db.veg and (db.kapcs is null or db.kapcs <>-1)
                      left join biztip bt on b1.biztipid=bt.biztipid
                       left join devrov devizanemben on devizanemben.rovid = sb.devrovid
                       left join devrov rovar on rovar.rovid = sb.rovid
                       left join fetelj fizm on fizm.fizmodid = b1.fizmodid
                       left join fetlev fetlev on fetlev.fizlevid=fizm.fizlevid
                        left join partner partner on b1.partnerid=partner.partnerid
                        left join partner partcsop on b1.bizkapcs=partcsop.partnerid
                        where  b1.biztipid=coalesce(?,b1.biztipid) 
                        and (b1.bizkelt between ? and ?) and (?=0 or b1.partnerid=?)
                        order by bizkelt desc";
            else
                q = @"select 1 as besorolas, '' ny,biztipnev bnev, bizkelt, biztipid, br,sb.kszam ssb, 
                                db.kszam dsb, bszam, bszamstr, 
                                case when (sb.kapcs is null) then devrovnev else rovnev end as devrovnev, ev, fizhat, fetlev.nev as fiznev, 
                                                               case when (sb.kapcs is null) then partner.nev else partcsop.partnernev end  nev
                        ,nyomtatva,storno,st,teljdat, null tranid, null status, null csomag, null hiba, null fizmodid, null tranzkezdet, null sid
                        from  biz b1
                      left join webkalmar.zteny sb
	                    on b1.bizkelt between sb.kezd and sb.veg and (sb.kapcs is null or sb.kapcs<>1)
                      left join webkalmar.zteny db
	                    on coalesce(b1.sztbdatum,b1.teljdat) between db.kezd and db.veg and (db.kapcs is null or db.kapcs <>-1)
                      left join biztip bt on b1.biztipid=bt.biztipid
                       left join devrov devizanemben on devizanemben.rovid = sb.devrovid
                       left join devrov rovar on rovar.rovid = sb.rovid
                       left join fetelj fizm on fizm.fizmodid = b1.fizmodid
                       left join fetlev fetlev on fetlev.fizlevid=fizm.fizlevid
                        left join partner partner on b1.partnerid=partner.partnerid
                        left join partner partcsop on b1.bizkapcs=partcsop.partnerid
                        where b1.bizkapcs= ?
                        and b1.biztipid=coalesce(?,b1.biztipid) 
                        and (b1.bizkelt between ? and ?) and (?=0 or b1.partnerid=?)
                        order by bizkelt desc";

            // The -1 view replaces whichever query was chosen above, so it never has the bizkapcs
            // marker. Inner joins keep only documents whose bizkapcs group has a type 5000
            // digitalish record. csomag counts its digitlap rows, hiba joins their distinct errors
            // with CR LF, and tranzkezdet prefers the timestamp of task 5135.
            if (biztipid == -1)
                q = @"select 1 as besorolas, '' ny,biztipnev bnev, bizkelt, biztipid, br,sb.kszam ssb, 
                                db.kszam dsb, bszam, bszamstr, 
                                case when (sb.kapcs is null) then devrovnev else rovnev end as devrovnev, ev, fizhat, fetlev.nev as fiznev, 
                                                               case when (sb.kapcs is null) then partner.nev else partcsop.partnernev end  nev
                        ,nyomtatva,storno,st,teljdat, coalesce(b.tranzazonosito,b.id) tranid, coalesce( t.ts,b.tranzkezdet) tranzkezdet, b.status, b.id sid,
		                (select count(*) csomag  from digitlap w where w.qid=b.id) csomag, 
                        (select String_Agg(distinct(hiba), char(13)+char(10)) hiba from digitlap w where w.qid=b.id) hiba
                        ,b.email
                        from  biz b1
                    inner join biz qqb on b1.bizkapcs=qqb.bizkapcs
                    inner join digitalish b on b.biztipid=5000 and b.bszam=qqb.bszam
                      left join webkalmar.zteny sb
	                    on b1.bizkelt between sb.kezd and sb.veg and (sb.kapcs is null or sb.kapcs<>1)
                      left join webkalmar.zteny db
	                    on coalesce(b1.sztbdatum,b1.teljdat) between db.kezd and db.veg and (db.kapcs is null or db.kapcs <>-1)
                      left join biztip bt on b1.biztipid=bt.biztipid
                       left join devrov devizanemben on devizanemben.rovid = sb.devrovid
                       left join devrov rovar on rovar.rovid = sb.rovid
                       left join fetelj fizm on fizm.fizmodid = b1.fizmodid
                       left join fetlev fetlev on fetlev.fizlevid=fizm.fizlevid
                       left join partner partner on b1.partnerid=partner.partnerid
                       left join partner partcsop on b1.bizkapcs=partcsop.partnerid
                       left join webkalmar.taskonline t   on   cast(b.biztipid as nvarchar(10))+'#'+cast(b.bszam as nvarchar(10))+'#'+cast(b.id as nvarchar(50))   = t.colval1 and t.task = 5135
                        where  b1.biztipid=coalesce(?,b1.biztipid) 
                        and (b1.bizkelt between ? and ?) and (?=0 or b1.partnerid=?)
                        order by bizkelt desc";

            // Same shape as -1, but it draws on archive type 5100, archivelap and task 5138.
            if (biztipid == -2)
            {
                q = @"select 1 as besorolas, '' ny,biztipnev bnev, bizkelt, biztipid, br,sb.kszam ssb, 
                                db.kszam dsb, bszam, bszamstr, 
                                case when (sb.kapcs is null) then devrovnev else rovnev end as devrovnev, ev, fizhat, fetlev.nev as fiznev, 
                                                               case when (sb.kapcs is null) then partner.nev else partcsop.partnernev end  nev
                        ,nyomtatva,storno,st,teljdat, coalesce(b.tranzazonosito,b.id) tranid, coalesce( t.ts,b.tranzkezdet) tranzkezdet, b.status, b.id sid,
		                (select count(*) csomag  from archivelap w where w.qid=b.id) csomag, 
                        (select String_Agg(distinct(hiba), char(13)+char(10)) hiba from archivelap w where w.qid=b.id) hiba
                        ,b.email
                        from  biz b1
                    inner join biz qqb on b1.bizkapcs=qqb.bizkapcs
                    inner join archive b on b.biztipid=5100 and b.bszam=qqb.bszam
                      left join webkalmar.zteny sb
	                    on b1.bizkelt between sb.kezd and sb.veg and (sb.kapcs is null or sb.kapcs<>1)
                      left join webkalmar.zteny db
	                    on coalesce(b1.sztbdatum,b1.teljdat) between db.kezd and db.veg and (db.kapcs is null or db.kapcs <>-1)
                      left join biztip bt on b1.biztipid=bt.biztipid
                       left join devrov devizanemben on devizanemben.rovid = sb.devrovid
                       left join devrov rovar on rovar.rovid = sb.rovid
                       left join fetelj fizm on fizm.fizmodid = b1.fizmodid
                       left join fetlev fetlev on fetlev.fizlevid=fizm.fizlevid
                       left join partner partner on b1.partnerid=partner.partnerid
                       left join partner partcsop on b1.bizkapcs=partcsop.partnerid
                       left join webkalmar.taskonline t   on   cast(b.biztipid as nvarchar(10))+'#'+cast(b.bszam as nvarchar(10))+'#'+cast(b.id as nvarchar(50))   = t.colval1 and t.task = 5138
                        where  b1.biztipid=coalesce(?,b1.biztipid) 
                        and (b1.bizkelt between ? and ?) and (?=0 or b1.partnerid=?)
                        order by bizkelt desc";
                // Cuts the start to today's date at midnight by formatting and reparsing through
                // the current culture. The -2 view therefore ignores the caller's d0 and lists
                // only documents from today through d1.
                d0 = Convert.ToDateTime(DateTime.Now.ToString("yyyy.MM.dd"));
            }

            // Same source as -2, and d0 is left as passed. The query also returns fizmodid,
            // megjbiz and a 0/1 navfigyu column, which is 1 when a doksikapcs fejadatok row has a
            // non-blank navvissza.
            if (biztipid == -3)
            {
                q = @"select 1 as besorolas, '' ny,biztipnev bnev, bizkelt, biztipid, br,sb.kszam ssb, 
                                db.kszam dsb, bszam, bszamstr, 
                                case when (sb.kapcs is null) then devrovnev else rovnev end as devrovnev, ev, fizhat, fetlev.nev as fiznev, 
                                                               case when (sb.kapcs is null) then partner.nev else partcsop.partnernev end  nev
                        ,nyomtatva,storno,st,teljdat, coalesce(b.tranzazonosito,b.id) tranid, coalesce( t.ts,b.tranzkezdet) tranzkezdet, b.status, b.id sid,
		                (select count(*) csomag  from archivelap w where w.qid=b.id) csomag, 
                        (select String_Agg(distinct(hiba), char(13)+char(10)) hiba from archivelap w where w.qid=b.id) hiba
                        ,case when exists(select top 1 navvissza from fejadatok f where f.colval1=cast(b.biztipid as nvarchar)+'#'+cast(b.bszam as nvarchar) and f.colname='doksikapcs' and ltrim(rtrim(navvissza))<>'') then 1 else 0 end navfigyu
                        ,b.email
                        ,b1.fizmodid
                        ,b1.megjbiz
                        from  biz b1
                    inner join biz qqb on b1.bizkapcs=qqb.bizkapcs
                    inner join archive b on b.biztipid=5100 and b.bszam=qqb.bszam
                      left join webkalmar.zteny sb
	                    on b1.bizkelt between sb.kezd and sb.veg and (sb.kapcs is null or sb.kapcs<>1)
                      left join webkalmar.zteny db
	                    on coalesce(b1.sztbdatum,b1.teljdat) between db.kezd and db.veg and (db.kapcs is null or db.kapcs <>-1)
                      left join biztip bt on b1.biztipid=bt.biztipid
                       left join devrov devizanemben on devizanemben.rovid = sb.devrovid
                       left join devrov rovar on rovar.rovid = sb.rovid
                       left join fetelj fizm on fizm.fizmodid = b1.fizmodid
                       left join fetlev fetlev on fetlev.fizlevid=fizm.fizlevid
                       left join partner partner on b1.partnerid=partner.partnerid
                       left join partner partcsop on b1.bizkapcs=partcsop.partnerid
                       left join webkalmar.taskonline t   on   cast(b.biztipid as nvarchar(10))+'#'+cast(b.bszam as nvarchar(10))+'#'+cast(b.id as nvarchar(50))   = t.colval1 and t.task = 5138
                        where  b1.biztipid=coalesce(?,b1.biztipid) 
                        and (b1.bizkelt between ? and ?) and (?=0 or b1.partnerid=?)";
                // When requested, keeps only documents with such a non-blank navvissza whose
                // navstatus is not 200. Because it is appended before the ORDER BY, the condition
                // stays inside the WHERE clause.
                if (navfigyu)
                {
                    q += @" and exists(select top 1 navvissza from fejadatok f where f.colval1=cast(b.biztipid as nvarchar)+'#'+cast(b.bszam as nvarchar) and f.colname='doksikapcs' and ltrim(rtrim(navvissza))<>'' and f.navstatus<>200)";
                }
                // The ORDER BY is added last so the optional navfigyu condition above lands before
                // it.
                q += @"
                        order by bizkelt desc";
            }

            // The SQL has five or six positional markers; values follow the order of the text,
            // with partnerid first only when the query filters on bizkapcs, and the special views
            // pass a null type filter. Any marker added must keep this list in step with the text.
            var pars = new List<object> { biztipid < 0 ? (object)DBNull.Value : biztipid, d0.ToString("yyyy.MM.dd"), d1.ToString("yyyy.MM.dd"), partnerid, partnerid };
            // This relies on the exact text "b1.bizkapcs= ?", which only the partner branch
            // contains. The -1, -2 and -3 views join on bizkapcs without this fragment, so they
            // receive the five-value list.
            if (q.Contains("b1.bizkapcs= ?")) pars.Insert(0, partnerid);
            // The query is deferred and runs when the foreach below enumerates it.
            var query = wkdc.Database.SqlQuery<BizonylatokDisplayLq>(q, pars.ToArray());

            // These are declared outside the loop, so each one is reset per row before use.
            // Otherwise a value from the previous document would leak into the next one.
            short n = 0;
            short ny = 0;
            bool isnyom = false;
            string nyo = string.Empty;

            foreach (var r in query)
            {
                BizonylatokDisplay bd = new BizonylatokDisplay();

                bd.bizkelt = r.bizkelt;
                bd.biztipid = Convert.ToInt32(r.biztipid);
                bd.br = Convert.ToDouble(r.br);
                bd.bszam = Convert.ToInt32(r.bszam);
                bd.bszamstr = r.bszamstr;
                bd.devrovnev = r.devrovnev;
                bd.ev = (short)r.ev;
                bd.fizhat = r.fizhat;
                bd.fiznev = r.fiznev;
                bd.nev = r.nev;

                nyo = string.Empty;

                isnyom = false;

                // The ones digit of nyomtatva gives "N" and marks the document as printed, and the
                // tens digit gives "Y". For example, 11 yields "NY", 10 yields "Y", 1 yields "N",
                // and 21 yields only "N" because its tens digit is 2. A null leaves ny empty.
                if (r.nyomtatva != null)
                {
                    n = (short)(r.nyomtatva % 10);
                    isnyom = (n == 1);

                    if (n == 1) nyo += "N";

                    ny = (short)(r.nyomtatva / 10);

                    if (ny == 1) nyo += "Y";

                }

                bd.ny = nyo;
                // A null nyomtatva or storno becomes 0 through Convert.ToInt16.
                bd.nyomtatva = Convert.ToInt16(r.nyomtatva);
                bd.storno = Convert.ToInt16(r.storno);
                bd.st = r.st;
                bd.besorolas = Convert.ToInt16(r.besorolas);

                // The reversal state is asked of the database per row, but only when Eleme_e
                // accepts besorolas against 100 and 52. A result of 1 overrides the row's own st
                // and storno.
                if (Eleme_e(bd.besorolas, new int[] { 100, 52 }) && Convert.ToInt16(wkdc.StornoBizonylatE(Convert.ToInt16(bd.ev), Convert.ToInt32(bd.biztipid), Convert.ToInt32(bd.bszam))) == 1)
                {
                    bd.st = "STORNOZVA";
                    bd.storno = 1;
                }

                bd.teljdat = r.teljdat;
                // Applies group separators with no decimals, in the current culture's format. For
                // example, 1234567.6 gives "1,234,568" in an en-US culture.
                bd.dbr = string.Format("{0:n0}", r.br);

                // Dates are shown as yyyy.MM.dd, and a null source leaves the display string
                // unset.
                if (bd.bizkelt != null) bd.dbizkelt = Convert.ToDateTime(bd.bizkelt).ToString("yyyy.MM.dd");
                if (bd.teljdat != null) bd.dteljdat = Convert.ToDateTime(bd.teljdat).ToString("yyyy.MM.dd");
                if (bd.fizhat != null) bd.dfizhat = Convert.ToDateTime(bd.fizhat).ToString("yyyy.MM.dd");
                bd.tipus = Convert.ToInt16(r.tipus);
                bd.email = r.email;

                //csak a 6 napnál nem régebbieknél látszon a NYugtatvapdf gomb ez rendben van
                if (Convert.ToDateTime(bd.bizkelt) > DateTime.Today.AddDays(-6))
                {
                    // The button shows only for a document dated after midnight six days ago that
                    // is not yet printed, and only while prgvar.Tavszamlalehet is true. With today
                    // the 10th, a bizkelt of the 4th at 00:00 is collapsed, while the 4th at 09:00
                    // is visible. A null bizkelt converts to DateTime.MinValue and is collapsed.
                    if (isnyom || prgvar.Tavszamlalehet == false)
                        bd.gomblatszik = System.Windows.Visibility.Collapsed;
                    else
                        bd.gomblatszik = System.Windows.Visibility.Visible;
                }
                else
                {
                    bd.gomblatszik = System.Windows.Visibility.Collapsed;
                }

                bd.bnev = r.bnev;

                // Transfer fields are copied only for the -1 and -2 views. The transfer start
                // keeps milliseconds so rows close in time can be told apart.
                if (biztipid == -1 || biztipid == -2)
                {
                    bd.tranid = r.tranid;
                    bd.tranzkezdet = r.tranzkezdet;
                    if (bd.tranzkezdet != null) bd.dtranzkezdet = Convert.ToDateTime(bd.tranzkezdet).ToString("yyyy.MM.dd HH:mm:ss.fff");
                    bd.sid = r.sid;
                    bd.status = r.status;
                    bd.csomag = r.csomag;
                    bd.hiba = r.hiba;
                    bd.email = r.email;
                }

                // For -3 the hiba text does not come from the error aggregate. It is replaced by a
                // fixed label for status codes 0 to 7, and both 3 and 4 read "rejected / failed".
                // Any other value, including null, gives an empty string.
                if (biztipid == -3)
                {
                    bd.tranid = r.tranid;
                    bd.status = r.status;

                    switch (bd.status)
                    {
                        case 0: bd.hiba = "submitted";
                            break;
                        case 1:bd.hiba = "delivered";
                            break;
                        case 2: bd.hiba = "relayed";
                            break;
                        case 3:case 4: bd.hiba = "rejected / failed";
                            break;
                        case 5: bd.hiba = "receiver confirms";
                            break;
                        case 6: bd.hiba = "receiver accepted";
                            break;
                        case 7: bd.hiba = "receiver rejected";
                            break;
                        default: bd.hiba = "";
                            break;
                    }
                }

                // A null fizmodid becomes 0 through Convert.ToInt32.
                bd.fizmodid = Convert.ToInt32(r.fizmodid);

                bd.megjbiz=r.megjbiz;

                ll.Add(bd);
            }

            // Returns an empty list when no document matches.
            return ll;
        }

        //visszaadja, hogy melyik a sztornó bizonylattípus;
        public Int32 SztornoBiztipidKeres()
        {
            // Stays 0 when no type has the Helyesbito class, because the grouping then yields no
            // group and the loop never runs.
            int q = 0;

            // Grouping all matching types under one constant key gives a single group, so the
            // minimum biztipid is computed in the query. For example, correcting types 52 and 57
            // return 52.
            var smb = wkdc.biztip.Where(a => a.besorolas == bizbesorol.Helyesbito)
                                            .Select(a => new { biztipid = a.biztipid, Dummy = "DoppelgänerStornoBiztipid" })
                                            .GroupBy(c => new { Dummy = c.Dummy })
                                            .Select(g => new { biztipid = g.Min(e => (int?)e.biztipid) });

            // At most one group exists, so this loop assigns at most once.
            foreach (var x in smb)
            {
                q = Convert.ToInt32(x.biztipid);
            }


            return q;
        }

        /// <summary>
        /// Gathers the trimmed szeml text of every item of the documents that reference the given
        /// year, type and number through their kapcs columns. Each text is followed by a line
        /// break, and the result is an empty string when nothing references the document.
        /// </summary>
        public string HivatkozottbizonylatKeres(short hivev, Int32 hivbiztipid, Int32 hivbszam)
        {
            string n = string.Empty;

            string q = "";

            // The left join still returns a referencing document with no items, and its null text
            // adds only a line break.
            q += "select rtrim(itelok.szeml) str from biz";
            q += "   left join itelok itelok on itelok.ev=biz.ev and itelok.biztipid=biz.biztipid and itelok.bszam=biz.bszam";
            q += "   where biz.kapcsev = ? and biz.kapcsbiztipid=? and biz.kapcsbszam=?";
            q += "   order by itelok.bszam";

            // The three values fill the positional markers in order: year, type, number.
            var query = wkdc.Database.SqlQuery<string>(q, new object[] { hivev, hivbiztipid, hivbszam });

            foreach (var r in query)
            {
                // Every entry, including the last one, is followed by Environment.NewLine.
                n = n + r + System.Environment.NewLine;
            }

            return n;
        }

        /// <summary>
        /// Sets storno to 1 on every arcpenz row of the given document and saves. It returns true
        /// even when no row matches, and false if reading or saving throws.
        /// </summary>
        public bool Stornorabillent(webkalmarEntities _wkdcx, short ev, Int32 biztipid, Int32 bszam)
        {
            try
            {
                webkalmarEntities _wkdc;

                // A supplied context is used as is, so SaveChanges below also commits any other
                // changes the caller has pending on it. With null, a fresh context is built from
                // ConnString.
                if (_wkdcx != null) { _wkdc = _wkdcx; } else { _wkdc = new webkalmarEntities(ConnString); }

                var qb = _wkdc.arcpenz.Where(a => a.ev == ev && a.biztipid == biztipid && a.bszam == bszam);

                // Enumerating the query loads the matching rows into the context, so the changes
                // are tracked for the save below.
                foreach (arcpenz p in qb)
                {
                    p.storno = 1;
                }
                _wkdc.SaveChanges();
                return true;
            }
            catch
            {

                // Every exception is swallowed, so the caller learns of a failure only through the
                // false result.
                return false;
            }
        }
    }

}
