/*
 * Builds payment-reminder and payment-list letters for one partner. Two SQL builders select the
 * partner's open documents with a computed balance, and Tartozasoklista runs the one chosen by
 * tipus. TemplateFeldolgoz then writes one fizfelsz row per selected item, plus a single
 * dokumentumok record with its category. It also renders a PDF from an XML template whose cells
 * are filled by two tag-substitution helpers. Both queries exclude documents that have a fizfelsz
 * row dated today, so rows written with today's kelt keep those documents out of a later same-day
 * listing. All writes share one context and one transaction, which is committed only when no
 * exception occurs and every helper reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using System.Data;
using System.ServiceModel.Configuration;
using obratiacommon;
using System.ServiceModel.Channels;
using System.Runtime.CompilerServices;

namespace obratia
{
  public partial class torzsadatok
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string Tartozasoklistasql2()
    {
      // Query used for tipus 1. It has one positional parameter, @p0, the partner id, and no day
      // threshold or ORDER BY, so row order is whatever the server returns.
      string sqlstr = String.Empty;
      sqlstr += " SELECT ";
      sqlstr += " t2.ev as ev, ";
      sqlstr += " t2.biztipid as biztipid, ";
      sqlstr += " t2.bszam as bszam, ";
      sqlstr += " c.biztipazon as biztipazon, ";
      sqlstr += " CONVERT (varchar(20), c.biztipazon) + '/' + CONVERT (varchar(20),t2.bszam) + '/' + CONVERT (varchar(20),t2.ev)   as bszamstr, ";
      sqlstr += " t2.bkelt as bizkelt, ";
      sqlstr += " t2.edat as fizhat, ";
      sqlstr += " b.tdnev as devrovnev, ";
      // osszeg is arf, plus the BF items with irezes=0 valued as atszarf-alevsz+aafa, minus the
      // gross value of all irezes=1 items, plus the gross value of all BF items. Gross here means
      // unit price times quantity plus per-unit VAT times quantity.
      sqlstr += " (t2.arf) + isnull((SELECT sum(atszarf-alevsz+aafa) FROM kasszatetelek t1 WHERE t1.biztipid=t2.biztipid AND t1.bszam=t2.bszam AND ew<>1 AND biztipkod='BF' and irezes=0),0) - ";
      sqlstr += " isnull((SELECT sum(teteletar*telmennyiseg+teafa*telmennyiseg) FROM kasszatetelek t1 WHERE t1.biztipid=t2.biztipid AND t1.bszam=t2.bszam AND ew<>1 and irezes=1),0) + ";
      sqlstr += " isnull((SELECT sum(teteletar*telmennyiseg+teafa*telmennyiseg) FROM kasszatetelek t1 WHERE t1.biztipid=t2.biztipid AND t1.bszam=t2.bszam AND ew<>1 and biztipkod='BF'),0) as osszeg ";
      sqlstr += " FROM biztosok t2 ";
      sqlstr += " left outer join biztipok c on t2.biztipid=c.biztipid ";
      sqlstr += " left outer join tdevro b on t2.dev=b.dev ";
      sqlstr += " WHERE t2.ev>=10 and t2.ew<>1 ";
      sqlstr += " and t2.tavid=0 ";
      sqlstr += " and t2.ptrid=@p0 ";
      // The filter tests a different expression from the osszeg column: arf plus the irezes=0 BF
      // items, minus the gross of the BF items. So a row can pass with an osszeg of 0, or be
      // dropped while osszeg is nonzero.
      sqlstr += " and (t2.arf) + isnull((SELECT sum(atszarf-alevsz+aafa) FROM kasszatetelek t1 WHERE t1.biztipid=t2.biztipid AND t1.bszam=t2.bszam AND ew<>1 AND biztipkod='BF' and irezes=0),0) - ";
      sqlstr += " isnull((SELECT sum(teteletar*telmennyiseg+teafa*telmennyiseg) FROM kasszatetelek t1 WHERE t1.biztipid=t2.biztipid AND t1.bszam=t2.bszam AND ew<>1 and biztipkod='BF'),0)  <> 0 ";
      // Skips any document that already has a fizfelsz row whose date equals the server's current
      // date.
      sqlstr += " and isnull ((select count(*) from fizfelsz where biztipid=t2.biztipid and fizfelsz.bszam=t2.bszam and fizfelsz_dat= Convert( date,getdate() )),0) = 0 ";

      return sqlstr;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<FelszolitoTetelSeged> Tartozasoklista(Int16 tipus /* 0 - Tartozaslista, 1 - Befizetesek listaja */, int partnerid, int napok, webkalmarEntities ent = null)
    {
      // Uses the caller's context when given, otherwise the shared wkdc field.
      var _ent = (ent == null) ? wkdc : ent;

      if (tipus == 0)
      {
        string sqlstr = Tartozasoklistasql1();
        // SqlQuery binds positional arguments in order, so partnerid becomes @p0 and napok becomes
        // @p1. Result columns are mapped onto FelszolitoTetelSeged properties by name.
        var _list = _ent.Database.SqlQuery<FelszolitoTetelSeged>(sqlstr, partnerid, napok);
        return _list.ToList();
      }

      if (tipus == 1)
      {
        string sqlstr = Tartozasoklistasql2();
        var _list = _ent.Database.SqlQuery<FelszolitoTetelSeged>(sqlstr, partnerid);
        return _list.ToList();
      }

      // Any tipus other than 0 or 1 returns an empty list without touching the database.
      return new List<FelszolitoTetelSeged>();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private string PlaceholderCegadatokKiertekel(string tmplstring, TemplateParam par)
    {
      var tagparser = new NetTemplate.TxtTemplateParser();

      tagparser.AddTag(new NetTemplate.TemplateTag("CEGNEV", prgvar.Regisztracio.Reg_ceg));
      // Each missing address part becomes a single space before joining, and Trim removes only the
      // outer spaces. With telepules "X", utca "Y" and everything else null, the inner gaps stay:
      // the result is "X Y" followed by runs of blanks, trimmed only at the end.
      var _cim = ((par.szamlazasiadatok.telepules ?? " ") + " " + (par.szamlazasiadatok.utca ?? " ") + " " + (par.szamlazasiadatok.kozterjell ?? " ") + " " + (par.szamlazasiadatok.hazszam ?? " ") + " " + (par.szamlazasiadatok.epulet ?? " ") + " " + (par.szamlazasiadatok.lepcsohaz ?? " ") + " " + (par.szamlazasiadatok.emelet ?? " ") + " " + (par.szamlazasiadatok.ajto ?? " ")).Trim();
      tagparser.AddTag(new NetTemplate.TemplateTag("CIM", _cim));
      tagparser.AddTag(new NetTemplate.TemplateTag("UGYFEL", par.uvnev));
      tagparser.AddTag(new NetTemplate.TemplateTag("UGYFELTELEPULES", par.szamlazasiadatok.telepules));
      // Dates are rendered as "yyyy. MM. dd.", for example 2024. 03. 05.
      tagparser.AddTag(new NetTemplate.TemplateTag("SZAMLAKELT", par.kelt.ToString("yyyy. MM. dd.")));

      tagparser.AddTag(new NetTemplate.TemplateTag("ADOSNEV12", (par.ados.nev1 + " " + par.ados.nev2).Trim()));
      tagparser.AddTag(new NetTemplate.TemplateTag("ADOSTELEPULES", par.ados.telepules));
      tagparser.AddTag(new NetTemplate.TemplateTag("ADOSCIM", ((par.ados.utca ?? " ") + " " + (par.ados.kozterjell ?? " ") + " " + (par.ados.hazszam ?? " ") + " " + (par.ados.epulet ?? " ") + " " + (par.ados.lepcsohaz ?? " ") + " " + (par.ados.emelet ?? " ") + " " + (par.ados.ajto ?? " ")).Trim()));
      tagparser.AddTag(new NetTemplate.TemplateTag("ADOSIRSZ", par.ados.irsz));

      return tagparser.ParseTemplateString(tmplstring);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private string PlaceholderTetelsorKiertekel(string tmplstring, FelszolitoTetelSeged par)
    {
      var tagparser = new NetTemplate.TxtTemplateParser();

      tagparser.AddTag(new NetTemplate.TemplateTag("BIZTOSKELT", par.bizkelt.ToString("yyyy. MM. dd.")));
      tagparser.AddTag(new NetTemplate.TemplateTag("BIZTOSAZONOSITO", par.bszamstr));
      tagparser.AddTag(new NetTemplate.TemplateTag("FIZHATARIDO", par.fizhat.ToString("yyyy. MM. dd.")));
      // {0:C} formats the amount as currency using the current thread culture, not the document's
      // currency; the currency name goes into the separate DEVROV tag.
      tagparser.AddTag(new NetTemplate.TemplateTag("SZAMLAOSSZEG", String.Format("{0:C}", par.osszeg)));
      tagparser.AddTag(new NetTemplate.TemplateTag("DEVROV", par.devrovnev));

      return tagparser.ParseTemplateString(tmplstring);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Boolean TemplateFeldolgoz(ref TemplateParam par)
    {
      Boolean _retval = true;

      // Uses a dedicated context and connection rather than wkdc, so the transaction covers only
      // the writes made here.
      var _wkdc = new webkalmarEntities(prgvar.EFConnectionString);
      DbContextTransaction trans = null;

      try
      {
        // Opening the connection explicitly keeps it open across every SaveChanges call in the
        // helpers, so they all run inside the transaction started next.
        _wkdc.Database.Connection.Open();
        trans = _wkdc.Database.BeginTransaction();

        var _sikeres = true;

        var _volt = false;

        foreach (var _item in par.adatok)
        {
          // fizfelsz tábla adatainak feltöltése
          var _fizfelsz = new obratia.fizfelsz();
          _fizfelsz.ev = _item.ev;
          _fizfelsz.biztipid = _item.biztipid;
          _fizfelsz.bszam = _item.bszam;
          _fizfelsz.fizfelsz_dat = par.kelt;

          // FizfelszMuv returns 0 on an exception, which clears _sikeres. A generated id of 0 or
          // less has the same effect.
          _sikeres &= FizfelszMuv(_wkdc, _fizfelsz, 0) > 0;

          // Only the first item creates the dokumentumok and dockat records. The document name
          // therefore carries only the first item's bszamstr, even when several items are
          // processed.
          if (!_volt)
          {
            // dokumentumok tábla feltöltése
            var _dokumentumok = new obratia.dokumentumok();
            _dokumentumok.ev = 0;
            _dokumentumok.biztipid = 0;
            _dokumentumok.bszam = 0;
            _dokumentumok.dokguid = par.gid;
            // tip 0 names the document as a reminder letter; every other value names it as a
            // payment list.
            _dokumentumok.doknev = (par.tip == 0) ? "Felszólító levél – " + _item.bszamstr : "Kiválasztott befizetések listája – " + _item.bszamstr;
            _dokumentumok.partnerid = par.ados.partnerid;
            _dokumentumok.dokid = DokumentumMuv(_wkdc, _dokumentumok, 0);
            _sikeres &= (_dokumentumok.dokid > 0);

            // dockat tábla feltöltése
            var _dockat = new obratia.dockat();
            _dockat.dokid = _dokumentumok.dokid;
            // Category 3 for tip 0, otherwise 2.
            _dockat.kategoriaid = (par.tip == 0) ? 3 : 2;
            // Success here is DokKatMuv returning exactly 0, unlike the other helpers, which must
            // return a positive id.
            _sikeres &= (DokKatMuv(_wkdc, _dockat, 0) == 0);

            _volt = true;
          }
        }


        var pdfr = new TPDFReport(obratiacommon.strproc.PdfDllPath(), false);

        pdfr.fname = par.pdffilename;
        pdfr.cegnev = prgvar.Cegnyitasbolcegadat.Nev;
        pdfr.regfelh = prgvar.Regisztracio.Reg_ceg;

        pdfr.PRGNEV = obratia.torzsadatok.PRGNEV;
        pdfr.PRGVER = obratia.torzsadatok.PRGVER;

        pdfr.Oldaltipus = par.pdfoldaltip;
        pdfr.Fonttipus = par.pdffont;
        pdfr.FontSelectHtml();
        pdfr.FoFejlecPrintLevel();

        // pdfoldaltip 0 gets font size 8; every other page type gets 9.
        var _fsize = 0;
        if (par.pdfoldaltip == 0)
        {
          _fsize = 8;
        }
        else
        {
          _fsize = 9;
        }

        // r[1] is the single row buffer that every table row below is written into and drawn from.
        pdfr.r[1].fontsize = _fsize;
        pdfr.r[1].fontstyle = 0;
        pdfr.r[1].balmargo = 0;

        // Template elements are processed in document order. Only "tabla", "sortores" and "vonal"
        // (compared case-insensitively) produce output; other elements are ignored.
        var _flist = XElement.Load(par.templatefilename);
        var _fl = from _f in _flist.Elements() select _f;
        foreach (var _flel in _fl)
        {
          if (_flel.Name.ToString().ToLower() == "tabla")
          {
            if (_flel.Attribute("szelesseg") != null)
            {
              var _szeles = Convert.ToDouble(_flel.Attribute("szelesseg").Value.ToString().Replace(".", String.Empty));
              pdfr.r[1].tablaszelesseg = _szeles;
            }

            var _tl = from _t in _flel.Elements("sor") select _t;
            foreach (var _tablel in _tl)
            {
              if (_tablel.Attribute("tipus") != null)
              {
                // A "sor" with tipus="osszes" is repeated once per item in par.adatok. A "sor"
                // with any other tipus value produces nothing.
                if (_tablel.Attribute("tipus").Value == "osszes")
                {
                  var _osszsorcells = from _t in _tablel.Elements("cella") select _t;
                  // The column count and the widths are set from the template cells. Nothing here
                  // resets r[1], so a cell without szelesseg or without content keeps the value
                  // left by an earlier row.
                  pdfr.r[1].oszlopokszama = _osszsorcells.ToList().Count();
                  // _osszsorcells is a deferred query, so it is re-enumerated for each item; the
                  // cell index restarts at 0 for every item.
                  foreach (var _item in par.adatok)
                  {
                    var _cellindex = 0;

                    foreach (var _cell in _osszsorcells)
                    {
                      if (_cell.Attribute("szelesseg") != null)
                      {
                        var _szeles = Convert.ToDouble(_cell.Attribute("szelesseg").Value.ToString().Replace(".", String.Empty));
                        pdfr.r[1].szelesseg[_cellindex] = _szeles;
                      }

                      // Only the cell's first child node is used, and its text is treated as the
                      // template for the item's tags.
                      if (_cell.FirstNode != null)
                        pdfr.r[1].adat[_cellindex] = PlaceholderTetelsorKiertekel(_cell.FirstNode.ToString().Trim(), _item);

                      _cellindex += 1;
                    }

                    pdfr.TablazatSorRajzolHtml(1, false);
                  }
                }
              }
              else
              {
                // cegadat sor
                var _rowcells = from _t in _tablel.Elements("cella") select _t;
                // A "sor" with no tipus attribute is drawn once, filled with company, customer and
                // debtor tags taken from par.
                pdfr.r[1].oszlopokszama = _rowcells.ToList().Count();

                int _cell = 0;

                foreach (var _listitem in _rowcells)
                {
                  if (_listitem.Attribute("szelesseg") != null)
                  {
                    var _szeles = Convert.ToDouble(_listitem.Attribute("szelesseg").Value.ToString().Replace(".", String.Empty));
                    pdfr.r[1].szelesseg[_cell] = _szeles;
                  }

                  if (_listitem.FirstNode != null)
                    pdfr.r[1].adat[_cell] = PlaceholderCegadatokKiertekel(_listitem.FirstNode.ToString().Trim(), par);

                  _cell += 1;
                }

                pdfr.TablazatSorRajzolHtml(1, false);
              }
            }
          }

          if (_flel.Name.ToString().ToLower() == "sortores")
          {
            // Each "sortores" element advances the page by Soremeles(5).
            pdfr.Soremeles(5);
          }

          if (_flel.Name.ToString().ToLower() == "vonal")
          {
            // Lines default to width 100 unless szelesseg is present, which is parsed the same
            // dot-stripping way as the table widths.
            var _vonalwidth = 100.0;
            if (_flel.Attribute("szelesseg") != null)
            {
              _vonalwidth = Convert.ToDouble(_flel.Attribute("szelesseg").Value.ToString().Replace(".", String.Empty));
            }
            
            pdfr.VonalrajzolLevel(0, _vonalwidth);
          }
        }

        // The letter is finalized and saved before the database changes are committed or rolled
        // back. A rollback therefore does not stop pdfSave from having run.
        pdfr.VeglegesitLevel();
        pdfr.kellsave = true;

        // pdfSave takes its buffer by ref; a one-byte array is passed in.
        var _tmpstr = new byte[1];
        pdfr.pdfSave(ref _tmpstr);

        // A final SaveChanges flushes anything still pending; the helpers have already saved their
        // own changes.
        _wkdc.SaveChanges();

        // Commit only if every helper reported success, otherwise roll back all inserted rows.
        if (_sikeres)
          trans.Commit();
        else
          trans.Rollback();

        return _sikeres;
      }
      catch
      {
        // trans is still null when the failure happened while opening the connection or beginning
        // the transaction.
        trans?.Rollback();
        _retval = false;
      }
      finally
      {
        // Runs on every path, including the early return of _sikeres inside try, so the connection
        // opened above is closed.
        if (_wkdc.Database.Connection.State == ConnectionState.Open)
          _wkdc.Database.Connection.Close();
      }

      return _retval;
    }

    /// <summary>
    /// Mode 0 adds adat, mode 1 copies its fields onto rows with the same dokid, and mode 2 deletes
    /// those rows. Every mode then saves. Delete returns 0, an exception returns -1, and the other
    /// modes return adat.dokid. After an insert, that is the id left by SaveChanges, which
    /// TemplateFeldolgoz requires to be positive.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int DokumentumMuv(webkalmarEntities _wkdc, dokumentumok adat, short newormodi /* 0 - new, 1 - modi, 2 - törlés */)
    {
      try
      {
        short _ev = 0;

        if (newormodi == 0)
        {
          // An empty note is stored as null, matching the normalization applied in mode 1.
          if (String.IsNullOrEmpty(adat.dokmegjegyzes))
            adat.dokmegjegyzes = null;

          _wkdc.dokumentumok.Add(adat);
        }

        if (newormodi == 1)
        {
          foreach (var item in _wkdc.dokumentumok.Where(i => i.dokid == adat.dokid))
          {
            item.biztipid = adat.biztipid;
            item.bszam = adat.bszam;
            item.ev = adat.ev;
            item.dokguid = adat.dokguid;
            item.dokmegjegyzes = string.IsNullOrEmpty(adat.dokmegjegyzes) ? null : adat.dokmegjegyzes;
            item.doknev = adat.doknev;
            item.partnerid = adat.partnerid;
          }
        }

        if (newormodi == 2)
        {
          foreach (var item in _wkdc.dokumentumok.Where(i => i.dokid == adat.dokid))
          {
            // The dockat rows that link to the document are removed together with the document
            // itself.
            foreach (var item2 in _wkdc.dockat.Where(i => i.dokid == item.dokid))
            {
              _wkdc.dockat.Remove(item2);
            }

            _wkdc.dokumentumok.Remove(item);
          }
        }

        _wkdc.SaveChanges();

        // Delete returns 0, which cannot be told apart from an id of 0.
        if (newormodi == 2)
          return _ev;

        return adat.dokid;
      }
      catch
      {
        return -1;
      }
    }

    /// <summary>
    /// Debts of one partner (@p0) overdue by at least @p1 days and not yet reminded today.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string Tartozasoklistasql1()
    {
      string sqlstr = String.Empty;
      sqlstr += " SELECT ";
      sqlstr += " t2.ev as ev, ";
      sqlstr += " t2.biztipid as biztipid, ";
      sqlstr += " t2.bszam as bszam, ";
      sqlstr += " CONVERT (varchar(20), c.biztipazon) + '/' + CONVERT (varchar(20),t2.bszam) + '/' + CONVERT (varchar(20),t2.ev)   as bszamstr, ";
      sqlstr += " t2.bkelt as bizkelt, ";
      sqlstr += " t2.edat as fizhat, ";
      sqlstr += " b.tdnev as devrovnev, ";
      // osszeg is arf minus the gross value (price times quantity plus VAT times quantity) of the
      // document's BF cash items. The filter below requires this same value to be nonzero.
      sqlstr += " (t2.arf) - isnull((SELECT sum(teteletar*telmennyiseg+teafa*telmennyiseg) FROM kasszatetelek t1 WHERE t1.biztipid=t2.biztipid AND t1.bszam=t2.bszam AND ew<>1 and biztipkod='BF'),0) as osszeg ";
      sqlstr += " FROM biztosok t2 ";
      sqlstr += " left outer join biztipok c on t2.biztipid=c.biztipid ";
      sqlstr += " left outer join tdevro b on t2.dev=b.dev ";
      sqlstr += " WHERE t2.ev>=10 and t2.ew<>1 ";
      sqlstr += " and t2.tavid=0 ";
      sqlstr += " and t2.ptrid=@p0 ";
      // Days are counted from the due date to now. With edat 10 days ago and napok 8, DATEDIFF
      // gives 10 >= 8, so the row is included.
      sqlstr += " and DATEDIFF(day, t2.edat, getdate()) >= @p1 ";
      sqlstr += " and (t2.arf) - isnull((SELECT sum(teteletar*telmennyiseg+teafa*telmennyiseg) FROM kasszatetelek t1 WHERE t1.biztipid=t2.biztipid AND t1.bszam=t2.bszam AND ew<>1 and biztipkod='BF'),0)  <> 0 ";
      sqlstr += " and isnull ((select count(*) from fizfelsz where biztipid=t2.biztipid and fizfelsz.bszam=t2.bszam and fizfelsz_dat= Convert( date,getdate() )),0) = 0 ";
      // Oldest due dates come first.
      sqlstr += " ORDER BY t2.edat ";
      return sqlstr;
    }

    /// <summary>
    /// Inserts (0), modifies (1) or deletes (2) one payment reminder row; returns its id, or 0 on failure.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int FizfelszMuv(webkalmarEntities _wkdc, fizfelsz adat, short newormodi /* 0 - new, 1 - modi, 2 - törlés */)
    {
      try
      {
        if (newormodi == 0)
          _wkdc.fizfelsz.Add(adat);

        // Matches are materialized with ToList before they are changed or removed. Any mode other
        // than 0 and 1 deletes the matching rows, but only mode 2 returns 1.
        if (newormodi != 0)
        foreach (var item in _wkdc.fizfelsz.Where(i => i.fizfelszid == adat.fizfelszid).ToList())
        {
          if (newormodi == 1)
          {
            item.ev = adat.ev;
            item.biztipid = adat.biztipid;
            item.bszam = adat.bszam;
            item.fizfelsz_dat = adat.fizfelsz_dat;
          }
          else
            _wkdc.fizfelsz.Remove(item);
        }

        _wkdc.SaveChanges();
        // For insert or update the result is adat.fizfelszid. TemplateFeldolgoz treats a value of
        // 0 or less as failure.
        return (newormodi == 2) ? 1 : adat.fizfelszid;
      }
      catch
      {
        // Any exception, including one thrown by SaveChanges, is turned into 0.
        return 0;
      }
    }
  }
}
