/*
 * Returns the field metadata configured for one CRM type, each entry combining the type's own
 * settings with its metatype's defaults and limits, ordered by sorrend.
 */
namespace obratia
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.CompilerServices;

  using System.ServiceModel;
  using System.Windows;

  public partial class torzsadatok
  {

    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<crmmetatipusdisplay> GetAllCrmObjectMetatipusai(short crmtipusid)
    {
      // A new context is opened per call on ConnString and disposed when the using block ends, so
      // the query must be fully materialized before returning.
      using (webkalmarEntities ent = new webkalmarEntities(ConnString))
      {
        // The two from clauses with the equality condition act as an inner join: crmobjectmeta
        // rows whose metatipusid matches no crmmetatipus row are dropped, and an unknown
        // crmtipusid yields an empty list.
        return (from c in ent.crmobjectmeta
                from m in ent.crmmetatipus
                where c.crmtipusid == crmtipusid && c.metatipusid == m.metatipusid
                orderby c.sorrend
                select new crmmetatipusdisplay
                {
                  // Label, errormessage, metaid and sorrend come from the type-specific row c,
                  // while format, limits, defaults and list settings come from the shared metatype
                  // m.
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
                }).ToList();
      }
    }


  }
}
