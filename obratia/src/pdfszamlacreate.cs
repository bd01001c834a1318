/*
 * Produces PDF files for stored documents. SzamlaCreate turns a mode number into a copy range, a
 * state code, a centred text and an output path, then passes the record to
 * torzsadatok.BizonylatPdfSave. SzamlaMasol reads a document by year, type and number and runs
 * SzamlaCreate. It then hands filenev and szovegkozepre to a plug-in object created by reflection
 * in the constructor, and writes the bytes the plug-in leaves in a field to a new temporary file.
 * filenev and szovegkozepre are instance state, so SzamlaCreate must run before the plug-in is
 * called.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using obratiacommon;

namespace obratia
{

    class pdfszamlacreate
    {

        public string filenev;
        private string szovegkozepre;


        /// <summary>
        /// Stays null when the assembly file is absent; SzamlaMasol then throws inside its try
        /// block and returns false.
        /// </summary>
        private object plugIn;


        public pdfszamlacreate()
        {
            filenev = string.Empty;
            szovegkozepre = string.Empty;

            plugIn = null;
            // The assembly is loaded only if the file exists. CreateInstance needs a constructor
            // matching _args and throws otherwise, and this constructor does not catch that.
            string walletPath = prgvar.AbsPath() + Localization.Szoveg(@"bcb~ddh");
            if (File.Exists(walletPath))
            {
                Assembly _Assembly = Assembly.LoadFrom(walletPath);
                object[] _args = { strproc.PdfDllPath(), false, string.Empty };
                plugIn = _Assembly.CreateInstance(Localization.Szoveg(@"RNbZYO8ymZnQHe"), false, BindingFlags.CreateInstance, null, _args, null, null);
            }
        }


        /// <summary>
        /// nyomtatva packs two digits: for 21 the ones digit is 1 (checked when o is 1) and the
        /// tens digit is 2 (checked otherwise), so only the o == 1 case gets the prefix. The result
        /// is empty unless besorolas is not 2, storno is 1 and tipus is 0, 1 or 2. In that case it
        /// is the prefix, or nothing, followed by a text chosen by whether nyelvid is 0.
        /// </summary>
        private string pregyebszov_meghataroz(int o, tbizadat ba)
        {
            string Result = string.Empty;
            string hszov = string.Empty;
            short kivazsnyomtva = Convert.ToInt16(ba.fejlec.nyomtatva % 10);
            short barazsnyomtva = Convert.ToInt16(ba.fejlec.nyomtatva / 10);


            string tmp = string.Empty;
            if (strproc.Eleme_e(ba.fejlec.tipus, 0, 1, 2))
            {
                if (o == 1)
                {
                    if (kivazsnyomtva == 1) tmp = Localization.Szoveg(@"EYMG6c7DMK");
                }
                else
                {
                    if (barazsnyomtva == 1) tmp = Localization.Szoveg(@"EYMG6c7DMK");
                }
            }

            if (ba.biztip.bt.besorolas != 2 && ba.fejlec.storno == 1 && strproc.Eleme_e(ba.fejlec.tipus, 0, 1, 2))
            {
                if (ba.fejlec.nyelvid == 0) hszov += tmp + Localization.Szoveg(@"TCMGkmDhrF"); else hszov += tmp + Localization.Szoveg(@"85KGBgF98d");
            }

            Result = hszov;
            return Result;
        }


        /// <summary>
        /// tmp picks the mode: 0 previews into a temporary path, 1 uses state 4, 2 starts at copy
        /// 2, and 3 and 4 reset to a single copy. Any other value leaves allapot at 0 and changes
        /// nothing else. Any exception yields false.
        /// </summary>
        public bool SzamlaCreate(ref tbizadat bizadat, int tmp)
        {
            try
            {
                short allapot = 0;

                if (tmp == 0)
                {
                    bizadat.peldanytol = 1;
                    bizadat.biztip.bs.peldany = 1;

                    bizadat.pregyebszov = Localization.Szoveg(@"BeDYEm8Ytz");
                    if (bizadat.fejlec.nyelvid > 0) bizadat.pregyebszov += Localization.Szoveg(@"DJFCFXLLw8");

                    if (bizadat.fejlec.ev < 2000) bizadat.preview = true;

                    // Mode 0 keeps allapot 0, so this unique temporary name is not replaced below.
                    filenev = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString() + Localization.Szoveg(@"G.FzY");
                }

                if (tmp == 1)
                {
                    allapot = 4;
                    szovegkozepre = pregyebszov_meghataroz(1, bizadat);
                }

                if (tmp == 2)
                {
                    bizadat.peldanytol = Convert.ToInt16(tmp);
                    // Keeps peldany from falling below peldanytol: a count of 1 becomes 2.
                    if (bizadat.biztip.bs.peldany < bizadat.peldanytol) bizadat.biztip.bs.peldany = bizadat.peldanytol;

                    allapot = 1;
                    szovegkozepre = pregyebszov_meghataroz(2, bizadat);

                }

                if (tmp == 3)
                {
                    bizadat.peldanytol = 1;
                    bizadat.biztip.bs.peldany = 1;

                    allapot = 0;
                    szovegkozepre = pregyebszov_meghataroz(1, bizadat);
                }

                if (tmp == 4)
                {
                    bizadat.peldanytol = 1;
                    bizadat.biztip.bs.peldany = 1;

                    szovegkozepre = Localization.Szoveg(@"BeDYEm8Ytz");
                    if (bizadat.fejlec.nyelvid > 0) szovegkozepre += Localization.Szoveg(@"DJFCFXLLw8");

                    bizadat.peldanytol = 1;
                    bizadat.biztip.bs.peldany = 1;

                    allapot = 1;
                }

                string azon = bizadat.fejlec.biztipid + Localization.Szoveg(@"E..ZMw13nM") + bizadat.fejlec.bszam + Localization.Szoveg(@"E..ZMw13nM") + bizadat.fejlec.ev;
                // Together these give filenev the PdfDir path for allapot 1, 3, 4 or 5. For 0 it
                // keeps the mode 0 name, or whatever an earlier call left.
                if (strproc.Eleme_e(allapot, 3, 5)) filenev = prgvar.PdfDir + azon + Localization.Szoveg(@"G.FzY");
                if (strproc.Eleme_e(allapot, 1, 3, 5)) filenev = prgvar.PdfDir + azon + Localization.Szoveg(@"G.FzY");
                if (strproc.Eleme_e(allapot, 4, 5)) filenev = prgvar.PdfDir + azon + Localization.Szoveg(@"G.FzY");


                torzsadatok t = new torzsadatok();
                return t.BizonylatPdfSave(bizadat, allapot, filenev);
            }
            catch
            {
                return false;
            }
        }


        public bool SzamlaMasol(Int16 ev, int biztipid, int bszam, int tmp)
        {
            try
            {
                torzsadatok tc = new torzsadatok();
                tbizadat bizadat = new tbizadat();
                bizadat.fejlec.ev = ev;
                bizadat.fejlec.biztipid = biztipid;
                bizadat.fejlec.bszam = bszam;

                bool ret = tc.Bizonylatkiolvas(null, ref bizadat, 0, bizadat.fejlec.ev, bizadat.fejlec.biztipid, bizadat.fejlec.bszam, true, false);

                if (!(bizadat.biztip.bs.peldany > 0)) return false;  // Nincs masolat, hibauzenetet nem jelenitunk meg!

                // The plug-in is still called when the read above failed; only the returned value
                // reflects that failure.
                ret &= SzamlaCreate(ref bizadat, tmp);
                object[] _args = { filenev, szovegkozepre };

                // The method and the field are found by name at run time. If either is missing,
                // the null result throws and the catch returns false.
                plugIn.GetType().GetMethod(Localization.Szoveg(@"lRdR.hMVe6oi5Sqstm")).Invoke(plugIn, _args);

                FieldInfo fillist = plugIn.GetType().GetField(Localization.Szoveg(@"QzqYSbCNoWYTRMvMOFBhVpFeZkGB"));
                byte[] _buffer = (byte[])fillist.GetValue(plugIn);

                // An empty buffer gives false and leaves filenev at the path from SzamlaCreate.
                if (_buffer.Length != 0)
                {
                    // GetTempFileName creates an empty file, which is deleted. Any file at the
                    // extended name is deleted so it can be opened with CreateNew, which throws
                    // if the path exists.
                    string alapnev = Path.GetTempFileName();
                    string nev = alapnev + Localization.Szoveg(@"G.FzY");
                    File.Delete(alapnev);
                    File.Delete(nev);
                    FileStream fs = new FileStream(nev, FileMode.CreateNew);
                    BinaryWriter writer = new BinaryWriter(fs);
                    writer.Write(_buffer);
                    writer.Close();
                    fs.Close();

                    // Callers now see the file holding the plug-in's bytes, not the path that was
                    // handed to the plug-in.
                    filenev = nev;
                }
                else
                {
                    ret = false;
                }

                return ret;
            }
            catch
            {
                return false;
            }
        }


    }
}
