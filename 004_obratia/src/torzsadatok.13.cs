using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;

namespace obratia
{
    public partial class torzsadatok
    {
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         public List<termekar> GetEladarAdatok(int kegysegid, int artipid)
        {
            webkalmarEntities _wkdc = new webkalmarEntities(ConnString);
            List<termekar> gkik = new List<termekar>();
            // Newest validity start comes first, so the current price is at index 0; no matching
            // rows yields an empty list.
            var adatok = _wkdc.termekar.Where(ar => ar.kegysegid == kegysegid && ar.artipid == artipid).OrderByDescending(ar => ar.ervkezd);

            {
                foreach (termekar r in adatok)
                {
                    // Each row is copied field by field into a new termekar, so the returned list
                    // holds plain objects rather than the context's tracked entities.
                    termekar gk = new termekar 
                    {
                        artipid = r.artipid,
                        ervkezd = r.ervkezd,
                        eurarnetto = r.eurarnetto,
                        hufarnetto = r.hufarnetto,
                        kegysegid = r.kegysegid,
                        kruserid = r.kruserid,
                        modidate = r.modidate,
                        raktid = r.raktid,
                        termekarid = r.termekarid,
                        termekid = r.termekid,
                    };
                    gkik.Add(gk);

                }
            }

            return gkik;

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int TermekInsertUpdate(webkalmarEntities _wkdc, termek tmodiadat)
        {
            ObjectParameter iresult = new ObjectParameter("result_id", 0);

            // Empty strings are sent as null, so the procedure receives a database NULL rather
            // than an empty text for these fields; numeric and flag fields pass through unchanged.
            int affected = _wkdc.termek_update(tmodiadat.termekid, ((string.IsNullOrEmpty(tmodiadat.kid1)) ? null : tmodiadat.kid1), ((string.IsNullOrEmpty(tmodiadat.kid2)) ? null : tmodiadat.kid2), ((string.IsNullOrEmpty(tmodiadat.nev)) ? null : tmodiadat.nev), tmodiadat.tipus, tmodiadat.megjelenik, tmodiadat.kifutas, ((string.IsNullOrEmpty(tmodiadat.besorolas1)) ? null : tmodiadat.besorolas1), ((string.IsNullOrEmpty(tmodiadat.besorolas2)) ? null : tmodiadat.besorolas2), tmodiadat.engpartner, tmodiadat.engpartcsoport, tmodiadat.engforg, ((string.IsNullOrEmpty(tmodiadat.megjegyzes)) ? null : tmodiadat.megjegyzes), tmodiadat.afakeybesz, tmodiadat.afakeyert, tmodiadat.kruserid, ((string.IsNullOrEmpty(tmodiadat.leiras)) ? null : tmodiadat.leiras), iresult);


            // The procedure writes the resulting record id into the output parameter "result_id",
            // which is read only after the call has completed; the row count returned by the call
            // is not used.
            return Convert.ToInt32(iresult.Value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int KegysegInsertUpdate(webkalmarEntities _wkdc, kegyseg kmodiadat)
        {
            ObjectParameter iresult = new ObjectParameter("result_id", 0);

            // As with products, empty text fields are sent as null; the id is returned through
            // "result_id", and the call's own return value is discarded.
            _wkdc.kegyseg_update(kmodiadat.kegysegid, kmodiadat.termekid, ((string.IsNullOrEmpty(kmodiadat.kid1)) ? null : kmodiadat.kid1), ((string.IsNullOrEmpty(kmodiadat.knev)) ? null : kmodiadat.knev), kmodiadat.alap, kmodiadat.viszony, kmodiadat.nettotomeg, kmodiadat.bruttotomeg, kmodiadat.terfogat, kmodiadat.pack, kmodiadat.polc, kmodiadat.szortie, kmodiadat.megjelenik, kmodiadat.szortibiz, kmodiadat.kruserid, iresult);


            return Convert.ToInt32(iresult.Value);
        }
    }
}
