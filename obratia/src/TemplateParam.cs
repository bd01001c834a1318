/*
 * Carries public fields holding file names, integer codes, a partner, a date and a list of
 * FelszolitoTetelSeged rows, beside three property-only record types with no logic of their own.
 */
using System;
using System.Collections.Generic;

namespace obratia
{
    public class TemplateParam
    {
        public string templatefilename;
        public string pdffilename;
        public int listakod;
        public Int16 output;
        public int pdfoldaltip;
        public int pdffont;
        /// <summary>
        /// Left unset by the constructor, so it is null until assigned.
        /// </summary>
        public Tavnyomtatasparameter szamlazasiadatok;
        public partner ados;
        public string uvnev;
        public DateTime kelt;
        public List<FelszolitoTetelSeged> adatok;

        public Guid gid;
        public Int16 tip;

        /// <summary>
        /// Strings start empty rather than null, ados gets a fresh partner, and kelt is today's
        /// date at midnight.
        /// </summary>
        public TemplateParam()
        {
            templatefilename = string.Empty;
            pdffilename = string.Empty;
            listakod = 0;
            output = 0;
            pdfoldaltip = 0;
            pdffont = 0;
            ados = new partner();
            uvnev = string.Empty;
            kelt = DateTime.Today;
            gid = new Guid();
            tip = 0;
        }
    }

    /// <summary>
    /// Without a constructor, unset dates here are DateTime.MinValue and strings are null.
    /// </summary>
    public class FelszolitoTetelSeged
    {
        public DateTime bizkelt { get; set; }
        public string bszamstr { get; set; }
        public DateTime fizhat { get; set; }
        public decimal osszeg { get; set; }
        public string devrovnev { get; set; }
        public Int16 ev { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
    }

    public class sablon
    {
        public string displnev { get; set; }
        public string filenev { get; set; }
    }

    public class kinekkelfelszolito
    {
        public Int32 partnerid { get; set; }
        public string nev { get; set; }
        public decimal osszeg { get; set; }
        public string devrovnev { get; set; }
    }
}
