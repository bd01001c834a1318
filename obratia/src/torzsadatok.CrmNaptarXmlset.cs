/*
 * Builds calendar rows of CRM records from a hand-built SQL query, then fills in each row's type
 * name, responsible user, status text and a short summary of its meta fields. It also walks a
 * record's parent links to list its ancestors, root first. It fetches xmlsets from a web service
 * into the local xmlsetlocal table, and turns the stored xmlsets into invoice rows by
 * deserializing their XML. The public methods open their own webkalmarEntities from ConnString,
 * and the chain helper reuses its caller's context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using obratia;
using obratiacommon;
using System.IO;
using System.Data;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Xml;
using System.Xml.Serialization;
using System.Configuration;
using System.ServiceModel;
using System.Runtime.CompilerServices;

namespace obratia
{
  public partial class torzsadatok
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<CrmobjectDisplay> GetCrmObjectsNaptar(Listaparams par)
    {
      using (webkalmarEntities webkalmarEntities = new webkalmarEntities(this.ConnString))
      {
        // Only metatypes marked for the calendar take part, and without any the method returns an
        // empty list and never queries.
        List<crmmetatipusdisplay> objectMetatipusaiNaptarbanis = this.GetAllCrmObjectMetatipusaiNaptarbanis();
        if (objectMetatipusaiNaptarbanis.Count == 0)
          return new List<CrmobjectDisplay>();
        string str1 = string.Empty;
        // Filter values are concatenated straight into the SQL text, which is run as raw SQL at
        // the end.
        str1 = str1 + "select crmobject.crmid, crmobject.megnevezes" + Environment.NewLine;
        str1 = str1 + ", crmobject.linkedtip, crmobject.crmtipusid, crmobject.felelos, crmobject.statusz, crmobject.meta" + Environment.NewLine;
        string str6 = "from crmobject" + Environment.NewLine;
        string str7 = string.Empty;
        string str8 = string.Empty;
        bool flag = false;
        // A kruserid of 0 leaves out the responsible-user filter.
        if (par.kruserid != 0)
          str7 = str7 + (string.IsNullOrEmpty(str7) ? "" : " and ") + "    felelos = " + par.kruserid.ToString() + Environment.NewLine;
        // eutip carries the status chosen on the calendar screen; the value 100 means no filter on it.
        if (par.eutip != 100)
          str7 = str7 + (string.IsNullOrEmpty(str7) ? "" : " and ") + "    crmobject.statusz = " + par.eutip.ToString() + Environment.NewLine;
        if (!string.IsNullOrEmpty(str7))
        {
          // The flag records that "from" and "where" are now in the text, which decides how the
          // date block is appended below.
          str1 = str1 + str6 + "where " + str7;
          flag = true;
        }
        if (objectMetatipusaiNaptarbanis.Count > 0)
        {
          // The "1=0" seed lets every metatype condition be appended with "or", and Substring(6)
          // later cuts exactly the six characters of "where ".
          str8 = "where ( 1=0 ";
          // Only the single day of datumtol is covered, from its start up to the next midnight.
          string str9 = par.datumtol.ToString("yyyy-MM-dd");
          // The upper bound is the next day, excluded: 2024-03-05 gives 2024-03-06.
          DateTime dateTime = par.datumtol.AddDays(1.0);
          string str10 = dateTime.ToString("yyyy-MM-dd");
          foreach (crmmetatipusdisplay tipusdisplay in objectMetatipusaiNaptarbanis)
            str8 = str8 + (str8 == "where ( 1=0 " ? "" : "      or ") + "( Convert([Value](crmobjectmetatipus.metaid), System.String) = " + tipusdisplay.metaid.ToString() + " and Convert([Value](crmobject.meta), System.String) >= " + str9 + " and Convert([Value](crmobjectmetatipus.metaid), System.String) = " + tipusdisplay.metaid.ToString() + " and Convert([Value](crmobject.meta), System.String) < " + str10 + " )" + Environment.NewLine;
          str8 = str8 + ")" + Environment.NewLine;
          // If the user/eutip filter was emitted, "from" and "where" are already present and this
          // block is joined with "and" without its own "where"; otherwise the "from" line is
          // prepended here.
          str1 = str1 + (flag ? " and " + str8.Substring(6) : str6 + str8);
        }
        try
        {
          // SqlQuery maps the result columns onto CrmobjectDisplay by name, and any exception in
          // the query or the enrichment loop makes the catch return an empty list.
          List<CrmobjectDisplay> list = webkalmarEntities.Database.SqlQuery<CrmobjectDisplay>(str1, Array.Empty<object>()).ToList<CrmobjectDisplay>();
          foreach (CrmobjectDisplay crmobjectDisplay in list)
          {
            CrmobjectDisplay item = crmobjectDisplay;
            item.crmtipusok = this.GetAllCrmTipus();
            // If no type or user row matches, FirstOrDefault yields null and the member access
            // throws, so the catch empties the whole result.
            item.crmtipusnev = webkalmarEntities.crmtipusok.Where<crmtipusok>(c => c.crmtipusid == item.crmtipusid).FirstOrDefault<crmtipusok>().crmtipusnev;
            item.felelosnev = webkalmarEntities.kruser.Where<kruser>(ku => ku.kruserid == item.felelos).FirstOrDefault<kruser>().krusernev;
            item.statusznev = strproc.GetCRMStatuszString(item.statusz);
            // The summary uses all metatypes of the record's type, not only the calendar ones.
            List<crmmetatipusdisplay> objectMetatipusai = this.GetAllCrmObjectMetatipusai(item.crmtipusid);
            item.metaadatok = string.Empty;
            foreach (crmmetatipusdisplay tipusdisplay in objectMetatipusai)
            {
              string str = this.GetCrmStringObject(item.meta, tipusdisplay.metaid.ToString()) ?? string.Empty;
              // Values are cut to 30 characters before the markup replacements, so a replacement
              // can add length after the cut.
              if (str.Length > 30)
                str = str.Substring(0, 30).AllTrim();
              if (!string.IsNullOrWhiteSpace(str))
                str = str.Replace(Environment.NewLine, "<br/>").Replace("[B]", "<b>");
              // Entries are joined as "label value~". For example, label "Tel" with value "123"
              // adds "Tel 123~".
              item.metaadatok = item.metaadatok + tipusdisplay.label + " " + str + "~";
            }
          }
          return list;
        }
        catch
        {
          return new List<CrmobjectDisplay>();
        }
      }
    }

    /// <summary>
    /// Inserts each record at index 0 and recurses to its parent, so the list runs from the root
    /// down to the starting record. If C has parent B and B has parent A, the list is [A, B, C]. It
    /// stops on an empty id or on an id with no row.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CrmobjectDisplayChainAdd(
      Guid crmid,
      ref List<CrmobjectDisplay> ret,
      webkalmarEntities ent)
    {
      if (crmid == Guid.Empty)
        return;
      crmobject crmobject = ent.crmobject.Where<crmobject>(o => o.crmid == crmid).FirstOrDefault<crmobject>();
      if (crmobject == null)
        return;
      CrmobjectDisplay crmobjectDisplay = new CrmobjectDisplay();
      // A null parent is stored as Guid.Empty so the end test below can detect the root.
      crmobjectDisplay.parent = new Guid?(crmobject.parent ?? Guid.Empty);
      crmobjectDisplay.crmid = crmobject.crmid;
      crmobjectDisplay.megnevezes = crmobject.megnevezes;
      ret.Insert(0, crmobjectDisplay);
      if (crmobjectDisplay.parent == Guid.Empty)
        return;
      this.CrmobjectDisplayChainAdd(crmobjectDisplay.parent ?? Guid.Empty, ref ret, ent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<CrmobjectDisplay> GetChain(CrmobjectDisplay akt)
    {
      using (webkalmarEntities ent = new webkalmarEntities(this.ConnString))
      {
        List<CrmobjectDisplay> ret = new List<CrmobjectDisplay>();
        this.CrmobjectDisplayChainAdd(akt.crmid, ref ret, ent);
        return ret;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool XmlsetDownload(Tavnyomtatasparameter tparam)
    {
      bool flag = true;
      try
      {
        Mouse.OverrideCursor = Cursors.Wait;
        // The same timestamp, with its leading space, goes into the hash and into the Zaro1
        // attribute, so both carry one value.
        string str1 = DateTime.Now.ToString(" yyyy-MM-dd HH:mm:ss.fff");
        // The credentials are hashed first, and that hash is hashed again with the timestamp
        // appended.
        string str2 = strproc.Md5AddSecret(strproc.Md5AddSecret(tparam.tavkod + tparam.tavnev + tparam.tavjelszo) + str1);
        string str3 = ConfigurationManager.AppSettings["xmlserviceurl"].ToString();
        TavnyomtatasServiceReference.ItavnyomtatasserviceClient serviceClient = new TavnyomtatasServiceReference.ItavnyomtatasserviceClient();
        // The endpoint address is replaced with the xmlserviceurl app setting.
        serviceClient.Endpoint.Address = new EndpointAddress(str3);
        XmlDocument xmlDocument = new XmlDocument();
        XmlNode newChild1 = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
        xmlDocument.AppendChild(newChild1);
        XmlNode newChild2 = xmlDocument.CreateElement("ActionData");
        XmlAttribute attribute = xmlDocument.CreateAttribute("Zaro1");
        attribute.Value = str1;
        newChild2.Attributes.Append(attribute);
        xmlDocument.AppendChild(newChild2);
        // The request body is only the XML declaration and an empty ActionData element carrying
        // Zaro1.
        var xmlsets = serviceClient.InvoicesGetSevice(tparam.tavkod, tparam.tavnev, tparam.tavjelszo, str2, xmlDocument.InnerXml);
        using (webkalmarEntities webkalmarEntities = new webkalmarEntities(this.ConnString))
        {
          foreach (TavnyomtatasServiceReference.xmlset item in xmlsets)
          {
            // Rows are matched by xmlsetid. Unknown ones are added with all their fields, and
            // known ones only get lastdown refreshed.
            xmlsetlocal entity = webkalmarEntities.xmlsetlocal.Where<xmlsetlocal>(i => i.xmlsetid == item.xmlsetid).FirstOrDefault<xmlsetlocal>();
            if (entity == null)
            {
              webkalmarEntities.xmlsetlocal.Add(new xmlsetlocal()
              {
                ip = item.ip,
                lastdown = item.lastdown,
                posted = item.posted,
                posttype = item.posttype,
                url = item.url,
                xmladat = item.xmladat,
                xmlsetid = item.xmlsetid
              });
            }
            else
            {
              webkalmarEntities.xmlsetlocal.Attach(entity);
              entity.lastdown = item.lastdown;
            }
          }
          // One SaveChanges writes every add and update, and a failure anywhere in the method
          // returns false.
          webkalmarEntities.SaveChanges();
        }
        Mouse.OverrideCursor = null;
      }
      catch
      {
        flag = false;
      }
      // The wait cursor is cleared here as well, so it is reset on the failure path too.
      Mouse.OverrideCursor = null;
      return flag;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<webxmlimportdisplay> GetAllwebxmlimportdisplay()
    {
      List<webxmlimportdisplay> ret = new List<webxmlimportdisplay>();
      using (webkalmarEntities webkalmarEntities = new webkalmarEntities(this.ConnString))
      {
        // Every stored xmlset is processed, whatever its status.
        foreach (xmlsetlocal glpar in from i in webkalmarEntities.xmlsetlocal select i)
        {
          webxmlimportdisplay adat = new webxmlimportdisplay();
          adat.biz = (webstore.bizonylat) new XmlSerializer(typeof (webstore.bizonylat)).Deserialize(new StringReader(glpar.xmladat));
          adat.url = glpar.url;
          adat.bizkelt = adat.biz.fejlec.bizonylatinfo.kialldatum;
          adat.status = glpar.status;
          // Statuses other than 0 and 1 leave statuszstring unset.
          switch (glpar.status)
          {
            case 0:
              adat.statuszstring = "Új számla";
              break;
            case 1:
              adat.statuszstring = "Feldolgozott számla";
              break;
          }
          // Value is read without a check, so a missing document-type code throws and ends the
          // whole listing.
          long biztipid = adat.biz.fejlec.bizonylatinfo.bizonylatipuskod.Value;
          biztip biztip = webkalmarEntities.biztip.Where<biztip>(i => i.biztipid == biztipid).FirstOrDefault<biztip>();
          if (biztip != null)
            adat.biznev = biztip.nev;
          fizmod fizmod = webkalmarEntities.fizmod.Where<fizmod>(i => i.fizmodid == adat.biz.fejlec.bizonylatinfo.fizmodkod).FirstOrDefault<fizmod>();
          if (fizmod != null)
            adat.fiznev = fizmod.fiznev;
          adat.devrovnev = adat.biz.fejlec.bizonylatinfo.devizatip.ToUpper();
          Decimal num4 = new Decimal();
          // Each line adds quantity × net price × (1 + discount/100) × (1 + VAT/100). For example,
          // 2 × 100 × 1 × 1.27 gives 254.
          foreach (webstore.bizonylatTetel bizonylatTetel in adat.biz.tetelek.ToList<webstore.bizonylatTetel>())
            num4 += bizonylatTetel.menny * bizonylatTetel.nettoar * (Decimal.One + bizonylatTetel.engedmeny / new Decimal(100)) * (Decimal.One + bizonylatTetel.afaszazalek / new Decimal(100));
          bool flag = false;
          if (adat.devrovnev == "HUF")
            flag = true;
          // HUF totals are passed with 0 decimals and other currencies with 2.
          adat.bruttovegosszeg = strproc.mker((double) num4, !flag ? (ushort) 2 : (ushort) 0);
          adat.pnev = adat.biz.fejlec.vevo.nev.Value + (!string.IsNullOrEmpty(adat.biz.fejlec.vevo.nev2) ? " " + adat.biz.fejlec.vevo.nev2 : "");
          adat.xmlsetid = glpar.xmlsetid;
          ret.Add(adat);
        }
      }
      // Rows are returned ordered by issue date.
      ret = ret.OrderBy<webxmlimportdisplay, DateTime>(a => a.bizkelt).ToList<webxmlimportdisplay>();
      return ret;
    }
  }
}
