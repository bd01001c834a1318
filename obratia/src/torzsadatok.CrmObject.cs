/*
 * Reads and writes CRM object records through an Entity Framework context built from the class's
 * ConnString, and reads values out of XML property strings. Each data method opens its own context
 * and disposes it, except the GetCrmObject overload that takes the caller's context.
 * CrmObjectAddOrModi inserts or updates a crmobject and, for type 3, also writes a linked
 * dokumentumok row in the same SaveChanges call. The XML helpers parse a string and find child
 * elements by a key, either by the element name "meta" plus the key or by the metaid attribute of
 * "m" elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using obratiacommon;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows;
using System.Data;
using System.Xml.Linq;
using System.Security.Cryptography;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Data.Entity;

namespace obratia
{
    public partial class torzsadatok
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<crmmetatipusdisplay> GetAllCrmObjectMetatipusaiNaptarbanis()
        {
            // Joins each crmobjectmeta row to its crmmetatipus row on metatipusid and keeps only
            // types with naptarbanis equal to 1. Label, order, error message and ids come from the
            // meta row, and the rest comes from the type row. ToList runs the query before the
            // finally block disposes the context.
            webkalmarEntities ent = new webkalmarEntities(this.ConnString);
            try
            {
                return (from c in ent.crmobjectmeta
                        from m in ent.crmmetatipus
                        where m.naptarbanis == 1 && c.metatipusid == m.metatipusid
                        select new crmmetatipusdisplay()
                        {
                            crmtipusid = c.crmtipusid,
                            defaultertek = m.defaultertek,
                            errormessage = c.errormessage,
                            formatum = m.formatum,
                            kotelezo = m.kotelezo,
                            label = c.label,
                            listaxml = m.listaxml,
                            maximalishossz = m.maximalishossz,
                            maximumertek = m.maximumertek,
                            metaid = c.metaid,
                            metanev = m.metanev,
                            metatipus = m.metatipus,
                            metatipusid = m.metatipusid,
                            minimumertek = m.minimumertek,
                            naptarbanis = m.naptarbanis,
                            oszlopokszama = m.oszlopokszama,
                            sorokszama = m.sorokszama,
                            sorrend = c.sorrend,
                            tizedesekszama = m.tizedesekszama
                        }).ToList<crmmetatipusdisplay>();
            }
            finally
            {
                if (ent != null)
                    ent.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CrmObjectAddOrModi(crmobject adat, dokumentumok dadat)
        {
            using (webkalmarEntities ent = new webkalmarEntities(this.ConnString))
            {
                try
                {
                    bool flag = false;
                    // An empty crmid marks a new record. It gets a fresh Guid, and flag makes the
                    // document insert below run.
                    if (adat.crmid == Guid.Empty)
                    {
                        adat.crmid = Guid.NewGuid();
                        ent.crmobject.Add(adat);
                        flag = true;
                    }
                    else
                    {
                        // Single throws when no row or several rows have this id, and the catch
                        // turns that into false.
                        crmobject crm = ent.crmobject.Where(a => a.crmid == adat.crmid).Single();
                        ent.crmobject.Attach(crm);
                        // Copies adat's scalar values onto the loaded row, so SaveChanges writes
                        // only the columns that differ.
                        ent.Entry(crm).CurrentValues.SetValues(adat);

                        // When updating a type 3 object that already has a linked document, only
                        // that document's partnerid is synced. With no linked document, dadat is
                        // inserted only if it is unsaved (dokid 0) and has a guid.
                        if (adat.crmtipusid == 3)
                        {
                            dokumentumok dok = ent.dokumentumok.Where(d => d.crmid == adat.crmid).FirstOrDefault();
                            if (dok != null)
                            {
                                ent.dokumentumok.Attach(dok);
                                dok.partnerid = adat.partnerid;
                                ent.Entry(dok).CurrentValues.SetValues(dok);
                            }
                            else
                            {
                                if (dadat.dokid == 0 && dadat.dokguid != Guid.Empty)
                                {
                                    dadat.crmid = crm.crmid;
                                    ent.dokumentumok.Add(dadat);
                                }
                            }
                        }
                    }

                    // flag is set only on the insert path, so a new type 3 object always gets
                    // dadat inserted, without the dokid and dokguid check used on update.
                    if (flag && adat.crmtipusid == 3)
                    {
                        dadat.crmid = adat.crmid;
                        ent.dokumentumok.Add(dadat);
                    }
                    // One SaveChanges call writes the object and its document together.
                    ent.SaveChanges();
                    return true;
                }
                catch
                {
                    // Any exception from lookup, validation or the database returns false. Pending
                    // changes are discarded with the context.
                    return false;
                }          
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public crmobject GetCrmObject(Guid crmid)
        {
            using (webkalmarEntities ent = new webkalmarEntities(this.ConnString))
            {
                // Returns null when no row matches.
                return ent.crmobject.Where(a => a.crmid == crmid).FirstOrDefault();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public crmobject GetCrmObject(Guid crmid, webkalmarEntities ent)
        {
            // Uses the caller's context, so the result stays tracked by it and the caller disposes
            // it.
            return ent.crmobject.Where(a => a.crmid == crmid).FirstOrDefault();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetCrmStringObject(string xm, string Key)
        {
            if (xm == null)
            {
                return null;
            }

            var xprop = XElement.Parse(xm);
            // Looks for a child element named "meta" followed by the key, e.g. key "12" finds <meta12>;
            // malformed XML makes Parse throw.
            var meta = xprop.Elements("meta" + Key).FirstOrDefault();
            if (meta != null)
            {
                return meta.Value;
            }
            return null;
        }
        

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetCrmString(string xm, string Key, string attr = "v")
        {   
            if (xm == null)
            {
                return null;
            }

            // Example: "<r><m metaid=\"5\" v=\"abc\"/></r>" with key "5" and the default attr
            // gives "abc", and an unmatched key gives null.
            var xprop = XElement.Parse(xm);
            // Matches <m metaid="Key"> children; an "m" element missing metaid, or a match
            // missing attr, throws a NullReferenceException.
            return xprop.Elements("m").Where(a => a.Attribute("metaid").Value == Key).Select(i => i.Attribute(attr).Value).FirstOrDefault();

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ExistsCrmString(string xm, string Key)
        {
            // Empty or whitespace input returns false before parsing. The other two helpers guard
            // only against null, so they throw on such input.
            if (!string.IsNullOrWhiteSpace(xm))
            {
                var xprop = XElement.Parse(xm);
                // As in GetCrmString, an "m" element with no metaid attribute makes this throw.
                var meta = xprop.Elements("m").Where(a => a.Attribute("metaid").Value == Key).FirstOrDefault();
                return meta != null;
            }
            else
            {
                return false;
            }
        }
    }
}
