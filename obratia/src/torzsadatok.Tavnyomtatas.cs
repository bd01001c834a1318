/*
 * Keeps three kinds of settings data on the shared `wkdc` context: the `forgeng` rows of value
 * ranges with a percentage, a parameter bag stored as XML in the `eparam` column of the `krparam`
 * row whose `ev` is 0, and the upload of a document's PDF as a job to a web service.
 * `GetTavnyomtatasparameter` parses that XML into a `Tavnyomtatasparameter`, and
 * `SetTavnyomtatasparameter` writes the same object back element by element, so the two must agree
 * on element names and value formats for a round trip to hold. The four `nav*` values are stored
 * encrypted and decrypted on read. `TavPrxmlFeltolt` takes a parameter object, usually the one
 * read back, and signs its request with the stored credentials.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using obratiacommon;

namespace obratia
{
  public partial class torzsadatok
  {
    public List<forgeng> GetAllForgeng()
    {
      List<forgeng> lok = new List<forgeng>();

      // The list comes back sorted by the lower bound `ertektol`, so callers see the ranges in
      // ascending order whatever their insert order; the empty list built above is simply
      // replaced.
      lok = (from a in wkdc.forgeng orderby (a.ertektol) select a).ToList();

      return lok;
    }

    /// <summary>
    /// The code maps 0 to add, 1 to copy `ertekig`, `ertektol` and `szazalek` onto the rows with
    /// the same `forgengid`, and 2 to remove those rows. Any other code changes nothing, yet
    /// `SaveChanges` still runs and true is returned. Any exception, including one from
    /// `SaveChanges`, is swallowed and reported as false.
    /// </summary>
    public bool ForgengMuv(forgeng adat, short newormodi)  //0-new, 1-modi, 2 delete
    {
      try
      {
        if (newormodi == 0)
        {
          wkdc.forgeng.Add(adat);
        }
        if (newormodi == 1)
        {
          // Matching is by `forgengid` only, so for modify and delete the other fields of `adat`
          // need not match the stored row; no match means nothing changes and the call still
          // returns true.
          var mod = wkdc.forgeng.Where(a => a.forgengid == adat.forgengid);
          foreach(forgeng forgi in mod)
          {
            forgi.ertekig = adat.ertekig;
            forgi.ertektol = adat.ertektol;
            forgi.szazalek = adat.szazalek;
          }
        }
        if (newormodi == 2)
        {
          var del = wkdc.forgeng.Where(a => a.forgengid == adat.forgengid);
          foreach (forgeng forgi in del)
          {
            wkdc.forgeng.Remove(forgi);
          }
        }
        wkdc.SaveChanges();
        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Builds the settings object from the `ev` == 0 row of the given context, or of `wkdc` when
    /// `ent` is null. Returns null when no such row exists. Elements missing from the XML leave
    /// their field at its default, except `country` and `orszag`, which get fallbacks.
    /// </summary>
    public Tavnyomtatasparameter GetTavnyomtatasparameter(webkalmarEntities ent = null)
    {
      webkalmarEntities wk = (ent == null ? wkdc : ent);

      Tavnyomtatasparameter param = new Tavnyomtatasparameter();

      List<krparam> lok = new List<krparam>();
      lok = (from a in wk.krparam where a.ev == 0 select a).ToList();
      if (lok.Count() > 0)
      {
        string paramstr = lok[0].eparam;

        // An empty or null stored value is replaced by `vsstrings.xmlstartstring`, so parsing
        // always starts from some document and every lookup below simply finds nothing.
        if (string.IsNullOrEmpty(paramstr))
        {
          paramstr = vsstrings.xmlstartstring;
        }

        XmlDocument xd = strproc.StrToXmlDocument(paramstr);

        XmlNode xn;
        // The `//name` XPath finds the first element with that name anywhere in the document, so
        // the nesting of the stored XML does not matter, but a duplicate name further down is
        // ignored.
        xn = xd.SelectSingleNode("//tavkod");
        if (xn != null)
        {
          param.tavkod = xn.InnerText;
        }
        xn = xd.SelectSingleNode("//tavnev");
        if (xn != null)
        {
          param.tavnev = xn.InnerText;
        }
        xn = xd.SelectSingleNode("//tavjelszo");
        if (xn != null)
        {
          param.tavjelszo = xn.InnerText;
        }
        xn = xd.SelectSingleNode("//country");
        if (xn != null)
        {
          param.country = xn.InnerText;
        }
        else param.country = "HU";
        xn = xd.SelectSingleNode("//orszag");
        if (xn != null)
        {
          param.orszag = xn.InnerText;
        }
        else param.orszag = "Magyarország";
        xn = xd.SelectSingleNode("//irsz");
        if (xn != null) param.irsz = xn.InnerText;
        xn = xd.SelectSingleNode("//telepules");
        if (xn != null) param.telepules = xn.InnerText;
        xn = xd.SelectSingleNode("//utca");
        if (xn != null) param.utca = xn.InnerText;
        xn = xd.SelectSingleNode("//kozterjell");
        if (xn != null) param.kozterjell = xn.InnerText;
        xn = xd.SelectSingleNode("//hazszam");
        if (xn != null) param.hazszam = xn.InnerText;
        xn = xd.SelectSingleNode("//epulet");
        if (xn != null) param.epulet = xn.InnerText;
        xn = xd.SelectSingleNode("//lepcsohaz");
        if (xn != null) param.lepcsohaz = xn.InnerText;
        xn = xd.SelectSingleNode("//emelet");
        if (xn != null) param.emelet = xn.InnerText;
        xn = xd.SelectSingleNode("//ajto");
        if (xn != null) param.ajto = xn.InnerText;
        xn = xd.SelectSingleNode("//e_usernev");
        if (xn != null) param.e_usernev = xn.InnerText;
        xn = xd.SelectSingleNode("//e_jelszo");
        if (xn != null) param.e_jelszo = xn.InnerText;
        xn = xd.SelectSingleNode("//e_egyebadat");
        if (xn != null) param.e_egyebadat = xn.InnerText;

        // Each document type gets a fresh copy here rather than the returned object itself. The
        // display name gets the id appended, so a type named X with id 5 shows as "X(5)". Its
        // `van` flag comes from the element `bt5`.
        List<tbiztipadat> biztips = BizRogzBizonylatSelectSqlAllit(4, false);
        param.rogzbiztips = new List<tbiztipadat>();
        foreach (tbiztipadat tbiztip in biztips)
        {
          tbiztipadat ujbiztip = new tbiztipadat();
          ujbiztip.besorolas = tbiztip.besorolas;
          ujbiztip.bestip = tbiztip.bestip;
          ujbiztip.biztipid = tbiztip.biztipid;
          ujbiztip.idegennev = tbiztip.idegennev;
          ujbiztip.iranya = tbiztip.iranya;
          ujbiztip.mozog = tbiztip.mozog;
          ujbiztip.nev = tbiztip.nev + "(" + tbiztip.biztipid.ToString() + ")";
          xn = xd.SelectSingleNode("//bt" + tbiztip.biztipid.ToString());
          // `Convert.ToBoolean` accepts the "True"/"False" text that `SetTavnyomtatasparameter`
          // writes with `bool.ToString`. Other text throws, and this method has no catch, so the
          // exception reaches the caller.
          if (xn != null) ujbiztip.van = Convert.ToBoolean(xn.InnerText);
          param.rogzbiztips.Add(ujbiztip);
        }

        param.rogzfizmods = GetAllFizmod();
        foreach(fizmoddispl fmd in param.rogzfizmods)
        {
          // Payment methods are keyed by `fizmodid`, e.g. id 3 reads `fm3`. `van` here is an
          // integer parsed with `Convert.ToInt32`, again throwing on non-numeric text.
          xn = xd.SelectSingleNode("//fm" + fmd.fz.fizmodid.ToString());
          if (xn != null)
          {
            fmd.van = Convert.ToInt32( xn.InnerText);
          }
        }

        xn = xd.SelectSingleNode("//evnyilv");
        if (xn != null) param.evnyilv = xn.InnerText;
        xn = xd.SelectSingleNode("//navusernev");
        // These four values are stored encrypted and are decrypted here, so the returned object
        // holds them in plain form, matching what `SetTavnyomtatasparameter` expects to encrypt.
        if (xn != null) param.navusernev = navonline.deandencrypt.Decrypt( xn.InnerText);
        xn = xd.SelectSingleNode("//navjelszo");
        if (xn != null) param.navjelszo = navonline.deandencrypt.Decrypt(xn.InnerText);
        xn = xd.SelectSingleNode("//navkulcs");
        if (xn != null) param.navkulcs = navonline.deandencrypt.Decrypt(xn.InnerText);
        xn = xd.SelectSingleNode("//navcskulcs");
        if (xn != null) param.navcskulcs = navonline.deandencrypt.Decrypt(xn.InnerText);
        xn = xd.SelectSingleNode("//navszazezer");
        if (xn != null) param.navszazezer = Convert.ToBoolean(xn.InnerText);

        return param;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Writes every field of `param` back into the XML of the `ev` == 0 row and saves it. Returns
    /// false when that row does not exist or when anything throws.
    /// </summary>
    public bool SetTavnyomtatasparameter(Tavnyomtatasparameter param)
    {
      try
      {
        List<krparam> lok = new List<krparam>();
        lok = (from a in wkdc.krparam where a.ev == 0 select a).ToList();
        if (lok.Count() > 0)
        {
          string paramstr = lok[0].eparam;

          if (string.IsNullOrEmpty(paramstr))
          {
            paramstr = vsstrings.xmlstartstring;
          }

          XmlDocument xd = strproc.StrToXmlDocument(paramstr);

          // New elements are appended under the first `params` element. If that element is absent
          // and a value has to be added, `gy` is null, the append throws, and the catch turns it
          // into false with nothing saved.
          XmlNode gy = xd.SelectSingleNode("//params");
          XmlNode xn;
          // Each field follows the same pattern: overwrite the text of an existing element,
          // otherwise create one with that name. Element names must stay identical to those read
          // in `GetTavnyomtatasparameter`.
          xn = xd.SelectSingleNode("//tavkod");
          if (xn!=null)
          {
            xn.InnerText = param.tavkod;
          }
          else
          {
            XmlNode liment = xd.CreateElement("tavkod");
            liment.InnerText = param.tavkod;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//tavnev");
          if (xn != null)
          {
            xn.InnerText = param.tavnev;
          }
          else
          {
            XmlNode liment = xd.CreateElement("tavnev");
            liment.InnerText = param.tavnev;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//tavjelszo");
          if (xn != null)
          {
            xn.InnerText = param.tavjelszo;
          }
          else
          {
            XmlNode liment = xd.CreateElement("tavjelszo");
            liment.InnerText = param.tavjelszo;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//country");
          if (xn != null)
          {
            xn.InnerText = param.country;
          }
          else
          {
            XmlNode liment = xd.CreateElement("country");
            liment.InnerText = param.country;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//orszag");
          if (xn != null)
          {
            xn.InnerText = param.orszag;
          }
          else
          {
            XmlNode liment = xd.CreateElement("orszag");
            liment.InnerText = param.orszag;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//irsz");
          if (xn != null)
          {
            xn.InnerText = param.irsz;
          }
          else
          {
            XmlNode liment = xd.CreateElement("irsz");
            liment.InnerText = param.irsz;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//telepules");
          if (xn != null)
          {
            xn.InnerText = param.telepules;
          }
          else
          {
            XmlNode liment = xd.CreateElement("telepules");
            liment.InnerText = param.telepules;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//utca");
          if (xn != null)
          {
            xn.InnerText = param.utca;
          }
          else
          {
            XmlNode liment = xd.CreateElement("utca");
            liment.InnerText = param.utca;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//kozterjell");
          if (xn != null)
          {
            xn.InnerText = param.kozterjell;
          }
          else
          {
            XmlNode liment = xd.CreateElement("kozterjell");
            liment.InnerText = param.kozterjell;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//hazszam");
          if (xn != null)
          {
            xn.InnerText = param.hazszam;
          }
          else
          {
            XmlNode liment = xd.CreateElement("hazszam");
            liment.InnerText = param.hazszam;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//epulet");
          if (xn != null)
          {
            xn.InnerText = param.epulet;
          }
          else
          {
            XmlNode liment = xd.CreateElement("epulet");
            liment.InnerText = param.epulet;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//lepcsohaz");
          if (xn != null)
          {
            xn.InnerText = param.lepcsohaz;
          }
          else
          {
            XmlNode liment = xd.CreateElement("lepcsohaz");
            liment.InnerText = param.lepcsohaz;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//emelet");
          if (xn != null)
          {
            xn.InnerText = param.emelet;
          }
          else
          {
            XmlNode liment = xd.CreateElement("emelet");
            liment.InnerText = param.emelet;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//ajto");
          if (xn != null)
          {
            xn.InnerText = param.ajto;
          }
          else
          {
            XmlNode liment = xd.CreateElement("ajto");
            liment.InnerText = param.ajto;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//e_usernev");
          if (xn != null)
          {
            xn.InnerText = param.e_usernev;
          }
          else
          {
            XmlNode liment = xd.CreateElement("e_usernev");
            liment.InnerText = param.e_usernev;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//e_jelszo");
          if (xn != null)
          {
            xn.InnerText = param.e_jelszo;
          }
          else
          {
            XmlNode liment = xd.CreateElement("e_jelszo");
            liment.InnerText = param.e_jelszo;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//e_egyebadat");
          if (xn != null)
          {
            xn.InnerText = param.e_egyebadat;
          }
          else
          {
            XmlNode liment = xd.CreateElement("e_egyebadat");
            liment.InnerText = param.e_egyebadat;
            gy.AppendChild(liment);
          }

          // Only the document types present in `param.rogzbiztips` are written. `bt` elements for
          // types not in the list keep their old text. Values are written as "True"/"False".
          foreach (tbiztipadat tbiztip in param.rogzbiztips)
          {
            xn = xd.SelectSingleNode("//bt" + tbiztip.biztipid.ToString());
            if (xn != null)
            {
              xn.InnerText = tbiztip.van.ToString();
            }
            else
            {
              XmlNode liment = xd.CreateElement("bt" + tbiztip.biztipid.ToString());
              liment.InnerText = tbiztip.van.ToString();
              gy.AppendChild(liment);
            }
          }
          // Payment-method flags are written with `int.ToString`, matching the `Convert.ToInt32`
          // read. Elements for methods absent from the list are left untouched.
          foreach (fizmoddispl fmd in param.rogzfizmods)
          {
            xn = xd.SelectSingleNode("//fm" + fmd.fz.fizmodid.ToString());
            if (xn != null)
            {
              xn.InnerText = fmd.van.ToString();
            }
            else
            {
              XmlNode liment = xd.CreateElement("fm" + fmd.fz.fizmodid.ToString());
              liment.InnerText = fmd.van.ToString();
              gy.AppendChild(liment);
            }
          }

          xn = xd.SelectSingleNode("//evnyilv");
          if (xn != null)
          {
            xn.InnerText = param.evnyilv;
          }
          else
          {
            XmlNode liment = xd.CreateElement("evnyilv");
            liment.InnerText = param.evnyilv;
            gy.AppendChild(liment);
          }
          // The navusernev, navjelszo, navkulcs and navcskulcs values are encrypted into local
          // variables, so the caller's param object keeps the plain values.
          string encnavusernev = navonline.deandencrypt.Encrypt(param.navusernev);
          xn = xd.SelectSingleNode("//navusernev");
          if (xn != null)
          {
            xn.InnerText = encnavusernev;
          }
          else
          {
            XmlNode liment = xd.CreateElement("navusernev");
            liment.InnerText = encnavusernev;
            gy.AppendChild(liment);
          }
          string encnavjelszo = navonline.deandencrypt.Encrypt(param.navjelszo);
          xn = xd.SelectSingleNode("//navjelszo");
          if (xn != null)
          {
            xn.InnerText = encnavjelszo;
          }
          else
          {
            XmlNode liment = xd.CreateElement("navjelszo");
            liment.InnerText = encnavjelszo;
            gy.AppendChild(liment);
          }
          string encnavkulcs = navonline.deandencrypt.Encrypt(param.navkulcs);
          xn = xd.SelectSingleNode("//navkulcs");
          if (xn != null)
          {
            xn.InnerText = encnavkulcs;
          }
          else
          {
            XmlNode liment = xd.CreateElement("navkulcs");
            liment.InnerText = encnavkulcs;
            gy.AppendChild(liment);
          }
          string encnavcskulcs = navonline.deandencrypt.Encrypt(param.navcskulcs);
          xn = xd.SelectSingleNode("//navcskulcs");
          if (xn != null)
          {
            xn.InnerText = encnavcskulcs;
          }
          else
          {
            XmlNode liment = xd.CreateElement("navcskulcs");
            liment.InnerText = encnavcskulcs;
            gy.AppendChild(liment);
          }
          xn = xd.SelectSingleNode("//navszazezer");
          if (xn != null)
          {
            xn.InnerText = param.navszazezer.ToString();
          }
          else
          {
            XmlNode liment = xd.CreateElement("navszazezer");
            liment.InnerText = param.navszazezer.ToString();
            gy.AppendChild(liment);
          }


          // The serialized document is copied into every row with `ev` == 0, so duplicate rows end
          // up with identical settings.
          if ((from a in wkdc.krparam where a.ev == 0 select a).Count() > 0)
          {
            foreach (krparam adat in (from a in wkdc.krparam where a.ev == 0 select a))
            {
              adat.eparam = xd.InnerXml;
            }
          }
          else
          {
            krparam adat = new krparam();
            adat.ev = 0;
            adat.eparam = xd.InnerXml;
            wkdc.krparam.Add(adat);
          }
          // All the changes above reach the database only here. An exception at this point returns
          // false, and the edits stay pending on the context.
          wkdc.SaveChanges();

          return true;
        }
        else
        {
          return false;
        }
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Returns true without using `param` or sending anything.
    /// </summary>
    public bool TavnyomtatasTesztLevelkuld(Tavnyomtatasparameter param)
    {
      return true;
    }

    /// <summary>
    /// Like the method above, it returns true regardless of its arguments.
    /// </summary>
    public bool TavnyomtatasLevelkuld(Tavnyomtatasparameter param, string email, string trsid, string pin,
      string partnernev)
    {
      return true;
    }

    /// <summary>
    /// Uploads a remote-print job to the remote-print service: the saved PDF of the document
    /// (BizonylatPdfSave) with its number, type and the partner's name and e-mail. The request is
    /// signed as XmlsetDownload signs it (credentials hashed with the timestamp sent as Zaro1).
    /// False when the PDF is missing or the service refuses it.
    /// </summary>
    public bool TavPrxmlFeltolt(Tavnyomtatasparameter tparam, short ev, int biztipid, int bszam, string partnernev,
      string email, string bszamstr, string biznev)
    {
      try
      {
        // The PDF path is derived from year, type and number only. When the file is absent, or
        // there are no parameters, the method returns false before any request is built.
        string pdfnev = BizonylatPdfNev(ev, biztipid, bszam);
        if (tparam == null || !System.IO.File.Exists(pdfnev)) return false;
        // The format string begins with a space, so the timestamp text starts with one. The same
        // exact string is hashed into `token` and sent as the `Zaro1` attribute, so the two must
        // not be formatted separately.
        string datum = DateTime.Now.ToString(" yyyy-MM-dd HH:mm:ss.fff");
        // The token is a nested hash: first of the code, name and password joined with nothing
        // between them, then of that result followed by the timestamp.
        string token = strproc.Md5AddSecret(strproc.Md5AddSecret(tparam.tavkod + tparam.tavnev + tparam.tavjelszo) + datum);

        XmlDocument data = new XmlDocument();
        data.AppendChild(data.CreateXmlDeclaration("1.0", "UTF-8", null));
        XmlElement action = data.CreateElement("ActionData");
        action.SetAttribute("Zaro1", datum);
        data.AppendChild(action);

        XmlDocument prxml = new XmlDocument();
        prxml.AppendChild(prxml.CreateXmlDeclaration("1.0", "UTF-8", null));
        XmlElement job = prxml.CreateElement("prxml");
        prxml.AppendChild(job);
        job.SetAttribute("ev", ev.ToString());
        job.SetAttribute("biztipid", biztipid.ToString());
        job.SetAttribute("bszam", bszam.ToString());
        // Null text arguments are sent as empty attributes, so the job element always carries all
        // seven attributes.
        job.SetAttribute("bszamstr", bszamstr ?? string.Empty);
        job.SetAttribute("biznev", biznev ?? string.Empty);
        job.SetAttribute("partnernev", partnernev ?? string.Empty);
        job.SetAttribute("email", email ?? string.Empty);
        // The whole PDF is read into memory and sent as Base64 text content of the `prxml`
        // element, so request size grows with the file, by about a third over its byte count.
        job.InnerText = Convert.ToBase64String(System.IO.File.ReadAllBytes(pdfnev));

        TavnyomtatasServiceReference.ItavnyomtatasserviceClient c = new TavnyomtatasServiceReference.ItavnyomtatasserviceClient();
        // The endpoint comes from the `xmlserviceurl` app setting. A missing key yields null,
        // `ToString` throws, and the catch returns false.
        c.Endpoint.Address = new System.ServiceModel.EndpointAddress(System.Configuration.ConfigurationManager.AppSettings["xmlserviceurl"].ToString());
        string respxml;
        // The result is the service's own boolean. The `respxml` text it returns is discarded, so
        // a refusal gives no detail to the caller.
        return c.PrxmlPostSevice(out respxml, tparam.tavkod, tparam.tavnev, tparam.tavjelszo, token, data.InnerXml, prxml.InnerXml);
      }
      catch
      {
        // Any failure, such as a file read, the configuration lookup or a communication error, is
        // reported only as false.
        return false;
      }
    }

  }

}
