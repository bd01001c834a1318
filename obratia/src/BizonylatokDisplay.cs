/*
 * Carries one row of the document list for display. Raw values (short codes, nullable dates, a
 * double amount) sit next to string fields such as st, ny, dbr and the d-prefixed dates, so a row
 * can hold both a stored value and its text.
 */
using System;
using System.Windows;

namespace obratia
{
    /// <summary>
    /// Bizonylatlista sora a megjelenítéshez; a BizonylatokDisplayLq lekérdezési sorból töltődik
    /// (GetAllBizonylatDatumintervallumban).
    /// </summary>
    public class BizonylatokDisplay
    {
        public short ev { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public string bszamstr { get; set; }
        /// <summary>
        /// These dates are nullable, so a missing date stays null instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? bizkelt { get; set; }
        public DateTime? teljdat { get; set; }
        public DateTime? fizhat { get; set; }
        public double br { get; set; }
        public string devrovnev { get; set; }
        public string nev { get; set; }
        public string fiznev { get; set; }
        public string st { get; set; }
        public short storno { get; set; }
        public short nyomtatva { get; set; }
        public string ny { get; set; }
        public string dbr { get; set; }
        public string dbizkelt { get; set; }
        public string dteljdat { get; set; }
        public string dfizhat { get; set; }
        public short besorolas { get; set; }
        public string bnev { get; set; }
        public short tipus { get; set; }
        public string email { get; set; }
        /// <summary>
        /// An unset Visibility is Visible, its first enum value, so the control for each row shows
        /// unless the code filling the row sets it to Hidden or Collapsed.
        /// </summary>
        public Visibility gomblatszik { get; set; }
        public int tranid { get; set; }
        public DateTime? tranzkezdet { get; set; }
        public string dtranzkezdet { get; set; }
        public string sid { get; set; }
        public short status { get; set; }
        public string csomag { get; set; }
        public string hiba { get; set; }
        public int fizmodid { get; set; }
        public string megjbiz { get; set; }
    }
}
