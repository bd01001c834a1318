/*
 * Writes a record to the vtszchecknaplo table through the given Entity Framework context, choosing
 * insert-or-update, update or delete by an operation code; rows are matched on ev, biztipid and
 * bszam together.
 */
using System;
using System.Linq;
using System.Data;
using System.Xml.XPath;

namespace obratia
{
    public partial class torzsadatok
    {

        /// <summary>
        /// Returns true on success and false when any step throws; a muv other than 0, 1 or 2
        /// changes nothing and still returns true.
        /// </summary>
        public bool Vtszcheckmuv(webkalmarEntities ent, vtszchecknaplo adat, Int16 muv)
        {
            try
            {
                if (muv == 0)
                {

                    // When a matching row exists, only reqdate and naplo are copied onto it; the
                    // passed object itself is added only when no match is found.
                    vtszchecknaplo bevtsz = ent.vtszchecknaplo.Where(c => c.ev == adat.ev && c.biztipid == adat.biztipid && c.bszam == adat.bszam).FirstOrDefault();
                    if (bevtsz == null)
                    {
                        ent.vtszchecknaplo.Add(adat);
                        ent.SaveChanges();
                    }
                    else
                    {
                        bevtsz.reqdate = adat.reqdate;
                        bevtsz.naplo = adat.naplo;
                        ent.Entry(bevtsz).State = System.Data.Entity.EntityState.Modified;
                        ent.SaveChanges();
                    }

                }
                if (muv == 1)
                {
                    // With no matching row bevtsz is null, so the next line throws and the call
                    // returns false.
                    vtszchecknaplo bevtsz = ent.vtszchecknaplo.Where(c => c.ev == adat.ev && c.biztipid == adat.biztipid && c.bszam == adat.bszam).FirstOrDefault();
                    bevtsz.reqdate = adat.reqdate;
                    bevtsz.naplo = adat.naplo;
                    ent.Entry(bevtsz).State = System.Data.Entity.EntityState.Modified;
                    ent.SaveChanges();
                }
                if (muv == 2)
                {
                    vtszchecknaplo bevtsz = ent.vtszchecknaplo.Where(c => c.ev == adat.ev && c.biztipid == adat.biztipid && c.bszam == adat.bszam).FirstOrDefault();
                    ent.Entry(bevtsz).State = System.Data.Entity.EntityState.Deleted;
                    ent.SaveChanges();
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }

}
