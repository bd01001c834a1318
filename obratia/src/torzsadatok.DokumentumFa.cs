/*
 * Builds a category tree of stored documents for display, and edits the categories and
 * document–category links behind it. GetTreeAdat reads top-level categories and their direct
 * subcategories, then fills each subcategory either by year and document number (tip 0) or by
 * partner (tip 1). Each helper appends nodes to the Children list of the node passed in, creating
 * that list when it is null. Reads go through the shared wkdc context, while DokKatMuv and KatMuv
 * work on a context the caller passes and report the outcome as a status code instead of throwing.
 * Node kinds are told apart by tipus: 0 top category, 1 subcategory, 2 year, 3 numbered document,
 * 4 partner, 5 stored document.
 */
#pragma warning disable CS1591 

namespace obratia
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Linq;
    
    public partial class torzsadatok
    {
        /// <summary>
        /// Adds one year node for each distinct nonzero year among the documents linked to category
        /// adat.id, and fills each with the numbered-document nodes of that year; kell is passed on
        /// and decides whether stored documents go under those nodes.
        /// </summary>
        public void GetTreeAdatEv(dokTreeAdat adat, bool kell=false)
        {
            // Pairs every document with every link row and keeps the pairs whose dokid matches.
            // Documents with year 0 are left out here, because the caller lists them directly
            // under the subcategory.
            var dd = from d in wkdc.dokumentumok
                     .SelectMany(s => wkdc.dockat, (s, dk) => new { d = s, dk = dk })
                     where (d.d.dokid == d.dk.dokid && d.dk.kategoriaid == adat.id && d.d.ev != 0)
                     orderby d.d.ev
                     select new
                     {
                         ev = d.d.ev
                     };

            // Collapses repeated years, so several documents of the same year give a single node.
            dd = dd.Distinct();

            if (adat.Children == null) adat.Children = new List<dokTreeAdat>();

            foreach (var d in dd)
            {
                dokTreeAdat child = new dokTreeAdat();
                child.foid = adat.foid;
                child.id = adat.id;
                child.ev = Convert.ToInt16(d.ev);
                child.biztipid = 0;
                child.bszam = 0;
                child.partnerid = 0;
                child.Name = d.ev.ToString();
                child.imgsource = GetMainIcon(2, "");
                child.tipus = 2;

                // Fills the year node before it is attached. GetTreeAdat passes false, so there
                // only numbered-document nodes are built, without their stored documents.
                GetTreeAdatBizonylatokEvalapjan(child, kell);

                adat.Children.Add(child);
            }
        }

        public List<dokTreeAdat> GetTreeAdat(short tip)
        {
            List<dokTreeAdat> adat = new List<dokTreeAdat> { };
            // Owner 0 selects categories with no parent. Only these and their direct children are
            // read, so deeper subcategories never appear in the tree.
            List<kategoria> kategparent = KategoriakRead(0);

            foreach (var c in kategparent)
            {
                dokTreeAdat treeAdat = new dokTreeAdat();

                treeAdat.id = c.kategoriaid;
                // foid carries the top category id down to every descendant node, while id holds
                // the subcategory id that the queries filter on.
                treeAdat.foid = c.kategoriaid;
                treeAdat.ev = 0;
                treeAdat.biztipid = 0;
                treeAdat.bszam = 0;
                treeAdat.partnerid = 0;
                treeAdat.Name = c.kategorianev;
                treeAdat.imgsource = GetMainIcon(0, "");
                treeAdat.tipus = 0;

                List<kategoria> kategparentchild = KategoriakRead(c.kategoriaid);
                treeAdat.Children = new List<dokTreeAdat>();

                foreach (var d in kategparentchild)
                {
                    dokTreeAdat treeAdatchild = new dokTreeAdat();

                    treeAdatchild.id = d.kategoriaid;
                    treeAdatchild.foid = treeAdat.foid;
                    treeAdatchild.ev = 0;
                    treeAdatchild.Name = d.kategorianev;
                    treeAdatchild.imgsource = GetMainIcon(1, "");
                    treeAdatchild.tipus = 1;

                    // Any tip other than 0 or 1 leaves the subcategory without documents or
                    // grouping nodes.
                    if (tip == 0)
                    {
                        // Undated documents come first in Children, followed by the year nodes.
                        GetTreeAdatDokumentumokCsakalkategoria(treeAdatchild);
                        GetTreeAdatEv(treeAdatchild,false);
                    }
                    if (tip == 1)
                    {
                        // Documents with neither year nor partner come first, then partner nodes;
                        // a document with a year but no partner shows up in neither.
                        GetTreeAdatDokumentumokCsakalkategoriaNoPartner(treeAdatchild);
                        GetTreeAdatPartner(treeAdatchild,false);
                    }

                    treeAdat.Children.Add(treeAdatchild);
                }

                adat.Add(treeAdat);
            }

            return adat;
        }

        /// <summary>
        /// Copies eight columns of the document with dokid id into the caller's object. If no row
        /// matches, adat keeps its earlier values; columns outside these eight, such as crmid, are
        /// never touched.
        /// </summary>
        public void EgyDokKiolvas(ref dokumentumok adat, Int32 id)
        {
            IQueryable<dokumentumok> dok;

            dok = from t in wkdc.dokumentumok
                  where
                  t.dokid == id
                  select t;

            foreach (var d in dok)
            {
                adat.biztipid = d.biztipid;
                adat.bszam = d.bszam;
                adat.dokguid = d.dokguid;
                adat.dokid = d.dokid;
                adat.dokmegjegyzes = d.dokmegjegyzes;
                adat.doknev = d.doknev;
                adat.ev = d.ev;
                adat.partnerid = d.partnerid;
            }
        }

        /// <summary>
        /// Matches on crmid, not on dokguid, and returns null when no document matches.
        /// </summary>
        public dokumentumok EgyDokKiolvas(Guid id)
        {
            return wkdc.dokumentumok.Where(s => s.crmid == id).FirstOrDefault();
        }

        /// <summary>
        /// newormodi 0 adds the link and 2 removes every link row with the same category and
        /// document. Any other value changes nothing but still saves, which writes whatever else is
        /// pending in _wkdc. Returns 0 on success and -1 when anything throws, including the save.
        /// </summary>
        public int DokKatMuv(webkalmarEntities _wkdc, dockat adat, short newormodi)
        {
            try { 
                short t = 0;
                if (newormodi == 0)
                {
                    _wkdc.dockat.Add(adat);
                }

                if (newormodi == 2)
                {
                    IQueryable<dockat> dk =
                        from d in _wkdc.dockat
                        where d.kategoriaid == adat.kategoriaid && d.dokid == adat.dokid
                        select d;

                    foreach (var d in dk)
                    {
                        _wkdc.dockat.Remove(d);
                    }
                }

                _wkdc.SaveChanges();
                return t;

            }
            catch
            {
                return -1;
            }

        }

        /// <summary>
        /// newormodi 0 adds the category, 1 renames every row with its id and 2 deletes it. Returns
        /// the category id for 0 and 1, 0 for a completed delete, -2 when the delete is refused,
        /// and -1 on any exception.
        /// </summary>
        public int KatMuv(webkalmarEntities _wkdc, kategoria adat, short  newormodi)
        {
            try
            {
                Int32 t = 0;
                if (newormodi == 0 )
                {
                    _wkdc.kategoria.Add(adat);
                }

                if (newormodi == 1)
                {
                    IQueryable<kategoria> kat =
                        from d in _wkdc.kategoria
                        where d.kategoriaid == adat.kategoriaid
                        select d;

                    foreach (var kateg in kat)
                    {
                        kateg.kategorianev = adat.kategorianev;
                    }
                };

                if (newormodi == 2)
                {
                    // Take(1) turns both queries into existence checks. Deletion is refused while
                    // any document is still linked to the category or any category names it as
                    // parent, so a branch can only be removed leaves first.
                    IQueryable<dockat> dok =
                        (from d in _wkdc.dockat
                         where d.kategoriaid == adat.kategoriaid
                         select d).Take(1);

                    IQueryable<kategoria> kat =
                        (from d in _wkdc.kategoria
                         where d.kategoria_szulo == adat.kategoriaid
                         select d).Take(1);

                    if ((dok.Count() == 0) && (kat.Count() == 0))
                    {
                        IQueryable<kategoria> dis =
                        from d in _wkdc.kategoria
                        where d.kategoriaid == adat.kategoriaid
                        select d;

                        foreach (var dd in dis)
                        {
                            _wkdc.kategoria.Remove(dd);
                        }
                    }
                    else
                    {
                        // The save below still runs in the refused case, so other pending changes
                        // in _wkdc are persisted anyway.
                        t = -2;
                    };
                };
                
                _wkdc.SaveChanges();
                // Read after SaveChanges, so when adding, any key the store generates and the
                // context writes back is the value returned.
                if (newormodi < 2) t = adat.kategoriaid;
                return t;
            }
            catch
            {
                return -1;
            }

        }

        public List<kategoria> KategoriakRead(int owner)
        {
            List<kategoria> a = new List<kategoria>();

            {
                // Sorted by name; an owner with no children gives an empty list.
                a = wkdc.kategoria.
                        Where(t => t.kategoria_szulo == owner).
                        OrderBy(t=>t.kategorianev).
                        ToList();
            }

            return a;
        }

        /// <summary>
        /// Adds document nodes (tipus 5) under adat, one for each stored document of the query.
        /// </summary>
        private void GetTreeAdatDokumentumok(dokTreeAdat adat, IQueryable<dokumentumok> query)
        {
            if (adat.Children == null) adat.Children = new List<dokTreeAdat>();
            // ToList completes the query before the loop, so the directory scans below run with no
            // database reader open.
            foreach (var p in query.OrderBy(x => x.doknev).ToList())
            {
                var pt = new dokTreeAdat
                {
                    foid = adat.foid,
                    id = adat.id,
                    ev = p.ev,
                    biztipid = p.biztipid,
                    bszam = p.bszam,
                    partnerid = p.partnerid,
                    dokguid = p.dokguid ?? Guid.Empty,
                    dokid = p.dokid,
                    Name = p.doknev
                };
                string ext = string.Empty;
                // Looks in prgvar.DokDirCeg for files named by the document guid with any
                // extension. The extension of the last match is lowercased, so .PDF becomes .pdf;
                // with no match, the icon is chosen for an empty extension.
                foreach (string s in System.IO.Directory.GetFiles(prgvar.DokDirCeg, pt.dokguid.ToString() + ".*"))
                    ext = System.IO.Path.GetExtension(s).ToLower();
                pt.imgsource = GetMainIcon(100, ext);
                pt.tipus = 5;
                adat.Children.Add(pt);
            }
        }

        /// <summary>
        /// Documents of category adat.id of year adat.ev, one node (tipus 3) per document they
        /// belong to; with kell the stored documents are added under each node.
        /// </summary>
        public void GetTreeAdatBizonylatokEvalapjan(dokTreeAdat adat, bool kell)
        {
            if (adat.Children == null) adat.Children = new List<dokTreeAdat>();
            // Left-joins arcpenz on year, type and number to pick up the display string bszamstr,
            // so a document with no match still yields a row with a null bszamstr. Documents with
            // number 0 are left out, so a year node can end up with no children.
            var bizonylatok = (from d in wkdc.dokumentumok
                               join dk in wkdc.dockat on d.dokid equals dk.dokid
                               where dk.kategoriaid == adat.id && d.ev == adat.ev && d.bszam != 0
                               join a in wkdc.arcpenz on new { d.ev, d.biztipid, d.bszam } equals new { a.ev, a.biztipid, a.bszam } into aa
                               from a in aa.DefaultIfEmpty()
                               select new { d.biztipid, d.bszam, bszamstr = a.bszamstr }).Distinct().OrderBy(x => x.bszamstr).ToList();
            foreach (var b in bizonylatok)
            {
                dokTreeAdat child = new dokTreeAdat();
                child.foid = adat.foid;
                child.id = adat.id;
                child.ev = adat.ev;
                child.biztipid = b.biztipid;
                child.bszam = b.bszam;
                child.partnerid = 0;
                // ?? binds looser than +, so the whole concatenation is the fallback. For example,
                // type 3 and number 125 with no bszamstr give the name 3/125.
                child.Name = b.bszamstr ?? b.biztipid.ToString() + "/" + b.bszam.ToString();
                child.imgsource = GetMainIcon(3, "");
                child.tipus = 3;
                if (kell) GetTreeAdatDokumentumokEvBiztipidBszam(child);
                adat.Children.Add(child);
            }
        }

        /// <summary>Documents of category adat.id bound to no document (year 0).</summary>
        public void GetTreeAdatDokumentumokCsakalkategoria(dokTreeAdat adat)
        {
            // The join yields one row per link row, so a document linked to the same category by
            // two rows is listed twice.
            GetTreeAdatDokumentumok(adat, from d in wkdc.dokumentumok
                                          join dk in wkdc.dockat on d.dokid equals dk.dokid
                                          where dk.kategoriaid == adat.id && d.ev == 0
                                          select d);
        }

        /// <summary>Documents of category adat.id bound neither to a document nor to a partner.</summary>
        public void GetTreeAdatDokumentumokCsakalkategoriaNoPartner(dokTreeAdat adat)
        {
            GetTreeAdatDokumentumok(adat, from d in wkdc.dokumentumok
                                          join dk in wkdc.dockat on d.dokid equals dk.dokid
                                          where dk.kategoriaid == adat.id && d.ev == 0 && d.partnerid == 0
                                          select d);
        }

        /// <summary>
        /// Partners having documents in category adat.id, one node (tipus 4) each; with kell the
        /// partner's documents are added under each node.
        /// </summary>
        public void GetTreeAdatPartner(dokTreeAdat adat, bool kell)
        {
            if (adat.Children == null) adat.Children = new List<dokTreeAdat>();
            // Inner join with partner, so a document whose partnerid has no partner row is left
            // out of this view. Distinct works on the pair of id and name.
            var partnerek = (from d in wkdc.dokumentumok
                             join dk in wkdc.dockat on d.dokid equals dk.dokid
                             join p in wkdc.partner on d.partnerid equals p.partnerid
                             where dk.kategoriaid == adat.id && d.partnerid != 0
                             select new { p.partnerid, p.nev1 }).Distinct().OrderBy(x => x.nev1).ToList();
            foreach (var p in partnerek)
            {
                dokTreeAdat child = new dokTreeAdat();
                child.foid = adat.foid;
                child.id = adat.id;
                child.ev = 0;
                child.biztipid = 0;
                child.bszam = 0;
                child.partnerid = p.partnerid;
                child.Name = p.nev1;
                child.imgsource = GetMainIcon(4, "");
                child.tipus = 4;
                // The partner's documents are taken from all years, not only the undated ones.
                if (kell)
                    GetTreeAdatDokumentumok(child, from d in wkdc.dokumentumok
                                                   join dk in wkdc.dockat on d.dokid equals dk.dokid
                                                   where dk.kategoriaid == adat.id && d.partnerid == p.partnerid
                                                   select d);
                adat.Children.Add(child);
            }
        }
    }
}
#pragma warning restore CS1591
