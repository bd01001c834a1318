/*
 * Plain data-holder classes whose only logic is in their constructors, which set starting values:
 * zero amounts, empty strings, DateTime.MinValue or empty lists. None of these classes calls
 * another. The one link is Feladparams, which holds lists of fokonyviszamok, devizatipdispl and
 * Feladasok objects. Instances share no state, and callers fill the public fields and properties
 * after construction in any order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Windows.Controls;
using System.Windows;

using System.Data.OleDb;
using Xceed.Wpf.Toolkit;


using System.Windows.Media.Animation;

namespace obratia
{
    public class korositottseged
    {
        public int partnerid { get; set; }
        public string nev1 { get; set; }
        public string devrovnev { get; set; }

        public decimal? nemlejart { get; set; }
        public decimal? lejart17 { get; set; }
        public decimal? lejart814 { get; set; }
        public decimal? lejart1530 { get; set; }
        public decimal? lejart3160 { get; set; }
        public decimal? lejart3140 { get; set; }
        public decimal? lejart60 { get; set; }
        public decimal? osszesen { get; set; }

        public string bszamstr { get; set; }
        public DateTime? fizhat { get; set; }

        /// <summary>
        /// Each of the eight nullable amounts is set to 0 here, so a fresh object reads 0 rather
        /// than null for all of them; partnerid stays 0, while nev1, devrovnev, bszamstr and fizhat
        /// stay null.
        /// </summary>
        public korositottseged()
        {
            decimal a = 0;

            nemlejart = a;
            lejart17 = a;
            lejart814= a;
            lejart1530 = a;
            lejart3160 = a;
            lejart3140 = a;
            lejart60 = a;
            osszesen = a;
        }

    }

    /// <summary>
    /// Unlike korositottseged, the nullable decimals here (bevetel, kiadas, ossznetto, osszels) and
    /// every string and the date start as null, because the constructor touches only id1 to id3.
    /// </summary>
    public class projektseged
    {
        public int felbtipid { get; set; }
        public string fbontnev { get; set; }
        public string devrovnev { get; set; }
        public decimal? bevetel { get; set; }
        public decimal? kiadas { get; set; }

        public string crmazonosito { get; set; }
        public string bszamstr { get; set; }
        public string iktatkonyvnev { get; set; }
        public string megnevezes { get; set; }
        public string projeknev { get; set; }
        public DateTime? fizhat { get; set; }
        public decimal? ossznetto { get; set; }
        public decimal? osszels { get; set; }

        /// <summary>
        /// id1, id2 and id3 are public fields rather than properties, so property-based data
        /// binding or reflection over properties will not see them.
        /// </summary>
        public int id1;
        public int id2;
        public int id3;

        public projektseged()
        {
            id1 = 0;
            id2 = 0;
            id3 = 0;
        }
    }

    /// <summary>
    /// There is no constructor, so every member starts as null until it is assigned.
    /// </summary>
    public class projektseged_reszlet
    {
        public DateTime? bizkelt { get; set; }
        public string bszamstr { get; set; }
        public string nev { get; set; }
        public string devrovnev { get; set; }
        public decimal? bevetel { get; set; }
        public decimal? kiadas { get; set; }
    }

    public class projeklistaseged
    {
        public string oszlop1;
        public string oszlop2;
        public string oszlop3;

        public bool elsoszintkijelolt;
        public bool masodikszintkijelolt;
        public bool harmadikszintkijelolt;

        public bool elsoszintvan;
        public bool masodikszintvan;
        public bool harmadikszintvan;



        /// <summary>
        /// Setting the three columns to "" means a new object never holds null strings in them; the
        /// six flags would be false by default anyway.
        /// </summary>
        public projeklistaseged()
        {
            oszlop1="";
            oszlop2="";
            oszlop3="";

            elsoszintkijelolt = false;
            masodikszintkijelolt = false;
            harmadikszintkijelolt = false;

            elsoszintvan = false;
            masodikszintvan = false;
            harmadikszintvan = false;
        }
    }

    public class fokonyviszamok
    {
        public int eutip;
        public string devizatip;
        public string afakod;

        public string tt;
        public string tk;
        public string ta;
        public string st;
        public string sk;
        public string sa;
        public string s45;

        public string tta;
        public string tka;
        public string taa;
        public string sta;
        public string ska;
        public string saa;
        public string sa45;

        /// <summary>
        /// devizatip is the one string that does not start empty: it defaults to "HUF", the ISO
        /// 4217 code for the Hungarian forint, while eutip starts at 0 and every other string
        /// starts as "".
        /// </summary>
        public fokonyviszamok()
        {
            eutip = 0;
            devizatip = "HUF";
            afakod = "";
            tt = "";
            tk = "";
            ta = "";
            st = "";
            sk = "";
            sa = "";
            s45 = "";
            tta = "";
            tka = "";
            taa = "";
            sta = "";
            ska = "";
            saa = "";
            sa45 = "";
        }
    }



    public class Feladasok
    {
        string feladnev_;

        /// <summary>
        /// The property only wraps feladnev_ with no checks, so feladnev is null until set and
        /// accepts null or any string.
        /// </summary>
        public string feladnev {
            get { return this.feladnev_; }
      
            set {
                this.feladnev_ = value;
            }
        }

        public DateTime feladva;

        public Feladasok()
        {
            // feladva is a non-nullable DateTime, so DateTime.MinValue is the value a fresh object
            // carries until a real time is assigned.
            feladva = DateTime.MinValue;
        }
    }

    public class Feladparams
    {
        public List<fokonyviszamok> fsz;
        public List<devizatipdispl> devtips;
        public List<Feladasok> feladasok;

        /// <summary>
        /// All three lists are created empty, so callers can Add to them straight away without a
        /// null check.
        /// </summary>
        public Feladparams()
        {
            fsz = new List<fokonyviszamok>();
            devtips = new List<devizatipdispl>();
            feladasok = new List<Feladasok>();
        }
    }


    public class feladreporthoz
    {
        public short ev;

        public int biztipid;
        public int bszam;

        public DateTime afateljdat;
        public DateTime fizhat;

        public string T;
        public string K;
        public string A;

        public string nev;

        public double hufb;

        /// <summary>
        /// Dates start at DateTime.MinValue, because they are not nullable, while T, K, A and nev
        /// start as "" and the numbers at 0.
        /// </summary>
        public feladreporthoz()
        {
            ev = 0;

            biztipid = 0;
            bszam = 0;

            afateljdat = DateTime.MinValue;
            fizhat = DateTime.MinValue;

            T = "";
            K = "";
            A = "";

            nev = "";

            hufb = 0;

        }
    }


    /// <summary>
    /// Unlike feladreporthoz, afateljdat, fizhat and bizkelt are strings here, and none of the
    /// string properties are initialised, so they read null until set.
    /// </summary>
    public class feladtoolshoz
    {
        public short ev;

        public int biztipid;
        public int bszam;

        public string afateljdat { get; set; }
        public string fizhat { get; set; }
        public string bizkelt { get; set; }
        public string br { get; set; }
        public string bszamstr { get; set; }

        public string devrovnev { get; set; }
        public string st { get; set; }
        public string nev { get; set; }

        public string biznev { get; set; }
        public string fiznev { get; set; }

        public feladtoolshoz()
        {
            ev = 0;

            biztipid = 0;
            bszam = 0;
        }
    }

    /// <summary>
    /// This class carries only ev, biztipid and bszam, the same three members that open
    /// feladreporthoz and feladtoolshoz, each starting at 0.
    /// </summary>
    public class feladvisszateszhez
    {
        public short ev;

        public int biztipid;
        public int bszam;

        
        public feladvisszateszhez()
        {
            ev = 0;

            biztipid = 0;
            bszam = 0;
        }
    }
}
