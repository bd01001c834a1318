/*
 * Builds SQL query text from a parameter object once, at construction, and keeps it in three
 * string properties, next to row classes whose properties match result columns. The two margin
 * queries pick products that have rows in btdarabjegyzek for the partner and type given in the
 * parameters and have no cikktörzstarol row with targyall = 0. The stock query lists products with
 * only optional filters. When orszag or torszag is non-blank, the text references @orszag or
 * @torszag, and the caller must bind those parameters.
 */
using System;
using System.Linq;
using obratia;

namespace stockmargin
    {
    public class Sqls
        {
        public string arresmaster { get; set; }
        public string arresdetail { get; set; }
        public string keszletmaster { get; set; }

        /// <summary>
        /// The parameters are read only here, so changing the parameter object later does not
        /// change the built strings.
        /// </summary>
        public Sqls(Listaparams par)
            {
            // arres
            arresmaster = string.Empty;
            arresmaster += "select " + Environment.NewLine;
            arresmaster += "  t .termekid, t .kid1, t .nev" + Environment.NewLine;
            arresmaster += "from " + Environment.NewLine;
            arresmaster += "  termektörzs t " + Environment.NewLine;
            // The values of biztips and fizmods are concatenated into the text as literals, not as
            // bound parameters.
            arresmaster += "Where exists (select 1 from btdarabjegyzek where btdarabjegyzek.termekid = t.termekid and btdarabjegyzek.partnerid = " + par.biztips + Environment.NewLine;
            arresmaster += " and btdarabjegyzek.egyostipus = " + par.fizmods + ")" + Environment.NewLine;
            arresmaster += "and not exists" + Environment.NewLine;
            arresmaster += "(" + Environment.NewLine;
            arresmaster += "select 1 from cikktörzstarol where cikktörzstarol.termekid = t .termekid and cikktörzstarol.targyall = 0" + Environment.NewLine;
            arresmaster += ")" + Environment.NewLine;
            // The clause is added only for a non-blank value. An orszag of "  " adds nothing, so
            // no @orszag parameter is needed.
            if (!string.IsNullOrWhiteSpace(par.orszag)) arresmaster += "and orszag like @orszag" + Environment.NewLine;
            if (!string.IsNullOrWhiteSpace(par.torszag)) arresmaster += "and torszag like @torszag" + Environment.NewLine;
            arresmaster += "and t.termeklap = 0" + Environment.NewLine;
            arresmaster += "order by kid1" + Environment.NewLine;

            arresdetail = string.Empty;
            // The comma join below gives one row per matching btdarabjegyzek row, and distinct
            // folds repeats of the same product into one.
            arresdetail += "select distinct " + Environment.NewLine;
            arresdetail += "  t .termekid, t .kid1, t .nev" + Environment.NewLine;
            arresdetail += "from " + Environment.NewLine;
            arresdetail += "  termektörzs t, btdarabjegyzek " + Environment.NewLine;
            arresdetail += "Where" + Environment.NewLine;
            arresdetail += "btdarabjegyzek.termekid = t.termekid" + Environment.NewLine;
            arresdetail += "and not exists" + Environment.NewLine;
            arresdetail += "(" + Environment.NewLine;
            arresdetail += "select 1 from cikktörzstarol where cikktörzstarol.termekid = t .termekid and cikktörzstarol.targyall = 0" + Environment.NewLine;
            arresdetail += ")" + Environment.NewLine;
            arresdetail += "and btdarabjegyzek.partnerid = " + par.biztips + Environment.NewLine;
            arresdetail += "and t.termeklap = 0" + Environment.NewLine;
            arresdetail += "and btdarabjegyzek.egyostipus = " + par.fizmods + Environment.NewLine;
            arresdetail += "order by teljdat desc" + Environment.NewLine;

            // keszlet
            keszletmaster = string.Empty;
            keszletmaster += "select termektörzs.termekid, termektörzs.kid1, termektörzs.nev" + Environment.NewLine;
            keszletmaster += "from termektörzs" + Environment.NewLine;
            // The always-true condition lets every optional filter below start with "and", whether
            // or not another filter came before it.
            keszletmaster += "where 1 = 1" + Environment.NewLine;
            if (!string.IsNullOrWhiteSpace(par.orszag)) keszletmaster += "and orszag like @orszag" + Environment.NewLine;
            if (!string.IsNullOrWhiteSpace(par.torszag)) keszletmaster += "and torszag like @torszag" + Environment.NewLine;
            // Only sorrend values 0 and 1 add an ordering. Any other value leaves the stock query
            // without an order by clause.
            if (par.sorrend == 0) keszletmaster += "order by kid1" + Environment.NewLine;
            if (par.sorrend == 1) keszletmaster += "order by knev" + Environment.NewLine;
            }
        }

    // arres
    public class arresmasteritem
        {
        public int termekid { get; set; }
        public string kid1 { get; set; }
        public string nev { get; set; }
        }
    public class arresdetailitem
        {
        public int termekid { get; set; }
        public string kid1 { get; set; }
        public string nev1 { get; set; }
        public string nev2 { get; set; }
        /// <summary>
        /// The nullable types let a row hold database NULLs in these columns instead of failing to
        /// map them.
        /// </summary>
        public DateTime? teljdat { get; set; }
        public string bszamstr { get; set; }
        public int partnerid { get; set; }
        public short devizae { get; set; }
        public string devrovnev { get; set; }
        public decimal? mennyiseg { get; set; }
        public decimal? viszony { get; set; }
        public decimal? nettoeladar { get; set; }
        public decimal? nettodevizaeladar { get; set; }
        public decimal? engedmeny { get; set; }
        public decimal? arfolyam { get; set; }
        }

    // keszlet
    public class keszletmasteritem
        {
        public int termekid { get; set; }
        public string kid1 { get; set; }
        public string nev { get; set; }
        public string knev { get; set; }
        }

    }
