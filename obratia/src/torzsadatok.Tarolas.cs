/*
 * Runs user-written VBScript snippets against a document's data and writes document headers, line
 * items and serial numbers to the database through Entity Framework stored-procedure calls. Before
 * a script runs, its marker tokens are stripped and its placeholders are filled from the document
 * by Valtozokreplace. A fresh script control then evaluates the script's RA_Eredmeny function.
 * Szintaktika follows the same path with no document, only to test whether the script evaluates.
 * The storage methods reuse a supplied context or open one from ConnString, choose a lock flag
 * from the target table name, and judge success by the procedure's Errid output.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using obratia;
using MSScriptControl;
using obratiacommon;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
namespace obratia
{
	public partial class torzsadatok
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string Valtozokreplace(string mgj, tbizadat bizadat)
		{
			// With a null bizadat the type placeholder becomes "1" and the date becomes today, so
			// a script can be evaluated without a real document; dates are written as year, month
			// and day separated by dots.
			mgj = mgj.Replace("___BIZ_TIP", (bizadat == null)?"1":bizadat.biztip.bt.besorolas.ToString());
			mgj = mgj.Replace("___BIZ_DAT", (bizadat == null)?DateTime.Today.ToString("yyyy.MM.dd"):bizadat.fejlec.teljdat.ToString("yyyy.MM.dd"));
			return mgj;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string Cikkeval(string mgj, tbizadat bizadat)
		{
			string retval = String.Empty;
			// Marker removal runs before placeholder substitution, turning marked text into plain
			// VBScript, e.g. "__RA_x_@" first becomes "x_@" and then "x".
			mgj = mgj.Replace("__RA_", String.Empty); mgj = mgj.Replace("_@", String.Empty);
			
			mgj = Valtozokreplace(mgj, bizadat);
			
			try
			{
				// A new control is created per call, so functions added by a previous script
				// cannot affect this evaluation.
				ScriptControlClass ske = new ScriptControlClass();
				ske.Language = "VBScript";
				ske.UseSafeSubset = true;
				ske.AddCode(mgj);
				
				// The script must define RA_Eredmeny; its return value, converted to a string, is
				// the result.
				object o = ske.Eval("RA_Eredmeny()");
				retval = o.ToString();
			}
			catch (Exception ex)
			{
				// Any failure, such as a syntax error, a missing function or a null return, yields
				// an empty string, which callers cannot tell apart from an empty result.
				retval = String.Empty;
			}
			return retval;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Szintaktika(string mgj)
		{
			string retval = String.Empty;
			mgj = mgj.Replace("__RA_", String.Empty); mgj = mgj.Replace("_@", String.Empty);
			
			// Passing null makes the placeholders take their default values, so syntax is checked
			// without needing a document.
			mgj = Valtozokreplace(mgj, null);
			
			try
			{
				ScriptControlClass ske = new ScriptControlClass();
				ske.Language = "VBScript";
				ske.UseSafeSubset = true;
				ske.AddCode(mgj);
				
				object o = ske.Eval("RA_Eredmeny()");
				retval = o.ToString();
			}
			catch (Exception ex)
			{
				// True means the script compiled, RA_Eredmeny ran and returned a non-null value;
				// the value itself is discarded.
				return false;
			}
			return true;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool E_SzamlaLehet_e(tbizadat bizadat)
		{
			// Starts as true and every check is ANDed in, so one failing condition makes the
			// answer false, and later checks cannot restore it.
			bool vissza = true;
			if (prgvar.Regisztracio.Eszamlaelerheto)
			{
				vissza &= strproc.Eleme_e(bizadat.biztip.bt.besorolas, new int[] { 1, 5, 100 }); // csak eladási számlánál nézzük
				Tavnyomtatasparameter tnyparam = GetTavnyomtatasparameter(null);
				// Both the e-invoice user name and the password must be non-empty.
				vissza &= !String.IsNullOrEmpty(tnyparam.e_usernev);
				vissza &= !String.IsNullOrEmpty(tnyparam.e_jelszo);
				// Only entries matching the document's type id count; if none matches, this check
				// leaves the result unchanged.
				foreach (tbiztipadat tmp in tnyparam.rogzbiztips)
					if (tmp.biztipid == bizadat.fejlec.biztipid) vissza &= tmp.van;
				foreach (fizmoddispl tmp in tnyparam.rogzfizmods)
					if (tmp.fz.fizmodid == bizadat.fejlec.fizmodid) vissza &= (tmp.van == 1);
			}
			else
			{
				vissza = false;
			}
			return vissza;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Partnerkivalaszt(short fiok, int partnerid, int telephelyid, string partnerkid)
		{
			try
			{
				webkalmarEntities _d = new webkalmarEntities(ConnString);
				
				bool bOK = true;
				partner pa = new partner();
				// Each step's result is ANDed into bOK, but a failed step does not stop the later
				// ones, and SaveChanges runs regardless; only an exception returns false early.
				bOK &= Egypartnerkiolvas(_d, partnerid, ref pa);
				// The partner's payment mode and price type are copied into the temporary row for
				// this fiok before the partner and site ids.
				bOK &= TmpArcpubaEgyAdatUpdate(_d, fiok, "fizmodid", Convert.ToInt32(pa.fizmodtip));
				bOK &= TmpArcpubaEgyAdatUpdate(_d, fiok, "artipid", Convert.ToInt32(pa.artipid));
				bOK &= TmpArcpubaEgyAdatUpdate(_d, fiok, "partnerid", partnerid);
				bOK &= TmpArcpubaEgyAdatUpdate(_d, fiok, "telephelyid", telephelyid);
				bOK &= TmpArcpubaEgyAdatUpdate(_d, fiok, "partnerkid", partnerkid);
				_d.SaveChanges();
				
				return bOK;
			}
			catch
			{
				return false;
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ArcpenzTarol(tarcpenzadat adat, string tname, webkalmarEntities _wkdcx, string rkod_src, string rkod_dest)
		{
			// Without a current user id nothing is stored; the id is passed to the procedure as
			// the modifying user.
			int kid = Convert.ToInt32(prgvar.Aktuseradat.kruserid); if (kid == 0) return false;
			// DateTime.MinValue marks an unset date, which is sent as null instead.
			DateTime? fr = null; if (adat.feladva != DateTime.MinValue) fr = adat.feladva;
			DateTime? kd = null; if (adat.bizkelt != DateTime.MinValue) kd = adat.bizkelt;
			DateTime? td = null; if (adat.teljdat != DateTime.MinValue) td = adat.teljdat;
			DateTime? fh = null; if (adat.fizhat != DateTime.MinValue) fh = adat.fizhat;
			DateTime? ad = null; if (adat.afateljdat != DateTime.MinValue) ad = adat.afateljdat;
			
			try
			{
				webkalmarEntities _d;
				short zarol = 1;
				if (_wkdcx != null)
				{
					_d = _wkdcx;
				}
				else
				{
					_d = new webkalmarEntities(ConnString);
				}
				// Tmp_EArcpen gets lock flag 0; every other table name gets 1.
				if (tname == "Tmp_EArcpen") zarol = 0;
				
				ObjectParameter _retval = new ObjectParameter("Errid", 0);
				// Empty strings are sent as null, and the source and destination codes are passed
				// separately from adat.
				_d.arcpenz_insertupdate(zarol, adat.ev, adat.biztipid, adat.bszam, adat.fizmodid, adat.partnerid, adat.partnerkid, adat.telephelyid, kd, td, fh, ad, (String.IsNullOrEmpty(adat.megjbiz))?null:adat.megjbiz, (String.IsNullOrEmpty(adat.megjnobiz))?null:adat.megjnobiz, (String.IsNullOrEmpty(adat.bszamstr))?null:adat.bszamstr, adat.storno, adat.kerekit, Convert.ToDecimal(adat.arfolyam), Convert.ToDecimal(adat.mnbarfolyam), fr, (String.IsNullOrEmpty(adat.szerzszam))?null:adat.szerzszam, adat.nyomtatva, adat.devizae, adat.arftip, adat.eutip, (String.IsNullOrEmpty(adat.iktatoszam))?null:adat.iktatoszam, adat.artipid, adat.printdll, adat.osszevon, adat.modidate, kid, Convert.ToDecimal(adat.nettovegosszeg), Convert.ToDecimal(adat.bruttovegosszeg), Convert.ToDecimal(adat.devizanettovegosszeg), Convert.ToDecimal(adat.devizabruttovegosszeg), adat.felelosid, (String.IsNullOrEmpty(adat.devrovnev))?null:adat.devrovnev, adat.bankid, adat.nyelvid, adat.kipont, adat.felhasznalva, adat.kapcsolat1.ToString(), (String.IsNullOrEmpty(adat.belsokod))?null:adat.belsokod, (String.IsNullOrEmpty(rkod_src))?null:rkod_src, (String.IsNullOrEmpty(rkod_dest))?null:rkod_dest, adat.tranid, adat.tipus, MiazIp(), _retval); _d.SaveChanges();
				// Errid starts at 0, and a nonzero value after the call counts as success.
				return (Int32)_retval.Value != 0;
			}
			catch
			{
				return false;
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ArctetTarol(ref tteteladat adat, string tname, webkalmarEntities ent)
		{
			int kid = Convert.ToInt32(prgvar.Aktuseradat.kruserid); if (kid == 0) return false;
			try
			{
				webkalmarEntities _d;
				short zarol = 1;
				if (ent != null)
				{
					_d = ent;
				}
				else
				{
					_d = new webkalmarEntities(ConnString);
				}
				
				// nettó nyilvántartási ár frissítése
				adat.nettonyilvar = ervenyes_ar(_d, adat.kegysegid, 4, DateTime.Now, 0);
				
				// At this point nettonyilvar has already been refreshed from ervenyes_ar for the
				// current time, so both branches store that price.
				if (tname == "Tmp_EArctet")
				{
					// For Tmp_EArctet the row is written directly; tetelid 0 inserts and reads
					// back the generated id into adat, which is why adat is passed by ref.
					if (adat.tetelid == 0)
					{
						zarol = 0;
						arctet a_ac = new arctet();
						a_ac.afa = (decimal)(adat.afa); a_ac.afateljdat = adat.afateljdat; a_ac.afatipid = adat.afatipid; a_ac.biztipid = adat.biztipid; a_ac.bszam = adat.bszam; a_ac.engedmeny = (decimal)(adat.engedmeny); a_ac.ev = (short)(adat.ev); a_ac.garanciajegy = adat.garanciajegy; a_ac.gyartasfejid = adat.gyartasfejid; a_ac.hivtetelid = adat.hivtetelid; a_ac.kegysegid = adat.kegysegid; a_ac.kiegymennyiseg = (decimal)(adat.kiegymennyiseg); a_ac.lefoglaltmenny = (decimal)(adat.lefoglaltmenny); a_ac.megjbiz = adat.megjbiz; a_ac.mennyiseg = (decimal)(adat.mennyiseg); a_ac.nettodevizaeladar = (decimal)(adat.nettodevizaeladar); a_ac.nettoeladar = (decimal)(adat.nettoeladar); a_ac.nettonyilvar = (decimal)(adat.nettonyilvar); a_ac.raktid = adat.raktid; a_ac.termekid = adat.termekid; a_ac.termekkid = adat.termekkid; a_ac.tetelid = adat.tetelid; a_ac.viszony = (decimal)(adat.viszony); a_ac.vmegrstatus = adat.vmegrstatus;
						_d.arctet.Add(a_ac);
						_d.SaveChanges();
						adat.tetelid = a_ac.tetelid;
					}
					else
					{
						// A non-zero id updates the matching arctet row field by field, then
						// returns true without calling the procedure.
						var _ljd = new { tetelid = adat.tetelid };
						var records = _d.arctet.FirstOrDefault(r => r.tetelid == _ljd.tetelid);
						records.afa = (decimal)(adat.afa); records.afateljdat = adat.afateljdat; records.afatipid = adat.afatipid; records.biztipid = adat.biztipid; records.bszam = adat.bszam; records.engedmeny = (decimal)(adat.engedmeny); records.ev = (short)(adat.ev); records.garanciajegy = adat.garanciajegy; records.gyartasfejid = adat.gyartasfejid; records.hivtetelid = adat.hivtetelid; records.kegysegid = adat.kegysegid; records.kiegymennyiseg = (decimal)(adat.kiegymennyiseg); records.lefoglaltmenny = (decimal)(adat.lefoglaltmenny); records.megjbiz = adat.megjbiz; records.mennyiseg = (decimal)(adat.mennyiseg); records.nettodevizaeladar = (decimal)(adat.nettodevizaeladar); records.nettoeladar = (decimal)(adat.nettoeladar); records.nettonyilvar = (decimal)(adat.nettonyilvar); records.raktid = adat.raktid; records.termekid = adat.termekid; records.termekkid = adat.termekkid; records.viszony = (decimal)(adat.viszony); records.vmegrstatus = adat.vmegrstatus;
						_d.SaveChanges();
					}
					return true;
				}
					
				// Other table names use arctet_insertupdate with lock flag 1; the Errid output
				// becomes the item id in adat, and zero means failure.
				ObjectParameter _retval = new ObjectParameter("Errid", 0);
				// feltöltés a/c táblába
				_d.arctet_insertupdate(zarol, adat.tetelid, adat.hivtetelid, (String.IsNullOrEmpty(adat.raktid))?null:adat.raktid, adat.termekid, adat.termekkid, adat.kegysegid, Convert.ToInt16(adat.ev), adat.biztipid, adat.bszam, adat.afatipid, Convert.ToDecimal(adat.afa), Convert.ToDecimal(adat.nettoeladar), Convert.ToDecimal(adat.nettodevizaeladar), Convert.ToDecimal(adat.nettonyilvar), Convert.ToDecimal(adat.mennyiseg), Convert.ToDecimal(adat.kiegymennyiseg), Convert.ToDecimal(adat.engedmeny), (String.IsNullOrEmpty(adat.megjbiz))?null:adat.megjbiz, Convert.ToDecimal(adat.lefoglaltmenny), Convert.ToDecimal(adat.viszony), adat.gyartasfejid, adat.garanciajegy, adat.vmegrstatus, adat.afateljdat, _retval);
				adat.tetelid = Convert.ToInt32(_retval.Value);
				return Convert.ToInt32(_retval.Value) != 0;
				
			}
			catch
			{
				return false;
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool GyszTarol(string ujgysz, string regigysz, string tname, int tetelid, webkalmarEntities _wkdcx, short newordel)
		{
			try
			{
				webkalmarEntities _d;
				short zarol = 1;
				// newordel 2 maps to mode 1; any other value maps to 0.
				short mod = 0; if (newordel == 2) mod = 1;
				if (_wkdcx != null)
				{
					_d = _wkdcx;
				}
				else
				{
					_d = new webkalmarEntities(ConnString);
				}
				// Tmp_EArctetgyszam selects lock flag 0; every other table name selects 1.
				if (tname == "Tmp_EArctetgyszam") zarol = 0;
				
				ObjectParameter _retval = new ObjectParameter("Errid", 0);
				
				// With no previous serial, the new one is also sent as the old one, e.g. regigysz
				// "" and ujgysz "A1" sends "A1" twice.
				_d.gyariszam_insertupdate(mod, zarol, tetelid, ujgysz, string.IsNullOrEmpty(regigysz) ? ujgysz : regigysz, _retval);
				
				
					return (Int32)_retval.Value != 0;
				
			}
			catch
			{
				return false;
			}
		}
	}
}
