using System;
using System.Collections.Generic;
using System.Linq;

namespace obratia
{
    public partial class torzsadatok
    {
		/// <summary>
        /// Ev és hónap alapján fájl download
        /// </summary>
        /// <param name="tipus">hibanaplo=hib nklassz=nkltfejl</param>
        /// <param name="ev">Év szám(utolsó két számjegy elegendő)</param>
        /// <param name="tpath">cél könyvtár</param>
        /// <param name="d2">megadott dátum(utolsó szolg.frissités) utánit kéri csak le </param>
        /// <returns>Ok=0,InvkalidMd5=-1,System error=-2</returns>
        public int FileDownLoadService(short tipus, int ev, ref string tpath, DateTime? d2)
        {

            try
            {
                obratia.FVService.IFVService client = new obratia.FVService.FVServiceClient();
                obratia.FVService.DownloadRequest req = new FVService.DownloadRequest();
                req.RegkodMd5 = obratiacommon.strproc.Md5AddSecret("REGKOD_SECRET_PLACEHOLDER" + obratia.prgvar.Cegnyitasbolcegadat.Reg);
                req.PrgKod = obratia.prgvar.Regkod;
                req.DateD2 = d2;
                req.Tipus = tipus;
                req.Ev = ev;
                req.Licenszkod = prgvar.Cegnyitasbolcegadat.Licenszkod;
                obratia.FVService.RemoteFileInfo result = new FVService.RemoteFileInfo();
                // Output is built as tpath + file name with no separator added, so a
                // caller-supplied tpath must already end with a directory separator.
                if (String.IsNullOrEmpty(tpath))
                    tpath = obratiacommon.strproc.Teljesutvonal(Environment.GetEnvironmentVariable("TEMP"));
                result = client.DownloadFile(req);
                // Only the bare file name from the server is kept, so the file is always written
                // directly into tpath.
                string fname=System.IO.Path.GetFileName(result.FileName);
                // A name without an extension gets ".log", e.g. "hib23" becomes "hib23.log".
                if (String.IsNullOrEmpty(System.IO.Path.GetExtension(fname)))
                    fname += ".log";
                // The file is written only when the server reports status 0; other statuses are
                // passed back unchanged.
                if (result.Status == 0)
                    using (System.IO.FileStream outputStream = System.IO.File.Create( tpath+ fname))
                       result.FileByteStream.CopyTo(outputStream);
                // tpath is set to the full file path even when nothing was written, so callers
                // must check the return value before opening it.
                tpath = tpath + fname;
                return result.Status;
            }
            catch
            {
 
                // Any failure, whether in the service call or the local file write, is reported as
                // -2.
                return -2;
            }
        }

		/// <summary>
        /// Ellenőriz hogy van-e frissítés a lizensz szerverén
        /// </summary>
        /// <param name="tipus">hibanaplo=hib nklassz=nkltfejl nkltarch=NLET_ARCH</param>
        /// <param name="ev">Év szám(utolsó két számjegy elegendő)</param>
        /// <param name="leiras">frissités szövege</param>
        /// <param name="lkod">ei az adott lizensz kó (ha létezik, egy adott lizenszkódot akarunk vizsgálni)</param>
        /// <returns>utolsó frissités dátuma ha nem volt DateTime.minValue</returns>
        public DateTime FrissitInfoService(short tipus, int ev, ref string leiras,int lkod=0)
        {
            // DateTime.MinValue stands both for "no update" and for a failed call; callers cannot
            // tell them apart.
            DateTime result = DateTime.MinValue;
            try
            {
                obratia.FVService.IFVService client = new obratia.FVService.FVServiceClient();
                obratia.FVService.DownloadRequest req = new FVService.DownloadRequest();
                req.RegkodMd5 = obratiacommon.strproc.Md5AddSecret("REGKOD_SECRET_PLACEHOLDER" + obratia.prgvar.Cegnyitasbolcegadat.Reg);
                req.PrgKod = obratia.prgvar.Regkod;
                // No date filter is sent, so the answer covers the latest update regardless of
                // date.
                req.DateD2 = null;
                req.Tipus = tipus;
                req.Ev = ev;
                // Unlike the download, the licence code comes from the caller and defaults to 0.
                req.Licenszkod = lkod;
                obratia.FVService.FrissitInfoResponse frissit = new FVService.FrissitInfoResponse();
                frissit = client.FrissitInfo(req);
                // leiras is filled even when the status is non-zero; on an exception it keeps the
                // caller's value.
                leiras = frissit.FrissitesSzoveg;
                if (frissit.Status == 0)
                {
                    result = frissit.UtolsoFrissitDat;
                }
                return result;
            }
            catch
            {

                return result;
            }
        }

        /// <summary>
        /// KontForm 073 megadott nyomtatvány sorainak kiolvasása egyben
        /// </summary>
        /// <param name="nyomtip_azon">nyomtatvány kod pl  0573</param>
        /// <returns></returns>
        public nav_nyt Egynav_nytadatkiolvas(webkalmarEntities _wkdc, string nyomtip_azon)
        {
            var res = from i in _wkdc.nav_nyt where i.nyomtip_azon == nyomtip_azon select i;

            // Returns null when no form has this identifier.
            return res.FirstOrDefault();
        }

        /// <summary>
        /// nav_nyt adatok módositása vagy felvétele ha nem létezik
        /// </summary>
        /// <param name="adat">módositó vagy felvevő adat</param>
        /// <returns>true ha sikerült</returns>
        public bool nav_nytadatujmodi(webkalmarEntities _wkdc, nav_nyt adat)
        {
            try
            {
            // Nothing here calls SaveChanges; the change is stored only when the caller saves
            // _wkdc.
            var db = from i in _wkdc.nav_nyt where i.nyomtip_azon == adat.nyomtip_azon select i;
            if (db.Count() > 0)
            {
                // Every row with the same nyomtip_azon is overwritten, not just the first.
                foreach (var item in db)
                {
                    item.hasznalt = adat.hasznalt;
                    item.megnev = adat.megnev;
                    item.nyomtip_azon = adat.nyomtip_azon;
                    item.nyomtip_friss = adat.nyomtip_friss;
                    item.tablazat = adat.tablazat;

                }

                
            }
            else
            {
                // The caller's own object is attached and tracked by _wkdc.
                _wkdc.nav_nyt.Add(adat);
            }
          
            return true;

            }
            catch
            {
                return false;

            }
        }

        /// <summary>
        /// nav_nyo táblából a megadott nyomtatványazonositóhoz hozzárendelt sorok törlése
        /// </summary>
        /// <param name="nyomtip_azon">nyomtatvány azonositó (összes szóba jöhető kerűl törlésre) pl: 0573</param>
        /// <returns>tru ha sikerült</returns>
        public bool nav_nyomindtorol(webkalmarEntities _wkdc, string nyomtip_azon)
        {
            try
            {
            // Rows are only marked for deletion; the caller's SaveChanges removes them.
            var res = from i in _wkdc.nav_nyo where i.nyomtip_azon == nyomtip_azon select i;
            foreach (var item in res)
            {
                _wkdc.nav_nyo.Remove(item);
            }


            return true;
            }
            catch
            {
                return false;

            }
        }

        /// <summary>
        /// nav_nyo adatok módositása vagy felvétele ha nem létezik 
        /// ha uj ú.i. felvétele van de ha a nyomtip_azon+kod nem egyedi akkor hibát fog jelezni
        /// </summary>
        /// <param name="adat">módositó vagy felvevő adat</param>
        /// <returns>true ha sikerült</returns>
        public bool nav_nyoadatujmodi(webkalmarEntities _wkdc, nav_nyo adat, bool uj)
        {
            try
            {
                if (!uj)
                {
                    // When no row matches nyomtip_azon+kod, nothing changes and the method still
                    // returns true.
                    var db = from i in _wkdc.nav_nyo where i.nyomtip_azon == adat.nyomtip_azon && i.kod == adat.kod select i;

                    foreach (var item in db)
                    {
                        item.adattip = adat.adattip;
                        item.adoazon = adat.adoazon;
                        item.dinamikus = adat.dinamikus;
                        item.eazon = adat.eazon;
                        item.feltetel = adat.feltetel;
                        item.ig = adat.ig;
                       
                        item.kellnullas = adat.kellnullas;
                        item.keplet = adat.keplet;
                        item.kod = adat.kod;
                        item.lap = adat.lap;
                        item.max_hossz = adat.max_hossz;
                        item.nemhaszn1 = adat.nemhaszn1;
                        item.nemhaszn2 = adat.nemhaszn2;
                        item.nemhaszn3 = adat.nemhaszn3;
                        item.nemhaszn4 = adat.nemhaszn4;
                        item.nemhaszn5 = adat.nemhaszn5;
                        item.nemhaszn6 = adat.nemhaszn6;
                        item.nyomtip_azon = adat.nyomtip_azon;
                        item.oszlop = adat.oszlop;
                        item.sor = adat.sor;
                        item.tol = adat.tol;

                    }
                }
                else //ilyen nyomtip_azon+kod nem létezhet
                {

                    // A duplicate nyomtip_azon+kod is not checked here; it fails only when the
                    // caller saves.
                    _wkdc.nav_nyo.Add(adat);
                }
                // true means the change was staged, not that it reached the database.
                return true;

            }
            catch
            {
                return false;

            }
        }

        /// <summary>
        /// nav_nyo tábla adat kiolvasása nyomtatvány azonositó+kod alapján
        /// </summary>
        /// <param name="nyomtip_azon">nyomtatvány azonositó pl 0573</param>
        /// <param name="kod">a sor kódja pl: WK</param>
        /// <returns></returns>
        public nav_nyo nav_nyoEgysorkiolvas(webkalmarEntities _wkdc, string nyomtip_azon, string kod)
        {

            var res = from i in _wkdc.nav_nyo where i.nyomtip_azon == nyomtip_azon && i.kod == kod select i;
            // Never returns null: with no match the result is an empty nav_nyo, and with several
            // matches the last one wins.
            nav_nyo adat = new nav_nyo();
            // The result is a copy, so changes to it are not tracked by _wkdc.
            foreach (var item in res)
            {
                adat.adattip = item.adattip;
                adat.adoazon = item.adoazon;
                adat.dinamikus = item.dinamikus;
                adat.eazon = item.eazon;
                adat.feltetel = item.feltetel;
                adat.ig = item.ig;
               
                adat.kellnullas = item.kellnullas;
                adat.keplet = item.keplet;
                adat.kod = item.kod;
                adat.lap = item.lap;
                adat.max_hossz = item.max_hossz;
                adat.nemhaszn1 = item.nemhaszn1;
                adat.nemhaszn2 = item.nemhaszn2;
                adat.nemhaszn3 = item.nemhaszn3;
                adat.nemhaszn4 = item.nemhaszn4;
                adat.nemhaszn5 = item.nemhaszn5;
                adat.nemhaszn6 = item.nemhaszn6;
                adat.nyomtip_azon = item.nyomtip_azon;
                adat.oszlop = item.oszlop;
                adat.sor = item.sor;
                adat.tol = item.tol;


            }

            return adat;
        }



        /// <summary>
        /// nav_nyo tábla alapján kigyüjti az adott nyomtatványhoz tartozó adatokat
        /// </summary>
        /// <param name="nyomtnev">nyomtatvány azonositó pl 0573</param>
        /// <returns></returns>
        public List<nav_nyo> GetAllnav_nyo(string nyomtnev)
        {

            using (webkalmarEntities _wkdc = new webkalmarEntities(prgvar.EFConnectionString))
            {


                // ToList runs the query before the context is disposed; rows come ordered by page,
                // row, then column.
                return _wkdc.nav_nyo.Where(i => i.nyomtip_azon == nyomtnev).OrderBy(i=>i.lap).ThenBy(i=>i.sor).ThenBy(i=>i.oszlop).ToList();
            }

        }


        /// <summary>
        /// egy sornyi adatot módositá nav_nyo táblában (csak a KEPLET és KELLNULLAS mező)
        /// </summary>
        /// <returns></returns>
        public bool nav_nyo_modi(nav_nyo adat)
        {
            try
            {
                using (webkalmarEntities _wkdc = new webkalmarEntities(prgvar.EFConnectionString))
                {

                    var res = from i in _wkdc.nav_nyo where i.nyomtip_azon == adat.nyomtip_azon && i.kod == adat.kod select i;
                    // An empty formula is stored as NULL rather than an empty string; this also
                    // changes the caller's object.
                    if (String.IsNullOrEmpty(adat.keplet))
                        adat.keplet = null;
                    foreach (var item in res)
                    {
                        item.keplet = adat.keplet;
                        item.kellnullas = adat.kellnullas;

                    }
                    // This method uses and saves its own context, unlike the methods that take
                    // _wkdc.
                    _wkdc.SaveChanges();
                }
                // Returns true even when no row matched.
                return true;
            }
            catch
            {

                return false;
            }

        }


        /// <summary>
        /// Nav_apv tábla rekordjainak törlése 
        /// </summary>
        /// <returns></returns>
        public bool nav_apvmindtorol(webkalmarEntities _wkdc)
        {
            try
            {
                // Every nav_apv row is marked for deletion; the caller must save.
                var res = from i in _wkdc.nav_apv select i;
                foreach (var item in res)
                {
                    _wkdc.nav_apv.Remove(item);
                }
                return true;
            }
            catch
            {
                return false;

            }
        }



        /// <summary>
        /// nav_apv tábla kiolvasása 
        /// </summary>
        /// <returns></returns>
        public List<nav_apv> GetAllnav_apv(webkalmarEntities _wkdc)
        {
            // A null context falls back to the class's wkdc.
            var wkd = (_wkdc == null) ? wkdc : _wkdc;
            return wkd.nav_apv.OrderBy(i => i.valt_nev).ToList();
        }




        /// <summary>
        /// nav_apv tábla adatainak kiolvasása a feltétels alapján
        /// </summary>
        /// <param name="szaziskell">százalékot kérünk-e</param>
        /// <returns></returns>
        public List<nav_apv> Getnav_apvmodihoz(bool szaziskell = false)
        {
            using (webkalmarEntities _wkdc = new webkalmarEntities(prgvar.EFConnectionString))
            {

                // Rows with valt_mezobol 0 are always returned, and rows with 100 only when
                // szaziskell is true; they are sorted by valt_sorrend.
                return _wkdc.nav_apv.Where(i => i.valt_mezobol==0 || (szaziskell ? i.valt_mezobol == 100 : false) ).OrderBy(i=>i.valt_sorrend).ToList();
            }
        }



        /// <summary>
        /// nav_nyannynyo és nav_nyt tábla rekordjainak törlése
        /// </summary>
        /// <example>torzsadatok wtz=new torzsadatok; bool ok=wtz.BevallasTorol("OTHANOST01M01");</example>
        /// <param name="nynev">nav_nyt: nyomtip_azon mezője nav_nyo: nyomtip_azon mezője</param>
        /// <returns></returns>
        public bool BevallasTorol(string nynev)
        {
            webkalmarEntities db = new webkalmarEntities(ConnString);
            System.Data.Entity.DbContextTransaction dtc = null;
            try
            {

                // The connection is opened explicitly so that it stays open for the whole
                // transaction; finally closes it.
                db.Database.Connection.Open();
                dtc = db.Database.BeginTransaction();
                var res = from i in db.nav_nyo where i.nyomtip_azon == nynev select i;
                foreach (nav_nyo item in res)
                {
                    db.nav_nyo.Remove(item);
                }
                var res1 = from i in db.nav_nyt where i.nyomtip_azon == nynev select i;
                foreach (nav_nyt item in res1)
                {
                    db.nav_nyt.Remove(item);
                }
                // Both deletions go in one SaveChanges inside the transaction, so either the rows
                // of both tables are removed or none are.
                db.SaveChanges();
                dtc.Commit();
                return true;
            }
            catch
            {

                // dtc is still null if the failure came before BeginTransaction.
                if (dtc != null) dtc.Rollback();
                return false;
            }
			finally 
			{
				// Close is called only on an open connection, because the failure may have come
				// before Open.
				if (db.Database.Connection.State == System.Data.ConnectionState.Open) db.Database.Connection.Close();

			}

        }


    }
}
