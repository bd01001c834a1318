/*
 * Stores, updates and loads rows of the tranzakcio table through the webkalmarEntities context.
 * Inserting goes through the tranzakcio_insert function, which reports the new key through an
 * output parameter that is written back into the caller's object; updates and reads run raw SQL.
 * Every method catches any exception and returns false instead of throwing, and only the insert
 * hands the exception message back. The read overloads fill the caller's object in place, so one
 * object can be inserted, reread by sid or tranid, and then updated.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Media;
using System.Runtime.CompilerServices;

namespace obratia
{
    public partial class torzsadatok
    {
        //tranzakcio tarolása
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TranzakcioTarol(ref tranzakcio adat, webkalmarEntities _wkdcx,ref string err)
        {
            try
            {
                // Reuses the caller's context when one is given, so the insert can share it;
                // otherwise opens a new one from ConnString.
                webkalmarEntities wkdcx = _wkdcx != null ? _wkdcx : new webkalmarEntities(this.ConnString);
                // Output parameter that receives the new key; its value is read back into
                // adat.tranid after the call.
                var p_tranid = new System.Data.Entity.Core.Objects.ObjectParameter("tranid", 0);
                // Empty strings are sent as null, so "" and null store the same value; status is
                // passed through unchanged.
                wkdcx.tranzakcio_insert(adat.sid == "" ? null : adat.sid, adat.status, adat.ipcim == "" ? null : adat.ipcim
                                                               , adat.csomag == "" ? null : adat.csomag, adat.hiba == "" ? null : adat.hiba, adat.backurl == "" ? null : adat.backurl
                                                               , adat.email == "" ? null : adat.email, p_tranid);
                adat.tranid = Convert.ToInt32(p_tranid.Value);

                // A zero key counts as failure even when no exception was thrown.
                return (adat.tranid != 0);
            }
            catch (Exception ex)
            {
                // Only this method passes the exception text to the caller; err is left untouched
                // on success.
                err= ex.Message;
                return false;
            }

        }

        //tranzakcio módosítása
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean TranzakcioModi(tranzakcio adat)
        {
            try
            {
                webkalmarEntities wkdcx = new webkalmarEntities(this.ConnString);

                // Changes only these three columns of the row whose tranid matches; sid, ipcim,
                // csomag and email are not touched here.
                string day_f = @"update tranzakcio set hiba=?,backurl=?,status=? where tranid=?";
                // Returns true even when no row matches, since the affected row count is not
                // checked.
                wkdcx.Database.ExecuteSqlCommand(day_f, adat.hiba, adat.backurl,adat.status,adat.tranid);
                return true;
            }
            catch
            {
                return false;
            }


        }


        //tranzakcio beolvasása sid alapján
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean TranzakcioRead(ref tranzakcio adat, string sid)
        {
            try
            {
                webkalmarEntities wkdcx = new webkalmarEntities(this.ConnString);
                string day_f = @"select * from tranzakcio where sid=?";
                var lekerdez = wkdcx.Database.SqlQuery<tranzakcio>(day_f, sid);
                // Copies each returned row into adat in turn, so if several rows share a sid the
                // last one read wins; with no row adat keeps its old values and the method still
                // returns true.
                foreach (tranzakcio adatok in lekerdez)
                {
                    adat.backurl = adatok.backurl;
                    adat.csomag = adatok.csomag;
                    adat.hiba = adatok.hiba;
                    adat.ipcim = adatok.ipcim;
                    adat.sid = adatok.sid;
                    adat.status = adatok.status;
                    adat.tranid = adatok.tranid;
                    adat.tranzkezdet = adatok.tranzkezdet;
                }
                return true;
            }
            catch
            {
                return false;
            }

        }

        //tranzakcio beolvasása tranid alapján
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean TranzakcioRead(ref tranzakcio adat, int tranid)
        {
            try
            {
                webkalmarEntities wkdcx = new webkalmarEntities(this.ConnString);
                string day_f = @"select * from tranzakcio where tranid=?";
                var lekerdez = wkdcx.Database.SqlQuery<tranzakcio>(day_f, tranid);
                // Same field copy as the sid lookup, keyed on tranid instead.
                foreach (tranzakcio adatok in lekerdez)
                {
                    adat.backurl = adatok.backurl;
                    adat.csomag = adatok.csomag;
                    adat.hiba = adatok.hiba;
                    adat.ipcim = adatok.ipcim;
                    adat.sid = adatok.sid;
                    adat.status = adatok.status;
                    adat.tranid = adatok.tranid;
                    adat.tranzkezdet = adatok.tranzkezdet;
                }
                return true;
            }
            catch
            {
                return false;
            }

        }

        //tranzakcio beolvasása tranid alapján
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean TranzakcioRead(webkalmarEntities wkdcx,ref tranzakcio adat, int tranid)
        {
            try
            {
                // Runs on the caller's context instead of opening a new one, so the read uses that
                // context's connection.
                string day_f = @"select * from tranzakcio where tranid=?";
                var lekerdez = wkdcx.Database.SqlQuery<tranzakcio>(day_f, tranid);
                foreach (tranzakcio adatok in lekerdez)
                {
                    adat.backurl = adatok.backurl;
                    adat.csomag = adatok.csomag;
                    adat.hiba = adatok.hiba;
                    adat.ipcim = adatok.ipcim;
                    adat.sid = adatok.sid;
                    adat.status = adatok.status;
                    adat.tranid = adatok.tranid;
                    adat.tranzkezdet = adatok.tranzkezdet;
                }
                return true;
            }
            catch
            {
                return false;
            }

        }

    }



}
