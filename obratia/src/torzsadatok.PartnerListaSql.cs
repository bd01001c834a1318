/*
 * Builds SQL Server SELECT text for two partner listings, a label list and a partner list, and
 * formats single fields of their result rows as HTML fragments. Both builders take the same path:
 * a fixed column list plus the chosen attribute names, joins picked by the kivpartner flag, a
 * WHERE clause made from whichever Listaparams filters are set, and an ORDER BY built from the
 * chosen sort entries. The country and card filters only switch on fixed conditions. The group id
 * and the current user's id are concatenated straight into the text. Both builders replace the
 * passed sort list with a sorted copy. Mezostrir reads the current row of an open SqlDataReader
 * and needs every column its case names to be in the query.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Builds the label query. Flags set while scanning the selected columns decide later
        /// joins, and ppar.EtikettListaSorrend is reassigned to its sorted copy, so the caller sees
        /// the new order.
        /// </summary>
        public string Etikettsqlosszeallit(Listaparams par, PartnerListaParams ppar)
        {
            string kapasql = string.Empty;
            // The user id becomes part of a column name: kruserid 7 gives the condition pt.user7 =
            // 1 below.
            int usindex = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
            bool tnevv = false;
            bool anevv = false;
            bool kellalos = false;



            // The fixed part ends with a comma, so at least one selected attribute must follow it.
            // distinct collapses identical rows that the left joins can repeat.
            kapasql += "   select distinct pt.partnerkod,pt.partnerid,pt.tnev,pt.adoszam,geo.leker,geo.cim,geo.irsz,geo.ort,rt.nev as orszag,rt.log as rendeletetusszam,rt.eu as egyeb,pt.kellalos ,ISNULL(pcs.tnevph + ' ','') + pcs.cim as postacim,ISNULL(pk.pkod,'') as pkod,";
            
            string pars = string.Empty;
            foreach (EtikettListaAdat fa in ppar.EtikettListaAdat)
            {
                if (fa.b == true)
                {
                    // attnev is copied verbatim into the select list, so it must be a column
                    // expression valid against the joined aliases.
                    pars += fa.attnev + ",";
                    if (fa.tnev == "tnev") tnevv = true;
                    // Selecting the entry whose tnev is anev turns on the az join further down, so
                    // a selected attnev can reference az.
                    if (fa.tnev == "anev") anevv = true;
                    if (fa.tnev == "kellalos") kellalos = true;
                }

            }
            // Drops the trailing comma. With no selected entry, pars is empty and Substring(0, -1)
            // throws ArgumentOutOfRangeException.
            pars = pars.Substring(0, pars.Length - 1);

            kapasql = kapasql + pars + " from partner pt";
       
            // kivpartner picks which partner key the geo row comes from (pt.ptkod instead of
            // pt.kod) and the az join key (aktalapcim instead of aktszamlacim).
            if (par.kivpartner)
            {
                kapasql += " inner join geo as geo on geo.geoid = pt.ptkod ";

                kapasql += " left outer join rendelethiv as rt on geo.iterszam = rt.rendeletetusszam ";

                if (anevv) kapasql += " left outer join azonosito as az on az.btkod = pt.aktalapcim ";

                kapasql += " left outer join partnercimseg as pcs on pt.partnerid=pcs.partnerid ";

            }
            else
            {
                kapasql += " inner join geo as geo on geo.geoid = pt.kod ";
                kapasql += " left outer join rendelethiv as rt on geo.iterszam = rt.rendeletetusszam ";
                if (anevv) kapasql += " left outer join azonosito as az on az.btkod = pt.aktszamlacim ";
                kapasql += " left outer join partnercimseg as pcs on pt.partnerid=pcs.partnerid ";

            }

            // pk is joined for every query, because the select always reads pk.pkod.
            kapasql += " left outer join pozicio as pk on pt.poziciokod=pk.posid ";

            // The inner join keeps only partners that have a group membership row; the WHERE part
            // below narrows it to the requested group.
            if (par.pcsopid != 0) kapasql += "inner join partnercsoporttag as cstg on cstg.partnerid=pt.partnerid ";

            // fkaz stays true until the first condition is written: that one gets a where prefix,
            // every later one gets and. Example: kivpartner false, pcsopid 5, orszag set,
            // logtoroltis true gives where cstg.torolt =0 and cstg.partnercsopid = 5 and rt.eu
            // like '%belf%' (extra spaces aside).
            bool fkaz = true;
            if (par.kivpartner)
            {
                if (fkaz)
                {
                    kapasql += " where ";
                    fkaz = false;
                }
                else
                {
                    kapasql += " and ";
                }
                // Lists only partners with an @ in the email, flagged for the current user and not
                // set by any of the three deletion flags. The pt.logtorolt = 0 added later, when
                // logtoroltis is false, repeats one of these.
                kapasql = kapasql + " pt.email like '%@%' and pt.user" + usindex.ToString() + " = 1 ";
                kapasql += " and pt.sportrolt = 0  and pt.logtorolt = 0  and pt.torolt = 0";
            }
            if (par.pcsopid != 0)
            {
                if (fkaz)
                {
                    kapasql += " where ";
                    fkaz = false;
                }
                else
                {
                    kapasql += " and ";
                }
                kapasql += " cstg.torolt =0 ";
                kapasql = kapasql + " and cstg.partnercsopid = " + par.pcsopid.ToString() + " ";
            }
            // Setting both orszag and torszag adds like and not like on rt.eu together, which no
            // row satisfies.
            if (!string.IsNullOrEmpty(par.orszag))
            {
                if (fkaz)
                {
                    kapasql += " where ";
                    fkaz = false;
                }
                else
                {
                    kapasql += " and ";
                }
                // rt is joined for every query, so this filter can always read it.
                kapasql += " rt.eu like '%belf%' ";
            }
            if (!string.IsNullOrEmpty(par.torszag))
            {
                if (fkaz)
                {
                    kapasql += " where ";
                    fkaz = false;
                }
                else
                {
                    kapasql += " and ";
                }
                kapasql += " rt.eu not like '%belf%' ";
            }
            if (!string.IsNullOrEmpty(par.vevokartya))
            {
                if (fkaz)
                {
                    kapasql += " where ";
                    fkaz = false;
                }
                else
                {
                    kapasql += " and ";
                }
                // The condition needs the az alias, which this method joins only when the anev
                // column entry was selected.
                kapasql += " az.kod = 'KAMATOSZ' ";
            }
            // With logtoroltis true, no condition is added here, so logically deleted partners can
            // appear unless the kivpartner block already excludes them.
            if (!par.logtoroltis)
            {
                if (fkaz)
                {
                    kapasql += " where ";
                    fkaz = false;
                }
                else
                {
                    kapasql += " and ";
                }
                kapasql += " pt.logtorolt = 0 ";
            }


            pars = string.Empty;
            // Each selected entry's order value is written as-is after an ascending sort; for
            // example, selected orders 3 and 1 produce ORDER BY 1,3.
            ppar.EtikettListaSorrend = ppar.EtikettListaSorrend.OrderBy(x => x.order).ToList();
            foreach (EtikettListaSorrend fa in ppar.EtikettListaSorrend)
            {
                if (fa.b == true)
                    pars += fa.order + ",";
            }
            // Same trailing-comma removal as above; with no sort entry selected it throws.
            pars = pars.Substring(0, pars.Length - 1);
            kapasql = kapasql + " ORDER BY " + pars;
            return kapasql;

        }

        /// <summary>
        /// Builds the partner list query. Its rows are read straight from the command's reader.
        /// </summary>
        public string Partnerlistasqlosszeallit(Listaparams par, PartnerListaParams ppar)
        {
            string kapasql = string.Empty;
            int usindex = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
            // In this method the az join depends on the card filter, not on the selected
            // columns, and the rt join is always added. The fixed select still reads rt columns,
            // so the rt join must be present.
            bool tnevv = (par.torszag==null || par.torszag=="") ? false :  true ;
            // anevv is true whenever a card filter is given, so the az alias used by that filter
            // is joined.
            bool anevv = (par.vevokartya == null || par.vevokartya == "") ? false : true;


            // Unlike the label query, this fixed list has no pkod. Mezostrir case 13 can run
            // against this query only when a selected attribute supplies that column.
            kapasql += "   select distinct pt.partnerkod,pt.partnerid,pt.tnev,pt.adoszam,geo.leker,geo.cim,geo.irsz,geo.ort,rt.nev as orszag,rt.log as rendeletetusszam,rt.eu as egyeb,pt.kellalos,ISNULL(pcs.tnevph + ' ','') + pcs.cim as postacim,";
            string pars = string.Empty;
            // Only attnev is read from PartnerListaAdat; the tnev markers play no part in this
            // method.
            foreach (EtikettListaAdat fa in ppar.PartnerListaAdat)
            {
                if (fa.b == true)
                {
                    pars += fa.attnev + ",";
                }

            }
            pars = pars.Substring(0, pars.Length - 1);

            kapasql = kapasql + pars + " from partner pt";

            if (par.kivpartner)
            {
                kapasql += " inner join geo as geo on geo.geoid = pt.ptkod ";
                kapasql += " left outer join rendelethiv as rt on geo.iterszam = rt.rendeletetusszam ";
                if (anevv) kapasql += " left outer join azonosito as az on az.btkod = pt.aktalapcim ";
                kapasql += " left outer join partnercimseg as pcs on pt.partnerid=pcs.partnerid ";
            }
            else
            {
                kapasql += " inner join geo as geo on geo.geoid = pt.kod ";
                kapasql += " left outer join rendelethiv as rt on geo.iterszam = rt.rendeletetusszam ";
                if (anevv) kapasql += " left outer join azonosito as az on az.btkod = pt.aktszamlacim ";
                kapasql += " left outer join partnercimseg as pcs on pt.partnerid=pcs.partnerid ";
            }

            // The pozicio join is added only for kivpartner, so a selected attribute that
            // references pk works only in that mode.
            if (par.kivpartner) kapasql += " left outer join pozicio as pk on pt.poziciokod=pk.posid ";

            // As in the label query, the inner join limits rows to group members before the WHERE
            // part picks the group.
            if (par.pcsopid != 0) kapasql += "inner join partnercsoporttag as cstg on cstg.partnerid=pt.partnerid ";
            bool fkaz = true;
            if (par.kivpartner)
            {
                if (fkaz)
                {
                    kapasql += " where ";
                    fkaz = false;
                }
                else
                {
                    kapasql += " and ";
                }
                kapasql = kapasql + " pt.email like '%@%' and pt.user" + usindex.ToString() + " = 1 ";
                kapasql += " and pt.sportrolt = 0 and pt.logtorolt = 0 and pt.torolt = 0";
            }
            if (par.pcsopid != 0)
            {
                if (fkaz)
                {
                    kapasql += " where ";
                    fkaz = false;
                }
                else
                {
                    kapasql += " and ";
                }
                kapasql += " cstg.torolt =0 ";
                kapasql = kapasql + " and cstg.partnercsopid = " + par.pcsopid.ToString() + " ";
            }
            if (!string.IsNullOrEmpty(par.orszag))
            {
                if (fkaz)
                {
                    kapasql += " where ";
                    fkaz = false;
                }
                else
                {
                    kapasql += " and ";
                }
                kapasql += " rt.eu like '%belf%' ";
            }
            if (!string.IsNullOrEmpty(par.torszag))
            {
                if (fkaz)
                {
                    kapasql += " where ";
                    fkaz = false;
                }
                else
                {
                    kapasql += " and ";
                }
                kapasql += " rt.eu not like '%belf%' ";
            }
            if (!string.IsNullOrEmpty(par.vevokartya))
            {
                if (fkaz)
                {
                    kapasql += " where ";
                    fkaz = false;
                }
                else
                {
                    kapasql += " and ";
                }
                kapasql += " az.kod = 'KAMATOSZ' ";
            }
            if (!par.logtoroltis)
            {
                if (fkaz)
                {
                    kapasql += " where ";
                    fkaz = false;
                }
                else
                {
                    kapasql += " and ";
                }
                kapasql += " pt.logtorolt = 0 ";
            }


            pars = string.Empty;
            // As in the label query, the sorted list replaces ppar.PartnerListaSorrend for the
            // caller.
            ppar.PartnerListaSorrend = ppar.PartnerListaSorrend.OrderBy(x => x.order).ToList();
            foreach (EtikettListaSorrend fa in ppar.PartnerListaSorrend)
            {
                if (fa.b == true)
                    pars += fa.order + ",";
            }
            pars = pars.Substring(0, pars.Length - 1);
            kapasql = kapasql + " ORDER BY " + pars;

            return kapasql;
        }
        /// <summary>
        /// Returns one display cell for a field id: the case's columns in order, with each non-null
        /// one after the first prefixed by &lt;br&gt;, and null ones skipped. A null first column
        /// leaves a leading &lt;br&gt;: case 9 with ort null and orszag HU gives &lt;br&gt;HU. An
        /// id outside 0 to 13 gives an empty string.
        /// </summary>
        public string Mezostrir(int id, SqlDataReader re)
        {
            string ki = string.Empty;
            switch (id)
            {
                // GetOrdinal throws IndexOutOfRangeException when a named column is missing from
                // the reader, so each case needs all its columns in the query.
                case 0: ki += re.IsDBNull(re.GetOrdinal("partnerkod")) ? "" : re["partnerkod"].ToString(); break;
                case 1:
                    ki += re.IsDBNull(re.GetOrdinal("tnev")) ? "" : re["tnev"].ToString();
                    // anev is in neither fixed select list, so case 1 needs it among the selected
                    // attributes.
                    ki += re.IsDBNull(re.GetOrdinal("anev")) ? "" : "<br>" + re["anev"].ToString();
                    break;
                case 2: ki += re.IsDBNull(re.GetOrdinal("adoszam")) ? "" : re["adoszam"].ToString(); break;
                case 3: ki += re.IsDBNull(re.GetOrdinal("leker")) ? "" : re["leker"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("cim")) ? "" : "<br>" + re["cim"].ToString();
                    break;
                case 4: ki += re.IsDBNull(re.GetOrdinal("leker")) ? "" : re["leker"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("cim")) ? "" : "<br>" + re["cim"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("irsz")) ? "" : "<br>" + re["irsz"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("ort")) ? "" : "<br>" + re["ort"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("orszag")) ? "" : "<br>" + re["orszag"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("rendeletetusszam")) ? "" : "<br>" + re["rendeletetusszam"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("egyeb")) ? "" : "<br>" + re["egyeb"].ToString();
                    break;
                // Cases 5 and 6 both produce leker alone.
                case 5: ki += re.IsDBNull(re.GetOrdinal("leker")) ? "" : re["leker"].ToString(); break;
                case 6: ki += re.IsDBNull(re.GetOrdinal("leker")) ? "" : re["leker"].ToString(); break;
                case 7: ki += re.IsDBNull(re.GetOrdinal("cim")) ? "" : re["cim"].ToString(); break;
                case 8: ki += re.IsDBNull(re.GetOrdinal("irsz")) ? "" : re["irsz"].ToString(); break;
                case 9: ki += re.IsDBNull(re.GetOrdinal("ort")) ? "" : re["ort"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("orszag")) ? "" : "<br>" + re["orszag"].ToString();
                    break;
                case 10:
                    ki += re.IsDBNull(re.GetOrdinal("orszag")) ? "" : re["orszag"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("irsz")) ? "" : "<br>" + re["irsz"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("cim")) ? "" : "<br>" + re["cim"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("ort")) ? "" : "<br>" + re["ort"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("leker")) ? "" : "<br>" + re["leker"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("rendeletetusszam")) ? "" : "<br>" + re["rendeletetusszam"].ToString();
                    // Case 10 lists the same address fields as case 4 in a different order, and
                    // ends with kellalos instead of egyeb.
                    ki += re.IsDBNull(re.GetOrdinal("kellalos")) ? "" : "<br>" + re["kellalos"].ToString();

                    break;
                case 11: ki += re.IsDBNull(re.GetOrdinal("orszag")) ? "" : re["orszag"].ToString(); break;
                case 12: ki += re.IsDBNull(re.GetOrdinal("orszag")) ? "" : re["orszag"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("rendeletetusszam")) ? "" : "<br>" + re["rendeletetusszam"].ToString();
                    break;
                // Case 13 uses postacim, into which the query already merged the optional tnevph
                // prefix with the partnercimseg address.
                case 13: ki += re.IsDBNull(re.GetOrdinal("rendeletetusszam")) ? "" : re["rendeletetusszam"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("egyeb")) ? "" : "<br>" + re["egyeb"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("kellalos")) ? "" : "<br>" + re["kellalos"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("pkod")) ? "" : "<br>" + re["pkod"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("postacim")) ? "" : "<br>" + re["postacim"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("irsz")) ? "" : "<br>" + re["irsz"].ToString();
                    ki += re.IsDBNull(re.GetOrdinal("ort")) ? "" : "<br>" + re["ort"].ToString();
                    break;

            }
            return ki;
        }
    }



}
