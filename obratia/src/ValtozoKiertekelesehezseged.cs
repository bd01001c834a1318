/*
 * Holds rows of document data, walks the rows of one day in a fixed order, and evaluates
 * arithmetic formula strings. When ValtozoKiertekelesehezseged is built, it loads a parameter
 * string and the nav_apv records through the given webkalmarEntities context. A caller then sets
 * PTGSZLAAadatok and napidatum, calls PTGSZLAAfeltolt to pick and sort that day's rows and land on
 * the first one, and calls NextPTGSZLAAadat to step on until PTGSZLAAend turns true. PTGSZLAA_adat
 * rows can also be read field by field as text through GetProperty. KontirKiertekelo turns a
 * formula string into a double and keeps the error text when that fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace obratia
{
    /// <summary>
    /// One row of document data: a date, several string fields and two decimal amounts, each of
    /// which can also be read by name through GetProperty.
    /// </summary>
    public class PTGSZLAA_adat
    {

        /// <summary>
        /// Get Set bizkelt 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime bizkeltField;

        /// <summary>
        /// Get Set bszamstr 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string bszamstrField;

        /// <summary>
        /// Get Set szlatipus 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string szlatipusField;

        /// <summary>
        /// Get Set elozmeny 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string elozmenyField;

        /// <summary>
        /// Get Set vadosz 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string vadoszField;

        /// <summary>
        /// Get Set vevonev 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string vevonevField;

        /// <summary>
        /// Get Set vevocim 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string vevocimField;

        /// <summary>
        /// Get Set devnem 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string devnemField;

        /// <summary>
        /// Get Set afaertek 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal afaertekField;

        /// <summary>
        /// Get Set brutto 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal bruttoField;


        /// <summary>
        /// Get Set bizkelt 
        /// </summary>
        public DateTime bizkelt
        {
            get
            {
                return this.bizkeltField;
            }
            set
            {
                this.bizkeltField = value;
            }
        }

        /// <summary>
        /// Get Set bszamstr 
        /// </summary>
        public string bszamstr
        {
            get
            {
                return this.bszamstrField;
            }
            set
            {
                this.bszamstrField = value;
            }
        }

        /// <summary>
        /// Get Set szlatipus 
        /// </summary>
        public string szlatipus
        {
            get
            {
                return this.szlatipusField;
            }
            set
            {
                this.szlatipusField = value;
            }
        }

        /// <summary>
        /// Get Set elozmeny 
        /// </summary>
        public string elozmeny
        {
            get
            {
                return this.elozmenyField;
            }
            set
            {
                this.elozmenyField = value;
            }
        }

        /// <summary>
        /// Get Set vadosz 
        /// </summary>
        public string vadosz
        {
            get
            {
                return this.vadoszField;
            }
            set
            {
                this.vadoszField = value;
            }
        }

        /// <summary>
        /// Get Set vevonev 
        /// </summary>
        public string vevonev
        {
            get
            {
                return this.vevonevField;
            }
            set
            {
                this.vevonevField = value;
            }
        }

        /// <summary>
        /// Get Set vevocim 
        /// </summary>
        public string vevocim
        {
            get
            {
                return this.vevocimField;
            }
            set
            {
                this.vevocimField = value;
            }
        }

        /// <summary>
        /// Get Set devnem 
        /// </summary>
        public string devnem
        {
            get
            {
                return this.devnemField;
            }
            set
            {
                this.devnemField = value;
            }
        }

        /// <summary>
        /// Get Set afaertek 
        /// </summary>
        public decimal afaertek
        {
            get
            {
                return this.afaertekField;
            }
            set
            {
                this.afaertekField = value;
            }
        }

        /// <summary>
        /// Get Set brutto 
        /// </summary>
        public decimal brutto
        {
            get
            {
                return this.bruttoField;
            }
            set
            {
                this.bruttoField = value;
            }
        }

        /// <summary>
        /// The day the row belongs to (one NAV daily return per day).
        /// </summary>
        public DateTime csoport { get; set; }

        /// <summary>
        /// A megnevezett mező értéke szövegként (a kis- és nagybetű nem számít); ismeretlen
        /// mezőre üres szöveg.
        /// </summary>
        public string GetProperty(string nev)
        {
            // The lookup ignores case, so "BRUTTO" and "brutto" find the same property. Only
            // public instance properties are searched, so the private backing fields can't be
            // reached by name.
            System.Reflection.PropertyInfo p = GetType().GetProperty(nev, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
            // Convert.ToString formats with the current culture, so brutto 1234.5 may come back as
            // "1234,5" under a culture that uses a decimal comma. A null string value comes back
            // as empty text, the same as an unknown name.
            return p == null ? String.Empty : Convert.ToString(p.GetValue(this, null));
        }

    }

    /// <summary>
    /// A valM modullal es a h-p riportmodullal kapcsolatos lekerdezes osztalya
    /// </summary>
    public class ValtozoKiertekelesehezseged
    {

        /// <summary>
        /// Beall.Xml
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string cegparamField;

        /// <summary>
        /// Get Set datumtol 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime datumtolField;

        /// <summary>
        /// Get Set datumig 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime datumigField;

        /// <summary>
        /// Get Set napidatum 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime napidatumField;

        /// <summary>
        /// Get Set hpparam 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string hpparamField;

        /// <summary>
        /// Get Set SumErr 
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string hpSumErrField;

        /// <summary>
        /// Beall.Xml
        /// </summary>
        public string cegparam
        {
            get
            {
                return this.cegparamField;
            }
            set
            {
                this.cegparamField = value;
            }
        }

        /// <summary>
        /// Get Set datumtol 
        /// </summary>
        public DateTime datumtol
        {
            get
            {
                return this.datumtolField;
            }
            set
            {
                this.datumtolField = value;
            }
        }

        /// <summary>
        /// Get Set datumig 
        /// </summary>
        public DateTime datumig
        {
            get
            {
                return this.datumigField;
            }
            set
            {
                this.datumigField = value;
            }
        }

        /// <summary>
        /// Get Set napidatum 
        /// </summary>
        public DateTime napidatum
        {
            get
            {
                return this.napidatumField;
            }
            set
            {
                this.napidatumField = value;
            }
        }

        /// <summary>
        /// Get Set hpparam 
        /// </summary>
        public string hpparam
        {
            get
            {
                return this.hpparamField;
            }
            set
            {
                this.hpparamField = value;
            }
        }

        /// <summary>
        /// Get Set SumErr 
        /// </summary>
        public string SumErr
        {
            get
            {
                return this.hpSumErrField;
            }
            set
            {
                this.hpSumErrField = value;
            }
        }

        /// <summary>
        /// Turns true once the cursor has stepped past the day's last row, or when the day has no
        /// rows; while it is true, NextPTGSZLAAadat changes nothing.
        /// </summary>
        public bool PTGSZLAAend;

        /// <summary>
        /// The constructor sets this to false and the first PTGSZLAAfeltolt call sets it to true;
        /// nothing in this class sets it back.
        /// </summary>
        public bool PTGSZLAAinit;

        /// <summary>
        /// The current day's rows, rebuilt by each PTGSZLAAfeltolt call; the cursor moves over this
        /// list.
        /// </summary>
        public List<PTGSZLAA_adat> PTGSZLAAadatokpernap;

        /// <summary>
        /// The rows to choose from. The constructor leaves this null, so it must be assigned before
        /// PTGSZLAAfeltolt, whose Where call would otherwise throw.
        /// </summary>
        public List<PTGSZLAA_adat> PTGSZLAAadatok;

        /// <summary>
        /// The cursor: the row being read now, or null before the first step and after the last.
        /// </summary>
        public PTGSZLAA_adat aktPTGSZLAAadat;

        public List<DateTime> PTGSZLAAhetnapjai;

        public List<nav_apv> nav_apv_ossz;
        public torzsadatok dbclient;
        /// <summary>
        /// Database context passed in by the constructor and handed to each torzsadatok query.
        /// </summary>
        public webkalmarEntities _wkdc = null;

        /// <summary>
        /// PTGSZLAAfeltolt
        /// </summary>
        public void PTGSZLAAfeltolt()
        {
            PTGSZLAAinit = true;

            // Matching uses full DateTime equality, so a row whose bizkelt carries a time of day
            // won't match a midnight napidatum. Sorting by szlatipus and then bszamstr fixes the
            // order in which NextPTGSZLAAadat hands out rows.
            PTGSZLAAadatokpernap = PTGSZLAAadatok.Where(c => c.bizkelt == napidatum).OrderBy(o => o.szlatipus).ThenBy(o => o.bszamstr).ToList();


            aktPTGSZLAAadat = null;

            // The end flag must be cleared before the first step, because NextPTGSZLAAadat does
            // nothing while it is true. Without this, a walk that finished on a previous day would
            // leave the new day stuck at its end.
            PTGSZLAAend = false;
            // Steps onto the first row at once, so after this call aktPTGSZLAAadat is the day's
            // first row, or null with PTGSZLAAend true when the day has none.
            NextPTGSZLAAadat();

        }

        /// <summary>
        /// NextPTGSZLAAadat
        /// </summary>
        public void NextPTGSZLAAadat()
        {
            // A missing or empty list ends the walk at once and leaves aktPTGSZLAAadat as it was.
            if ((PTGSZLAAadatokpernap == null || PTGSZLAAadatokpernap.Count() == 0))
            {
                this.PTGSZLAAend = true;
            }
            else
            {
                // Once the end is reached, further calls change nothing until PTGSZLAAfeltolt
                // clears the flag.
                if (PTGSZLAAend == false)
                {
                    // A null cursor while the walk is unfinished means no row has been handed out
                    // yet.
                    if (this.aktPTGSZLAAadat == null)
                    {
                        PTGSZLAAend = false;
                        this.aktPTGSZLAAadat = PTGSZLAAadatokpernap.First();
                    }
                    else
                    {
                        // IndexOf finds the current row by reference, because PTGSZLAA_adat
                        // doesn't override Equals. Each step therefore scans the list from its
                        // start.
                        int aktindex = PTGSZLAAadatokpernap.IndexOf(this.aktPTGSZLAAadat);
                        // Example with three rows: from index 0 or 1 the cursor moves to index 1
                        // or 2. From index 2, the last one, it becomes null and PTGSZLAAend turns
                        // true.
                        if (aktindex < (PTGSZLAAadatokpernap.Count() - 1))
                        {
                            this.aktPTGSZLAAadat = PTGSZLAAadatokpernap[aktindex + 1];
                        }
                        else
                        {
                            this.aktPTGSZLAAadat = null;
                            this.PTGSZLAAend = true;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// ValtozoKiertekelesehezseged
        /// </summary>
        public ValtozoKiertekelesehezseged(webkalmarEntities wkdc, idoszakwidthparams _aktidoszak)
        {
            this.PTGSZLAAend = false;
            this.PTGSZLAAinit = false;
            this.aktPTGSZLAAadat = null;
            this.PTGSZLAAhetnapjai = new List<DateTime>();
            this.nav_apv_ossz = null;

            this.dbclient = new torzsadatok();
            this._wkdc = wkdc;

            // Two database reads happen while the object is built, GetAltparxml here and
            // GetAllnav_apv next, both through the passed-in context. Building the object
            // therefore needs a working context.
            cegparam = dbclient.GetAltparxml(_wkdc);
            nav_apv_ossz = dbclient.GetAllnav_apv(_wkdc);

            SumErr = String.Empty;

            // hpparam starts as the same parameter string as cegparam. Strings are immutable, so
            // assigning a new value to one property later leaves the other as it was.
            this.hpparam = this.cegparam;
        }
    }

    /// <summary>
    /// A kontírozó kifejezések kiértékelője: a változók helyére írt számokkal kapott képletet
    /// (+ - * / zárójel) számolja ki; hiba esetén KifErr a hiba szövege.
    /// </summary>
    public class KontirKiertekelo
    {
        public ValtozoKiertekelesehezseged vseged;
        /// <summary>
        /// Result of the last Kiertekeles call; it is 0 when that call failed.
        /// </summary>
        public double doubleretek;
        /// <summary>
        /// Error message of the last failed Kiertekeles call; it is empty after a successful one.
        /// </summary>
        public string KifErr;

        public KontirKiertekelo(ValtozoKiertekelesehezseged _vseged)
        {
            this.vseged = _vseged;
            this.doubleretek = 0;
            this.KifErr = String.Empty;
        }

        /// <summary>
        /// Returns true and sets doubleretek when the formula can be computed. Otherwise it returns
        /// false and sets KifErr.
        /// </summary>
        public bool Kiertekeles(string kif)
        {
            // Both outputs are reset first, so a failure never leaves the previous call's result
            // behind.
            doubleretek = 0;
            KifErr = String.Empty;
            try
            {
                doubleretek = Convert.ToDouble(new System.Data.DataTable().Compute(kif.Replace(',', '.'), String.Empty), System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e)
            {
                // Any exception ends here and gives a false result with its message, whether it is
                // a null kif failing in Replace or a syntax error in Compute.
                KifErr = e.Message;
                return false;
            }
        }
    }
}
