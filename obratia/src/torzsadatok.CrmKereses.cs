/*
 * Reads and maintains CRM objects, saved CRM searches and CRM types through an Entity Framework
 * context opened on ConnString inside each call. GetCrmObjects builds a SQL batch: a stored
 * procedure call for the type and parent, then a select on wftevsup whose WHERE clause comes
 * either from the parent id or from the conditions of a saved search loaded by
 * GetCrmMentettkereses and matched against the type's meta types. Each returned row is then given
 * its type and user names, a status string, a register number and a short text summary of its meta
 * values. The remaining methods insert or update saved searches and types, returning false on any
 * exception, and list or fetch saved searches.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using obratiacommon;

namespace obratia
{
  public partial class torzsadatok
  {
    /// <summary>
    /// Crmobjektumok lekérdezése
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public List<CrmobjectDisplay> GetCrmObjects(short crmtipusid, int keresesid, Guid parent)
    {
      // The batch is built as text line by line, and the filters below are appended to it, while
      // user values travel in the parameters list so that the same names can be used in the SQL
      // text.
      string sql = String.Empty;
      sql += "exec [dbo].[sp_crm_torzslista] @crmtipusid, @parent" + Environment.NewLine;
      sql += "select [w].[wid], [w].[metaadatok] from [dbo].[wftevsup] as [w] with (nolock)" + Environment.NewLine;
      List<SqlParameter> parameters = new List<SqlParameter>();
      parameters.Add(new SqlParameter("@crmtipusid", crmtipusid));
      // Both parameters are always added because the stored procedure call uses them whether or
      // not a parent is given.
      parameters.Add(new SqlParameter("@parent", parent));

      // ha adott alobjektum node-ot szűrjük vissza ...
      if (parent != Guid.Empty)
      {
        // With a parent, the select is restricted to rows belonging to that object, and no
        // saved-search conditions are added.
        sql += "where [w].[crmobject]=@parent" + Environment.NewLine;
      }
      else
      {
        // Each filter appended below begins with "and", so it extends this condition rather than
        // starting a new clause.
        sql += "where 1=2 " + Environment.NewLine;
        // A keresesid of 0 means no saved search, so nothing more is appended.
        if (keresesid != 0)
        {
          // keresési paraméterek
          crmmentettkeresesek radat = this.GetCrmMentettkereses(keresesid);
          // The meta types of this CRM type decide which "metaidN" keys are looked up in the saved
          // conditions.
          List<crmmetatipusdisplay> metatipusok = this.GetAllCrmObjectMetatipusai(crmtipusid);
          string sqlws = String.Empty;
          // Each saved condition is checked with ExistsCrmString on wherset, and its value is read
          // from the "eqhu" sub-key.
          if (this.ExistsCrmString(radat.wherset, "alapadat_nev") == true)
          {
            // This is a contains match on the lowercased name, with the searched text passed as a
            // parameter.
            sqlws += "and lower([w].[nev]) like '%' + @alapadat_nev + '%'" + Environment.NewLine;
            parameters.Add(new SqlParameter("@alapadat_nev", this.GetCrmString(radat.wherset, "alapadat_nev", "eqhu") ?? String.Empty));
          }
          if (this.ExistsCrmString(radat.wherset, "alapadat_statusz") == true)
          {
            // If the stored status is not an integer, TryParse leaves 0, so for example "abc"
            // becomes "[w].[statusz]=0". The parsed integer is written straight into the SQL.
            int stat = 0; Int32.TryParse(this.GetCrmString(radat.wherset, "alapadat_statusz", "eqhu"), out stat);
            sqlws += "and [w].[statusz]=" + stat.ToString() + Environment.NewLine;
          }
          if (this.ExistsCrmString(radat.wherset, "alapadat_felrogzito") == true)
          {
            // Same parsing rule as the status: a value that cannot be parsed filters on 0.
            int rikrid = 0; Int32.TryParse(this.GetCrmString(radat.wherset, "alapadat_felrogzito", "eqhu"), out rikrid);
            sqlws += "and [w].[felrogzito]=" + rikrid.ToString() + Environment.NewLine;
          }
          if (this.ExistsCrmString(radat.wherset, "alapadat_felelos") == true)
          {
            int rikrid = 0; Int32.TryParse(this.GetCrmString(radat.wherset, "alapadat_felelos", "eqhu"), out rikrid);
            sqlws += "and [w].[felelos]=" + rikrid.ToString() + Environment.NewLine;
          }

          // Egyedi metainformációk szűrése ...
          foreach (crmmetatipusdisplay metatip in metatipusok)
          {
            // Text meta value: it must appear inside a CDATA section of metaadatok, and the
            // function must also find a value for this metaid.
            if (metatip.metatipus == 0)
            {
              if (this.ExistsCrmString(radat.wherset, "metaid" + metatip.metaid.ToString()) == true)
              {
                string szovegrlikr = this.GetCrmString(radat.wherset, "metaid" + metatip.metaid.ToString(), "eqhu") ?? String.Empty;
                // Parameter names are derived from the metaid, for example metaid 7 gives
                // "@meta7", or "@meta7d" and "@meta7a" for a range.
                string pnev = "@meta" + metatip.metaid.ToString();
                sqlws += "and [w].[metaadatok] like (N'%<![CDATA[%' + " + pnev + " + N'%]]>%') and sq_dbo.fn_getmetadatafromstring([w].[metaadatok], " + metatip.metaid.ToString() + ", 0) is not null" + Environment.NewLine;
                parameters.Add(new SqlParameter(pnev, szovegrlikr));
              }
            }

            if (metatip.metatipus == 1)
            {
              if (this.ExistsCrmString(radat.wherset, "metaid" + metatip.metaid.ToString()) == true)
              {
                string szamd = this.GetCrmString(radat.wherset, "metaid" + metatip.metaid.ToString(), "eqhu") ?? String.Empty;
                string szama = this.GetCrmString(radat.wherset, "metaid" + metatip.metaid.ToString(), "ertekalso") ?? String.Empty;
                string pnevd = "@meta" + metatip.metaid.ToString() + "d";
                string pneva = "@meta" + metatip.metaid.ToString() + "a";
                // This is an inclusive range. The "eqhu" key holds the lower bound and the "ertekalso"
                // key holds the upper bound. Both are cast to decimal(32,16) on the server, so a
                // value that is not numeric makes the query fail.
                sqlws += "and sq_dbo.fn_getmetadatafromstring([w].[metaadatok], " + metatip.metaid.ToString() + ", 1)>=cast(" + pnevd + " as decimal(32,16)) and sq_dbo.fn_getmetadatafromstring([w].[metaadatok], " + metatip.metaid.ToString() + ", 1)<=cast(" + pneva + " as decimal(32,16))" + Environment.NewLine;
                // The bounds are sent as strings and the server performs the decimal cast.
                parameters.Add(new SqlParameter(pnevd, szamd));
                parameters.Add(new SqlParameter(pneva, szama));
              }
            }

            if (metatip.metatipus == 2)
            {
              if (this.ExistsCrmString(radat.wherset, "metaid" + metatip.metaid.ToString()) == true)
              {
                // Date range: both bounds are parsed with Convert.ToDateTime, so an unparseable
                // value throws here. A missing value becomes DateTime.MinValue. Both bounds are
                // then formatted with the meta type's formatum before being sent.
                string datumkez = Convert.ToDateTime(this.GetCrmString(radat.wherset, "metaid" + metatip.metaid.ToString(), "eqhu")).ToString(metatip.formatum);
                string datumveg = Convert.ToDateTime(this.GetCrmString(radat.wherset, "metaid" + metatip.metaid.ToString(), "ertekalso")).ToString(metatip.formatum);

                string pnevk = "@meta" + metatip.metaid.ToString() + "k";
                string pnevv = "@meta" + metatip.metaid.ToString() + "v";
                // Start and end bounds are inclusive, with "k" for the start and "v" for the end
                // parameter.
                sqlws += "and sq_dbo.fn_getmetadatafromstring([w].[metaadatok], " + metatip.metaid.ToString() + ", 2)>=" + pnevk + " and sq_dbo.fn_getmetadatafromstring([w].[metaadatok], " + metatip.metaid.ToString() + ", 2)<=" + pnevv + Environment.NewLine;
                parameters.Add(new SqlParameter(pnevk, datumkez ?? String.Empty));
                parameters.Add(new SqlParameter(pnevv, datumveg ?? String.Empty));
              }
            }

            // Types 3, 4 and 5 build the same exact-equality filter, calling the function with a
            // null third argument.
            if (metatip.metatipus == 3)
            {
              if (this.ExistsCrmString(radat.wherset, "metaid" + metatip.metaid.ToString()) == true)
              {
                string datumrlikr = this.GetCrmString(radat.wherset, "metaid" + metatip.metaid.ToString(), "eqhu") ?? String.Empty;
                string pnev = "@meta" + metatip.metaid.ToString();
                sqlws += "and sq_dbo.fn_getmetadatafromstring([w].[metaadatok], " + metatip.metaid.ToString() + ", null)=" + pnev + Environment.NewLine;
                parameters.Add(new SqlParameter(pnev, datumrlikr));
              }
            }

            if (metatip.metatipus == 4)
            {
              if (this.ExistsCrmString(radat.wherset, "metaid" + metatip.metaid.ToString()) == true)
              {
                string datumrlikr = this.GetCrmString(radat.wherset, "metaid" + metatip.metaid.ToString(), "eqhu") ?? String.Empty;
                string pnev = "@meta" + metatip.metaid.ToString();
                sqlws += "and sq_dbo.fn_getmetadatafromstring([w].[metaadatok], " + metatip.metaid.ToString() + ", null)=" + pnev + Environment.NewLine;
                parameters.Add(new SqlParameter(pnev, datumrlikr));
              }
            }

            if (metatip.metatipus == 5)
            {
              if (this.ExistsCrmString(radat.wherset, "metaid" + metatip.metaid.ToString()) == true)
              {
                string datumrlikr = this.GetCrmString(radat.wherset, "metaid" + metatip.metaid.ToString(), "eqhu") ?? String.Empty;
                string pnev = "@meta" + metatip.metaid.ToString();
                sqlws += "and sq_dbo.fn_getmetadatafromstring([w].[metaadatok], " + metatip.metaid.ToString() + ", null)=" + pnev + Environment.NewLine;
                parameters.Add(new SqlParameter(pnev, datumrlikr));
              }
            }

          }
          // The accumulated filters are only joined to the batch when a saved search was given.
          sql += sqlws;
        }
      }
      using (webkalmarEntities ctx = new webkalmarEntities(this.ConnString))
      {
        // The raw SQL result is mapped to CrmobjectDisplay, and the parameter list is passed as an
        // object array.
        List<CrmobjectDisplay> retvals = ctx.Database.SqlQuery<CrmobjectDisplay>(sql, parameters.Cast<object>().ToArray()).ToList();
        foreach (CrmobjectDisplay item in retvals)
        {
          // Each item gets its own full list of CRM types, so this query runs once per row.
          item.crmtipusok = GetAllCrmTipus();
          // If no type row or no user row matches, FirstOrDefault returns null and reading the
          // name throws.
          item.crmtipusnev = ctx.crmtipusok.Where(s => s.crmtipusid == item.crmtipusid).FirstOrDefault().crmtipusnev;
          item.felelosnev = ctx.kruser.Where(u => u.kruserid == item.felelos).FirstOrDefault().krusernev;
          item.statusznev = obratiacommon.strproc.GetCRMStatuszString(item.statusz);
          // The meta types are read again for each item, because the rows may differ in
          // crmtipusid.
          var metatipusok = GetAllCrmObjectMetatipusai(item.crmtipusid);

          // összesített szám ...
          if (item.ev != 0)
          {
            // A year of 0 means there is no register number. Otherwise bszamstr is filled only
            // when an arcpenz row matches on year, bitipid and bszam.
            arcpenz szregirek = ctx.arcpenz.Where(s => s.ev == item.ev && s.biztipid == item.bitipid && s.bszam == item.bszam).FirstOrDefault();
            if (szregirek != null)
              item.bszamstr = szregirek.bszamstr;
          }

          // The metaadatok value taken from the query is replaced by a display summary.
          item.metaadatok = String.Empty;
          foreach (crmmetatipusdisplay metatip in metatipusok)
          {
            // The value for each metaid is read from item.meta. It is cut to 30 characters and
            // trimmed, and line breaks are removed, so label "Color" with value "red" adds
            // "Color:red; ".
            string metaxx = GetCrmStringObject(item.meta, metatip.metaid.ToString()) ?? String.Empty;
            if (metaxx.Length > 30)
              metaxx = metaxx.Substring(0, 30).AllTrim();

            if (!String.IsNullOrWhiteSpace(metaxx))
              metaxx = metaxx.Replace("\n", "").Replace("\r", "");

            item.metaadatok += metatip.label + ":" + metaxx + "; ";
          }
        }
        return retvals;
      }
    }

    /// <summary>
    /// Crm mentett kereső feltételek adatainak ki/beírása
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool CrmMentettkeresesekAddOrModi(crmmentettkeresesek adat)
    {
      using (webkalmarEntities ctx = new webkalmarEntities(this.ConnString))
      {
        try
        {
          // A keresesid of 0 means a new record. Any other id updates the stored row with that id.
          if (adat.keresesid == 0)
          {
            ctx.crmmentettkeresesek.Add(adat);
          }
          else
          {
            // Single throws if no row or more than one row has this id, and the catch turns that
            // into false.
            crmmentettkeresesek adto = ctx.crmmentettkeresesek.Where(s => s.keresesid == adat.keresesid).Single();
            ctx.crmmentettkeresesek.Attach(adto);
            // The scalar values of the passed object are copied onto the loaded entity, so
            // SaveChanges writes them as an update.
            ctx.Entry(adto).CurrentValues.SetValues(adat);
          }
          ctx.SaveChanges();
          return true;
        }
        catch
        {
          // Any failure, from the lookup or from SaveChanges, is reported only as false.
          return false;
        }
      }
    }

    /// <summary>
    /// Crm mentett[b] feltételek lekérdezése
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public List<crmmentettkeresesek> GetAllCrmMentettkeresesek(short crmtipusid)
    {
      using (webkalmarEntities ctx = new webkalmarEntities(this.ConnString))
      {
        // Saved searches are listed per CRM type, sorted by name.
        return ctx.crmmentettkeresesek.Where(s => s.crmtipusid == crmtipusid).OrderBy(s => s.keresesnev).ToList();
      }
    }

    /// <summary>
    /// CRM mentett kerésből egy rekord lekérdezése
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public crmmentettkeresesek GetCrmMentettkereses(int keresesid)
    {
      using (webkalmarEntities ctx = new webkalmarEntities(this.ConnString))
      {
        // Returns null when no saved search has this id.
        return ctx.crmmentettkeresesek.Where(s => s.keresesid == keresesid).FirstOrDefault();
      }
    }

    /// <summary>
    /// CRM tipus modositasa
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool Crmtipusmodi(crmtipusok adat)
    {
      using (webkalmarEntities ctx = new webkalmarEntities(this.ConnString))
      {
        try
        {
          // Single throws when the type id does not exist, and the call then returns false.
          crmtipusok radat = ctx.crmtipusok.Where(s => s.crmtipusid == adat.crmtipusid).Single();
          ctx.crmtipusok.Attach(radat);
          adat.tipus = radat.tipus; // not yet supported ...
          // Because tipus was copied from the stored row, SetValues keeps the stored tipus while
          // updating every other value.
          ctx.Entry(radat).CurrentValues.SetValues(adat);
          ctx.SaveChanges();
          return true;
        }
        catch
        {
          return false;
        }
      }
    }

  }
}
