/*
 * Reads and maintains the crmobjectmeta rows of one crmtipusid, each method opening its own
 * webkalmarEntities context on ConnString and disposing it before returning. The reads return a
 * joined display list or a single row. The add-or-modify method keeps the sorrend values of a type
 * a gapless 1..n sequence. Write methods catch every exception and report failure through their
 * return value.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;

namespace obratia
{
    public partial class torzsadatok
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<crmobjectmetatipusdisplay> GetAllCrmObjectMetatipus(int crmid)
        {
            var crmid2 = crmid;
            using (webkalmarEntities ent = new webkalmarEntities(ConnString))
            {
                // This is an inner join on metatipusid, so a meta row with no matching
                // crmmetatipus is left out. An unknown crmid yields an empty list.
                return (from c in ent.crmobjectmeta
                         from m in ent.crmmetatipus
                         where c.metatipusid == m.metatipusid && c.crmtipusid == crmid2
                         orderby c.sorrend
                         select new crmobjectmetatipusdisplay()
                         {
                             crmtipusid = c.crmtipusid,
                             errormessage = c.errormessage,
                             label = c.label,
                             metaid = c.metaid,
                             metatipus = m.metatipus,
                             metatipusid = c.metatipusid,
                             sorrend = c.sorrend,
                         }).ToList();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public crmobjectmeta GetCrmObjectMeta(int id)
        {
            var id2 = id;
            using (webkalmarEntities ent = new webkalmarEntities(ConnString))
            {
                // Returns null when no row has this metaid.
                return ent.crmobjectmeta.Where(x => x.metaid == id2).FirstOrDefault();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ObjectMetaAddOrModi(crmobjectmeta adat)
        {
            var adat2 = adat;
            using (webkalmarEntities ent = new webkalmarEntities(ConnString))
            {
                try
                {
                    // Selects the rows of the same type at or after the requested position,
                    // excluding the edited row itself, so they can be pushed back to make room.
                    var t = ent.crmobjectmeta.Where(x => x.crmtipusid == adat2.crmtipusid && x.sorrend >= adat2.sorrend && x.metaid != adat2.metaid).OrderBy(x => x.sorrend);
                    var sorrend = adat2.sorrend;
                    foreach (var i in t)
                    {
                        // With existing positions 1,2,3 and a new row at 2, the rows at 2 and 3
                        // become 3 and 4.
                        i.sorrend = ++sorrend;
                    }
                    ent.SaveChanges();
                    // A metaid of 0 marks a new row. Otherwise Single throws when no row has that
                    // metaid, and the method returns false.
                    if (adat2.metaid == 0)
                    {
                        ent.crmobjectmeta.Add(adat2);
                    }
                    else
                    {
                        var z = ent.crmobjectmeta.Where(x => x.metaid == adat2.metaid).Single();
                        ent.crmobjectmeta.Attach(z);
                        ent.Entry(z).CurrentValues.SetValues(adat2);
                    }
                    ent.SaveChanges();
                    // Renumbers every row of the type from 1 in sorrend order, closing gaps and
                    // duplicates; the example above ends as 1,2,3,4 with the new row at 2.
                    var t2 = ent.crmobjectmeta.Where(x => x.crmtipusid == adat2.crmtipusid).OrderBy(x => x.sorrend);
                    short cr = 1;
                    foreach (var i in t2)
                    {
                        i.sorrend = cr++;
                    }
                    ent.SaveChanges();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ObjectMetaDelete(int id)
        {
            var id2 = id;
            using (webkalmarEntities ent = new webkalmarEntities(ConnString))
            {
                try
                {
                    var t = ent.crmobjectmeta.Where(x => x.metaid == id2).Single();
                    ent.crmobjectmeta.Remove(t);
                    ent.SaveChanges();
                    // a töröltet kivettük, sorrendet nem igazítgatunk
                    return 0;
                }
                catch
                {
                    // Any failure, including an id with no row (which makes Single throw), gives
                    // -1; success gives 0.
                    return -1;
                }
            }
        }
    }
}
