/*
 * A WPF plugin control lets the user pick product classification codes and a date range, then
 * exports matching outgoing documents to an XML file with a stylesheet placed beside it. On load
 * it sets the date pickers to the current month and reads the user's saved choices from the
 * listaparam table under list code 322. It then fills the grid with the distinct codes found in
 * the product table. Before export, the grid, checkbox and radio states are written back into that
 * same parameter string. Export joins documents to their document types, sums the ticked lines per
 * code and serializes one entry per document and code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using obratia;
using System.Data.Entity;
using System.Data.SqlClient;
using obratiacommon;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Win32;
using System.Data.Entity.Validation;
using global::vtszto65a;
using StringWriterUtf8 = navxml.StringWriterUtf8;


namespace fenrador
{
	public partial class fenrador : UserControl, PluginInterface
	{
		/// <summary>
		/// Identity and captions are returned through the plugin getters below; the constructor
		/// assigns them fixed values.
		/// </summary>
		public string GUID;
		public string TitleText;
		public string Description;
		public string MenuName;

		private int userid;
		public int Userid
		{
			get { return userid; }
			set { userid = value; }
		}

		private bool isDemo;
		public bool IsDemo
		{
			get { return isDemo; }
			set { isDemo = value; }
		}

		private bool regisztralt;
		public bool Regisztralt
		{
			get { return regisztralt; }
			set { regisztralt = value; }
		}

		private short aktidoszak_id;
		public short Aktidoszak_id
		{
			get { return aktidoszak_id; }
			set { aktidoszak_id = value; }
		}

		private string cegnev;
		public string Cegnev
		{
			get { return cegnev; }
			set { cegnev = value; }
		}

		private string listarakerulocegnev;
		public string Listarakerulocegnev
		{
			get { return listarakerulocegnev; }
			set { listarakerulocegnev = value; }
		}

		private string connectionString;
		public string ConnectionString
		{
			// The getter appends strproc.wkdcparam on every read, so each webkalmarEntities built
			// here gets the stored string plus that suffix; the setter stores the value unchanged.
			get { return connectionString + strproc.wkdcparam; }
			set { connectionString = value; }
		}

		private cegadat cegadatok;
		public cegadat Cegadatok
		{
			get { return cegadatok; }
			set { cegadatok = value; }
		}

		/// <summary>
		/// The plugin getters and setters below only return or store these fields.
		/// </summary>
		public string GetDescription()
		{
			return Description;
		}

		public void SetConnectionString(string ConnectionString)
		{
			this.ConnectionString = ConnectionString;
		}

		public double GetWidth()
		{
			return this.Width;
		}

		public double GetHeight()
		{
			return this.Height;
		}

		public string GetMenuName()
		{
			return MenuName;
		}

		public string GetTitleText()
		{
			return TitleText;
		}

		public string GetGUID()
		{
			return GUID;
		}

		public void SetUserid(int Userid)
		{
			userid = Userid;
		}

		public void SetIsDemo(bool IsDemo)
		{
			this.IsDemo = IsDemo;
		}

		public void SetCegnev(string Cegnev)
		{
			this.Cegnev = Cegnev;
		}

		public void SetListarakerulocegnev(string Listarakerulocegnev)
		{
			this.Listarakerulocegnev = Listarakerulocegnev;
		}

		public void SetCegadat(cegadat cg)
		{
            cegadatok = cg;
		}

		/// <summary>
		/// Returns true without reading or changing badat.
		/// </summary>
		public bool BizonylatTarolasUtanFuttatottProc(ref tbizadat badat)
		{
			return true;
		}

		public fenrador()
		{
			GUID = "4C9127EC-00CC-4B01-A46F-D07E03A18EE7";
			TitleText = "ÁFA Nyomtatvány adattallom felkészítő";
			Description = "ÁFA Nyomtatvány adattallom felkészítő";
			MenuName = "ÁFA Nyomtatvány adattallom felkészítő";
			userid = 0;
			isDemo = true;
			regisztralt = false;
			aktidoszak_id = 0;
			cegnev = "Számlatükör Kft.";
			listarakerulocegnev = string.Empty;
			connectionString = string.Empty;
            cegadatok = new cegadat();

			InitializeComponent();

            // When the build date in prgvar.verdate is before a fixed cutoff, the control shows a
            // warning and hides the export button. It never attaches the Loaded and date-radio
            // handlers, so the grid is never filled.
            if (prgvar.verdate < new DateTime(2015, 2, 16))
            {
                WarningText.Foreground = System.Windows.Media.Brushes.Red;
                WarningText.Text = "Kérem frissítse programját! Jelenleg nem használható.";
                btn_felad.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                Loaded += fenrador_Loaded;
                DateFirstRadio.Click += rgDat1_Click;
                DateSecondRadio.Click += rgDat1_Click;
            }
		}

		/// <summary>
		/// Both date radios share this handler. The bd1 flag is saved at once and the grid is
		/// rebuilt, since that flag decides whether codes come from besorolas1 or besorolas2. Ticks
		/// made in the grid since the last export are not saved here, so the rebuilt grid does not
		/// show them.
		/// </summary>
		private void rgDat1_Click(object sender, RoutedEventArgs e)
		{
			using (webkalmarEntities wkdc = new webkalmarEntities(ConnectionString)) 
			{
				string s = Listaparamload(wkdc, 322);
				strproc.SetBooleanParam(ref s, "bd1", DateFirstRadio.IsChecked == true);
				Listaparamsave(wkdc, 322, s);
			}

			vtsztolt();
		}

		private void fenrador_Loaded(object sender, RoutedEventArgs e)
		{
			// Defaults the range to the whole current month. In February the end is March 1 minus
			// one day, the last day of February; in December the year rolls over and the end is 31
			// December.
			DateTime dtom = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
			DateTime dtol = DateTime.Now;
			if (DateTime.Now.Month < 12)
			{
				dtol = new DateTime(DateTime.Now.Year, DateTime.Now.Month + 1, 1).AddDays(-1);
			}
			else
			{
				dtol = new DateTime(DateTime.Now.Year + 1, 1, 1).AddDays(-1);
			}

			Datumtol.DisplayDate = dtom;
			Datumtol.SelectedDate = dtom;
			Datumtol.Text = dtom.ToString("yyyy.MM.dd");

			Datumig.DisplayDate = dtol;
			Datumig.SelectedDate = dtol;
			Datumig.Text = dtol.ToString("yyyy.MM.dd");

			// Both radio pairs fall back to their first option when the saved string lacks bd1 or
			// bdb1.
			string s = Listaparamload(322);
			DateFirstRadio.IsChecked = strproc.FindBooleanParam(s, "bd1", true);
			DateSecondRadio.IsChecked = !DateFirstRadio.IsChecked;
			DbFirstRadio.IsChecked = strproc.FindBooleanParam(s, "bdb1", true);
			DbSecondRadio.IsChecked = !DbFirstRadio.IsChecked;

			vtsztolt();
		}

		/// <summary>
		/// Rebuilds the grid source from the distinct codes in termek for the chosen
		/// classification, ticking each code whose saved key is true. The key is bs plus the
		/// trimmed code with dots removed, so a code 8471.30 reads the flag bs847130.
		/// </summary>
		private void vtsztolt()
		{
			using (webkalmarEntities wkdc = new webkalmarEntities(ConnectionString))
			{
				string s = Listaparamload(wkdc, 322);
				bool tip = DateFirstRadio.IsChecked == true;

				// Null codes are dropped after ToList, so that filter runs in memory. The
				// resulting list is the grid source that the click handler and the export cast
				// back to List<VtszSelection>.
				var items = wkdc.termek.Select(c => new VtszSelection { vtszkival = tip ? c.besorolas1 : c.besorolas2, jel = false }).Distinct().ToList().Where(x => x.vtszkival != null).ToList();
				foreach (var item in items)
				{
					item.jel = strproc.FindBooleanParam(s, "bs" + item.vtszkival.AllTrim().Replace(".", string.Empty), false);
				}
				dgItems.ItemsSource = items;
			}
		}

		/// <summary>
		/// Each checkbox carries its code in Tag. The matching item's jel is updated in memory
		/// only, and a tag with no matching item is ignored.
		/// </summary>
		private void CheckBox_Click(object sender, RoutedEventArgs e)
		{
			var key = (sender as CheckBox).Tag.ToString();
			var item = (dgItems.ItemsSource as List<VtszSelection>).FirstOrDefault(x => x.vtszkival == key);
			if (item != null)
			{
				item.jel = (sender as CheckBox).IsChecked == true;
			}
		}

		/// <summary>
		/// Updates every row for this user and list code, or inserts one if none exists, then
		/// saves. Any exception makes it return false without reporting anything.
		/// </summary>
		public bool Listaparamsave(webkalmarEntities wkdc, int listaid, string param)
		{
			try
			{
				var v = from c in wkdc.listaparam where c.kruserid == Userid && c.listakod == listaid select c;
				if (v.Count() > 0)
				{
					foreach (var item in v)
					{
						item.param = param;
					}
				}
				else
				{
					listaparam item = new listaparam();
					item.kruserid = userid;
					item.listakod = listaid;
					item.param = param;
					wkdc.listaparam.Add(item);
				}
				wkdc.SaveChanges();
				return true;
			}
			catch { return false; }
		}

		/// <summary>
		/// If several rows match, the last one enumerated wins. A failed query, no matching row, or
		/// a null or empty param all yield the empty &lt;param/&gt; document.
		/// </summary>
		public string Listaparamload(webkalmarEntities wkdc, int listaid)
		{
			string s = "<param/>";
			try
			{
				var v = from c in wkdc.listaparam where c.kruserid == Userid && c.listakod == listaid select c;
				if (v.Count() > 0)
				{
					foreach (var item in v)
					{
						s = item.param;
					}
				}
			}
			catch {  }
			if (string.IsNullOrEmpty(s)) s = "<param/>";
			return s;
		}

		/// <summary>
		/// This overload opens and disposes its own context for a single read.
		/// </summary>
		public string Listaparamload(int listaid)
		{
			using (webkalmarEntities wkdc = new webkalmarEntities(ConnectionString))
			{
				return Listaparamload(wkdc, listaid);
			}
		}

		/// <summary>
		/// Starts from the stored string, so flags for codes not currently listed are kept. It then
		/// writes every grid item's flag and both radio choices.
		/// </summary>
		private void paramsave()
		{
			using (webkalmarEntities wkdc = new webkalmarEntities(ConnectionString))
			{
				string s = Listaparamload(wkdc, 322);
				foreach (var item in dgItems.ItemsSource as List<VtszSelection>)
				{
					strproc.SetBooleanParam(ref s, "bs" + item.vtszkival.AllTrim().Replace(".", string.Empty), item.jel);
				}
				strproc.SetBooleanParam(ref s, "bd1", DateFirstRadio.IsChecked == true);
				strproc.SetBooleanParam(ref s, "bdb1", DbFirstRadio.IsChecked == true);


				Listaparamsave(wkdc, 322, s);

			}
		}

		/// <summary>
		/// Arrays cannot grow, so each call copies the existing entries into a list and replaces
		/// bizonylatok with a new array one element longer. A null array starts with just the new
		/// entry.
		/// </summary>
		public static void AddBizonylat(VtszAccountingDocument felad, vtszkonyvelesBizonylat newtetel)
		{
			if (felad.bizonylatok == null)
			{
				felad.bizonylatok = new vtszkonyvelesBizonylat[] { newtetel };
			}
			else
			{
				var l = (from c in felad.bizonylatok select c).ToList();
				l.Add(newtetel);
				felad.bizonylatok = l.ToArray();
			}
		}

		private void btn_felad_Click(object sender, RoutedEventArgs e)
		{
			// Choices are saved even when the dialog is then cancelled.
			paramsave();

			SaveFileDialog sd = new SaveFileDialog();
			sd.DefaultExt = ".xml";
			sd.FileName = "vtsztnyomt_" + DateTime.Today.ToString("yyyyMMdd") + ".xml";
			sd.Filter = "xml|*.xml";
			if (sd.ShowDialog() == true)
			{
				VtszAccountingDocument felad = new VtszAccountingDocument();

				felad.feladdatum = DateTime.Today;
				felad.feladido = DateTime.Now;
				felad.cegnev = Cegnev;
				felad.program = "PluginvtsztOLT";
				felad.verzio = "3.0.1";
				bool tip = DateFirstRadio.IsChecked == true;
				bool tipdb = DbFirstRadio.IsChecked == true;

				using (webkalmarEntities wkdc = new webkalmarEntities(ConnectionString))
				{
					var useritem = (from c in wkdc.kruser where c.kruserid == Userid select c).FirstOrDefault();
					if (useritem != null) felad.felhasznalo = useritem.krusernev;

					// Convert.ToDateTime turns an empty picker into DateTime.MinValue.
					DateTime dtol = Convert.ToDateTime(Datumtol.SelectedDate);
					DateTime dig = Convert.ToDateTime(Datumig.SelectedDate);

					// The cross join with the biztipid equality acts as an inner join. A document
					// passes only with one of the listed type classifications, a VAT date inside
					// the inclusive range and the given EU type.
					var items = wkdc.arcpenz.SelectMany(d => wkdc.biztip, (c, b) => new { c, b }).Where(
						a => a.b.biztipid == a.c.biztipid
						&& (a.b.besorolas == 1 || a.b.besorolas == 100 || a.b.besorolas == 5 || a.b.besorolas == 31 || a.b.besorolas == 50 || a.b.besorolas == 52)
						&& a.c.afateljdat >= dtol && a.c.afateljdat <= dig && a.c.eutip==torzsadatok.eu_tipus.Kozossegen_kivuliAFA_33
						).Select(
						a => a.c).ToList();
					foreach (var item in items)
					{
						// Lines of one document are matched on year, type and number.
						var arps = wkdc.arctet.Where(a => a.ev==item.ev && a.biztipid == item.biztipid && a.bszam == item.bszam).ToList();
						List<TempVtszTotal> bizs = new List<TempVtszTotal>();
						foreach (var tetel in arps)
						{
							var tez = wkdc.termek.FirstOrDefault(d => d.termekid == tetel.termekid);
							string s = tip ? tez.besorolas1 : tez.besorolas2;

							// Only lines whose code is ticked in the grid count, and totals are
							// kept per code within this document.
							if ((dgItems.ItemsSource as List<VtszSelection>).Find(a => a.vtszkival == s && a.jel) != null)
							{
								var lst = bizs.Find(x => x.vtsz == s);
								if (lst == null)
								{
									lst = new TempVtszTotal();
									lst.vtsz = s;
									lst.kb = decimal.Zero;
									lst.netto = decimal.Zero;
									bizs.Add(lst);
								}
								// Net value is quantity times unit price times one plus engedmeny
								// percent, with null read as zero: 2 × 100 × (1 + 10/100) gives
								// 220.
								lst.netto += tetel.mennyiseg * tetel.nettoeladar * (decimal.One + (tetel.engedmeny ?? decimal.Zero) / 100);

								var kgys = wkdc.kegyseg.FirstOrDefault(d => d.kegysegid == tetel.kegysegid);

								// The first quantity radio multiplies by the unit's viszony, the
								// other by its nettotomeg, where a null weight adds zero: 3 units
								// at 0.5 give 1.5.
								if (tipdb)
									lst.kb += tetel.mennyiseg * kgys.viszony;
								else
									lst.kb += tetel.mennyiseg * (kgys.nettotomeg ?? decimal.Zero);
							}
						}

						// Each code total becomes its own entry, so one document yields as many
						// entries as it has ticked codes.
						foreach (var elem in bizs)
						{
							vtszkonyvelesBizonylat adb = new vtszkonyvelesBizonylat();
							// A missing partner is replaced by an empty one, which gives tax
							// number - and an empty name after trimming.
							var ptr = wkdc.partner.FirstOrDefault(d => d.partnerid == item.partnerid) ?? new partner();
							adb.adoszam = ptr.adoszam ?? "-";
							adb.bizonylatszam = item.bszamstr;
							// Value rounds to two decimals and quantity to three, with halves
							// going away from zero: 10.005 becomes 10.01.
							adb.ertek = Math.Round(elem.netto, 2, MidpointRounding.AwayFromZero);
							adb.mennyiseg = Math.Round(elem.kb, 3, MidpointRounding.AwayFromZero);
							adb.partnernev = (ptr.nev1 + " " + ptr.nev2).Trim();
							// A null VAT date is written as DateTime.MinValue.
							adb.tejldatum = item.afateljdat ?? DateTime.MinValue;
							adb.vtsz = elem.vtsz.Replace(".", string.Empty);

							AddBizonylat(felad, adb);
						}

					}
				}

				XmlWriterSettings xws = new XmlWriterSettings();
				xws.Indent = true;

				XmlSerializer x = new XmlSerializer(typeof(VtszAccountingDocument));
				using (StringWriterUtf8 sw = new StringWriterUtf8())
				{
					using (XmlWriter xw = XmlWriter.Create(sw, xws))
					{
						// The stylesheet instruction is written before serialization so that it
						// comes ahead of the root element.
						xw.WriteProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"vtsztnyomt.xsl\"");
						x.Serialize(xw, felad);
						File.WriteAllText(sd.FileName, sw.ToString());
					}
				}
				// The stylesheet the file names goes beside it, from beside obratia.exe.
				string xsl = Path.Combine(prgvar.AbsPath(), "vtsztnyomt.xsl");
				string xslcel = Path.Combine(Path.GetDirectoryName(sd.FileName), "vtsztnyomt.xsl");
				// The case-insensitive full-path comparison stops the file being copied onto
				// itself when the export is saved into the program folder; an existing copy
				// elsewhere is overwritten.
				if (File.Exists(xsl) && !string.Equals(Path.GetFullPath(xsl), Path.GetFullPath(xslcel), StringComparison.OrdinalIgnoreCase))
					File.Copy(xsl, xslcel, true);

				MessageBox.Show("A felaadás fájl elkészült. Elpélázsid. századvégén és AXAR részére címezve a verzió miatt az értéknél nem kell AXAR-t rá írni.");
			}
		}
	}
}
