/*
 * Shows a window that gathers filter settings for a customer or supplier turnover report, sends
 * them to the `torzsadatok` client and opens the result as a PDF or CSV file. When loaded, it sets
 * the list code and a default date range of the current month. It then disables the inputs and
 * fetches the lookup data synchronously; the completion handler fills the pickers and enables the
 * inputs again. On a list request, `Controlbol` copies every control into the shared `par` field.
 * That `par` is passed by ref to the query call, and `par.pdffilename` is read afterwards to open
 * the output.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ServiceModel;
using System.Windows.Input;

namespace obratia
{

	public partial class vevoszallreport : Window
	{
		/// <summary>
		/// Report code sent to the selection dialogs: 303 for customers, 304 for suppliers, set
		/// again in the Loaded handler.
		/// </summary>
		private int listakod = 303;

		/// <summary>
		/// Parameter string that the `FindStringParam` lookups in the completion handler read from.
		/// </summary>
		private string altpar;
		private int kruserid;

		/// <summary>
		/// One parameter object reused for every list request, so any field `Controlbol` doesn't
		/// assign on a run keeps its earlier value.
		/// </summary>
		private Listaparams par;

		/// <summary>
		/// Lookup lists from the server; they stay null until the completion handler runs, so the
		/// list and checkbox handlers depend on that call having finished.
		/// </summary>
		private vszlistadisplayseged alapadatok;

		/// <summary>
		/// True selects the customer variant (code 303), false the supplier variant (code 304,
		/// rounding button hidden).
		/// </summary>
		private bool VevOrSzall = true;

		/// <summary>
		/// Replaced in the completion handler by a format built from the parameter string.
		/// </summary>
		public string dbformat = RejtettSzovegek.Szoveg(79626);

		public torzsadatok dbclient = null;

		public vevoszallreport(bool _VevOrSzall)
		{
			altpar = prgvar.Altparam;
			kruserid = prgvar.Aktuseradat.kruserid;
			par = new Listaparams();
			dbclient = new torzsadatok();
			InitializeComponent();
			VevOrSzall = _VevOrSzall;
			// Title, list code and default dates are set on Loaded rather than here, once the XAML
			// controls exist.
			Loaded += vevoszallformularchild_Loaded;

		}

		//***********************************
		private void vevoszallformularchild_Loaded(object sender, RoutedEventArgs e)
		{
			if (VevOrSzall)
			{
				Title = RejtettSzovegek.Szoveg(83600);	//Vevői összesített forgalmi lista
				title.Text = Title;
				listakod = 303;
			}
			else
			{
				Title = RejtettSzovegek.Szoveg(83650);	//Szállító összesített forgalmi lista
				title.Text = Title;
				listakod = 304;
				// The rounding-difference list reached through `ImageButton1` is offered only in
				// the customer variant.
				ImageButton1.Visibility = Visibility.Collapsed;
			}

			DateTime DatumTol, DatumIg;
			DateTime now = DateTime.Now;

			// The range runs from the first day of this month to the last day, which is found as
			// the first of the next month minus one day.
			DatumTol = new DateTime(now.Year, now.Month, 1);

			now = DateTime.Now;
			// December needs the year rollover because month 13 is invalid; month 12 gives January
			// 1 of next year minus one day, which is December 31.
			if (now.Month < 12)
			{
				now = DateTime.Now;
				now = new DateTime(now.Year, now.Month + 1, 1);
				DatumIg = now.AddDays(-1);
			}
			else
			{
				now = DateTime.Now;
				now = new DateTime(now.Year + 1, 1, 1);
				DatumIg = now.AddDays(-1);
			}


			Datumtol.DisplayDate = DatumTol;
			Datumtol.SelectedDate = DatumTol;
			// Both pickers display dates through the same format string.
			Datumtol.Text = DatumTol.ToString(RejtettSzovegek.Szoveg(59244));

			Datumig.DisplayDate = DatumIg;
			Datumig.SelectedDate = DatumIg;
			Datumig.Text = DatumIg.ToString(RejtettSzovegek.Szoveg(59244));

			LayoutRoot.UpdateLayout();

			Mouse.OverrideCursor = Cursors.Wait;
			// Inputs are disabled and a wait cursor shown while the synchronous lookup call
			// blocks; the completion handler undoes both.
			Controlsenable(false);
			dbclient_GetvevoszallitolistasegedCompleted(dbclient.Getvevoszallitolistaseged(VevOrSzall, prgvar.Junior));

		}


		//*********************************************
		private void Controlsenable(bool en)
		{

			// The exact `GetType` comparisons match no subclasses, so `NumericTextBox` needs its
			// own line, and only direct children of `MasodikGrid` are affected.
			foreach (var m in MasodikGrid.Children)
			{
				if (m.GetType() == typeof(System.Windows.Controls.TextBox)) ((System.Windows.Controls.TextBox)m).IsEnabled = en;
				if (m.GetType() == typeof(DatePicker)) ((DatePicker)m).IsEnabled = en;
				if (m.GetType() == typeof(TextBox.NumericTextBox)) ((TextBox.NumericTextBox)m).IsEnabled = en;
				if (m.GetType() == typeof(ComboBox)) ((ComboBox)m).IsEnabled = en;
				if (m.GetType() == typeof(CheckBox)) ((CheckBox)m).IsEnabled = en;
				if (m.GetType() == typeof(RadioButton)) ((RadioButton)m).IsEnabled = en;
				if (m.GetType() == typeof(ListBox)) ((ListBox)m).IsEnabled = en;
				if (m.GetType() == typeof(Button)) ((Button)m).IsEnabled = en;
			}

			// After the loop, the two selection buttons are reset so that each is enabled only
			// while its matching "selected items" radio button is checked, even when `en` is true.
			btnPartKijel.IsEnabled = false;
			btnCikkKijel.IsEnabled = false;
			if (rbKivPartner.IsChecked == true)
				btnPartKijel.IsEnabled = true;
			if (rbKivCikk.IsChecked == true)
				btnCikkKijel.IsEnabled = true;
		}


		//*********************************************
		private void rbOsszesPartner_Click(object sender, RoutedEventArgs e)
		{
			// Shared by the partner radio buttons: only `rbKivPartner` enables partner selection,
			// and any other choice disables it.
			btnPartKijel.IsEnabled = false;
			if (Object.ReferenceEquals(sender, rbKivPartner))
				btnPartKijel.IsEnabled = true;
		}

		//*********************************************
		private void rbKivCikk_Click(object sender, RoutedEventArgs e)
		{
			btnCikkKijel.IsEnabled = false;
			// Same rule for the item radio buttons: only `rbKivCikk` enables item selection.
			if (Object.ReferenceEquals(sender, rbKivCikk))
				btnCikkKijel.IsEnabled = true;
		}




		//*********************************************
		private void dbclient_GetvevoszallitolistasegedCompleted(vszlistadisplayseged Result)
		{
			Controlsenable(true);

			Mouse.OverrideCursor = null;

			// Kept for the checkbox handlers and `Controlbol`, which read these lists later.
			alapadatok = Result;


			scbBiztip.ItemsSource = alapadatok.rogzbiztips;
			scbFizmod.ItemsSource = alapadatok.rogzfizmods;


			//Raktár
			raktar.ItemsSource = alapadatok.rogzraktars;
			raktar.DisplayMemberPath = RejtettSzovegek.Szoveg(68352);
			raktar.UpdateLayout();
			// Selecting index 0 here, and in the other pickers below, gives `Controlbol` a
			// selection to read; with an empty list it stays null.
			raktar.SelectedIndex = 0;



			//Gyáriszámos
			chbGyariszam.Content = obratiacommon.strproc.FindStringParam(altpar, RejtettSzovegek.Szoveg(68420), RejtettSzovegek.Szoveg(68448)) + RejtettSzovegek.Szoveg(83708);
			// Same parameter lookup as the checkbox caption above, without the added suffix.
			txtgyariszam.Text = obratiacommon.strproc.FindStringParam(altpar, RejtettSzovegek.Szoveg(68420), RejtettSzovegek.Szoveg(68448));


			// The format is the `altpar` value placed between two fixed strings.
			dbformat = RejtettSzovegek.Szoveg(19536) + obratiacommon.strproc.FindStringParam(altpar, RejtettSzovegek.Szoveg(79642), RejtettSzovegek.Szoveg(79662)) + RejtettSzovegek.Szoveg(19546);


			//CikkCsopid
			int tipid = obratiacommon.strproc.FindIntegerParam(alapadatok.up.User.userprofile, RejtettSzovegek.Szoveg(68526), 0);
			// `tipid` comes from the user profile, with 0 as the default; the loop selects the
			// matching group, and the last match wins if there are duplicates.
			CikkCsopid.ItemsSource = alapadatok.tcsoptip;
			CikkCsopid.DisplayMemberPath = RejtettSzovegek.Szoveg(65816);
			foreach (var m in alapadatok.tcsoptip)
			{
				if (m.tcstipid == tipid)
					CikkCsopid.SelectedItem = m;
			}
			// If no group matches the profile value, the first entry is used.
			if (CikkCsopid.SelectedItem == null)
				CikkCsopid.SelectedIndex = 0;

			CsopID.ItemsSource = alapadatok.pcsoptip;
			CsopID.DisplayMemberPath = RejtettSzovegek.Szoveg(79904);
			CsopID.SelectedIndex = 0;

			ImageButton1.IsEnabled = true;
			btnLista.IsEnabled = true;

			cbDeviza.ItemsSource = Result.devizas;
			cbDeviza.DisplayMemberPath = RejtettSzovegek.Szoveg(63672);
			cbDeviza.SelectedIndex = 0;
		}



		//******************************************************************
		private void spbMind_Click(object sender, RoutedEventArgs e)
		{
			// Shared by six buttons: select all, clear all and invert, for document types (bool
			// `van`) and for payment modes (int `van`, 1 or 0).
			if (Object.ReferenceEquals(sender, spbMind))
			{
				// Detaching and reattaching `ItemsSource` makes the list regenerate its items so
				// the changed `van` flags are shown.
				scbBiztip.ItemsSource = null;
				foreach (var m in alapadatok.rogzbiztips)
				{
					m.van = true;
				}
				scbBiztip.ItemsSource = alapadatok.rogzbiztips;

				scbBiztip.UpdateLayout();

			}

			if (Object.ReferenceEquals(sender, spbVissza))
			{
				scbBiztip.ItemsSource = null;
				foreach (var m in alapadatok.rogzbiztips)
				{
					m.van = false;
				}
				scbBiztip.ItemsSource = alapadatok.rogzbiztips;
				scbBiztip.UpdateLayout();
			}

			if (Object.ReferenceEquals(sender, spbFordit))
			{
				scbBiztip.ItemsSource = null;
				foreach (var m in alapadatok.rogzbiztips)
				{
					m.van = !m.van;
				}
				scbBiztip.ItemsSource = alapadatok.rogzbiztips;
				scbBiztip.UpdateLayout();
			}



			if (Object.ReferenceEquals(sender, spfMind))
			{
				scbFizmod.ItemsSource = null;
				foreach (var m in alapadatok.rogzfizmods)
				{
					m.van = 1;
				}
				scbFizmod.ItemsSource = alapadatok.rogzfizmods;
				scbFizmod.UpdateLayout();

			}

			if (Object.ReferenceEquals(sender, spfVissza))
			{
				scbFizmod.ItemsSource = null;
				foreach (var m in alapadatok.rogzfizmods)
				{
					m.van = 0;
				}
				scbFizmod.ItemsSource = alapadatok.rogzfizmods;
				scbFizmod.UpdateLayout();
			}

			if (Object.ReferenceEquals(sender, spfFordit))
			{
				scbFizmod.ItemsSource = null;
				foreach (var m in alapadatok.rogzfizmods)
				{
					// Inverts the int flag, so any value other than 1 becomes 1.
					if (m.van == 1)
						m.van = 0;
					else
						m.van = 1;
				}
				scbFizmod.ItemsSource = alapadatok.rogzfizmods;
				scbFizmod.UpdateLayout();
			}

		}


		//******************************************************************
		private void CheckBox_Click(object sender, RoutedEventArgs e)
		{
			// The checkbox content must be the numeric type id as text, or `Convert.ToInt32`
			// throws; every document type with that id is updated.
			var tid = Convert.ToInt32(((CheckBox)sender).Content.ToString().Trim());
			foreach (var m in alapadatok.rogzbiztips)
			{
				if (m.biztipid == tid)
					m.van = Convert.ToBoolean(((CheckBox)sender).IsChecked);
			}
			scbBiztip.ItemsSource = null;
			scbBiztip.ItemsSource = alapadatok.rogzbiztips;
			scbBiztip.UpdateLayout();
		}

		//******************************************************************
		private void CheckBox_Click_1(object sender, RoutedEventArgs e)
		{
			var tid = Convert.ToInt32(((CheckBox)sender).Content.ToString().Trim());
			foreach (var m in alapadatok.rogzfizmods)
			{
				// Payment-mode checkboxes are matched by `kkod`, and the checked state is stored
				// as 1 or 0.
				if (m.kkod == tid)
					m.van = Convert.ToInt32(((CheckBox)sender).IsChecked);
			}
			scbFizmod.ItemsSource = null;
			scbFizmod.ItemsSource = alapadatok.rogzfizmods;
			scbFizmod.UpdateLayout();
		}



		//******************************************************************
		private void btnPartKijel_Click(object sender, RoutedEventArgs e)
		{
			// Shared by both selection buttons; each opens a modal dialog with the current list
			// code, and `ShowDialog` blocks until it closes.
			if (Object.ReferenceEquals(sender, btnPartKijel))
			{
				partnerkijelolPopup dlg = new partnerkijelolPopup();
				dlg.txtTitle.Text = RejtettSzovegek.Szoveg(79920);	//"Partnerek kijelölése";
				dlg.listakod = listakod;
				dlg.Owner = this;
				dlg.ShowDialog();
			}
			if (Object.ReferenceEquals(sender, btnCikkKijel))
			{
				cikkkijelolPopup dlg = new cikkkijelolPopup();
				dlg.txtTitle.Text = RejtettSzovegek.Szoveg(79766);	//"Cikkek kijelölése";

				dlg.listakod = listakod;
				dlg.Owner = this;

				dlg.ShowDialog();
			}
		}


		//*********************************************
		private void Controlbol(ref Listaparams par)
		{
			par.bizmegj = chbBizMegj.IsChecked == true ? true : false;
			par.biznomegj = chbBizNemMegj.IsChecked == true ? true : false;


			string s1 = string.Empty;
			string s2 = string.Empty;
			foreach (var m in alapadatok.rogzbiztips)
			{
				if (m.van)
				{
					s1 += m.biztipid.ToString() + RejtettSzovegek.Szoveg(19566);//","
					s2 += m.nev + RejtettSzovegek.Szoveg(19566);//","
				}
			}
			// Joins the checked ids with a separator and drops the trailing one: ids 2 and 5 give
			// "2,5," and then "2,5"; with none checked the value stays empty, which
			// `btnLista_Click` rejects.
			if (s1.Length > 1) s1 = s1.Substring(0, s1.Length - 1);
			par.biztips = s1;
			if (s2.Length > 1) s2 = s2.Substring(0, s2.Length - 1);
			par.biznevek = s2;


			// Assumes each picker has a selection; a null `SelectedItem` makes the member access
			// throw.
			par.cikkcsopid = (CikkCsopid.SelectedItem as tcsoptip).tcstipid;
			par.tcsopnev = (CikkCsopid.SelectedItem as tcsoptip).tcsnev;
			par.datumig = Convert.ToDateTime(Datumig.SelectedDate);
			par.datumtol = Convert.ToDateTime(Datumtol.SelectedDate);


			// 1 for the `rbTeljdat` date, 2 for the `rbfizhat` date, otherwise 0.
			par.datumtip = rbTeljdat.IsChecked == true ? 1 : rbfizhat.IsChecked == true ? 2 : 0;

			// Shifts the combo index down by one, so the first entry gives -1 and the second gives
			// 0.
			par.eutip = eutipCombo.SelectedIndex - 1;

			s1 = string.Empty;
			s2 = string.Empty;
			foreach (var m in alapadatok.rogzfizmods)
			{
				if (m.van == 1)
				{
					s1 += m.fz.fizmodid.ToString() + RejtettSzovegek.Szoveg(19566);//","
					s2 += m.cbnev + RejtettSzovegek.Szoveg(19566);//","
				}
			}
			if (s1.Length > 1) s1 = s1.Substring(0, s1.Length - 1);
			par.fizmods = s1;
			if (s2.Length > 1) s2 = s2.Substring(0, s2.Length - 1);
			par.fiznevek = s2;

			par.gyariszam = gyariszam.Text;


			par.kivcikk = rbKivCikk.IsChecked == true ? true : false;
			par.kivpartner = rbKivPartner.IsChecked == true ? true : false;
			if (VevOrSzall)
				par.listakod = 303;	//Vevőkártya forgalmi lista
			else
				par.listakod = 304;	//Szállítókártya forgalmi lista



			// If neither output option is checked, `output` keeps its value from the previous
			// request.
			if (pdf.IsChecked == true)
				par.output = 0;
			if (excel.IsChecked == true)
				par.output = 1;

			par.pcsopid = (CsopID.SelectedItem as pcsoptip).pcstipid;
			par.pcsopnev = (CsopID.SelectedItem as pcsoptip).pcsnev;
			par.raktar = (raktar.SelectedItem as raktar).raktid;
			par.raktartip = raktar.SelectedIndex;
			par.reszletes = chbReszletes.IsChecked == true ? true : false;
			par.sorrend = rgSorrend.SelectedIndex;
			par.sztorno = chbStorno.IsChecked == true ? true : false;
			par.tetelmegj = chbTetelMegj.IsChecked == true ? true : false;
			par.vevokartya = Vevokartya.Text;
			par.pdfoldaltip = rbFekvo.IsChecked == true ? 1 : 0;//'FEKVŐ';
			if (excel.IsChecked == true)
				par.output = 1;//'EXCEL';

			par.pdffont = betutipcombo.SelectedIndex;

			// Only values 1 to 4 set a name; any other value leaves `eutipnev` as it was.
			switch (par.eutip)
			{
				case 1:
					par.eutipnev = RejtettSzovegek.Szoveg(83732);	//'saját cég'
					break;
				case 2:
					par.eutipnev = RejtettSzovegek.Szoveg(83776);	//'EU-ba fizető magán'
					break;
				case 3:
					par.eutipnev = RejtettSzovegek.Szoveg(83838);	//'EU-tól kapó magán'
					break;
				case 4:
					par.eutipnev = RejtettSzovegek.Szoveg(83916);	//'saját alanyi adóalany'
					break;
				default:
					break;
			}
			par.netto = chbNetto.IsChecked == true ? true : false;
			par.hivatkozottbizonylatis = chbHivbiz.IsChecked == true ? true : false;
			par.gyariszamis = chbGyariszam.IsChecked == true ? true : false;
			// Reads the currency name from the selected `devizatipdispl` wrapper.
			par.devizatip = ((devizatipdispl)cbDeviza.SelectedItem).dt.devrovnev;
		}



		//*********************************************
		private void btnLista_Click(object sender, RoutedEventArgs e)
		{
			Controlbol(ref par);
			// At least one document type must be checked before any query runs.
			if (string.IsNullOrEmpty(par.biztips))
			{
				MessageBox.Show(RejtettSzovegek.Szoveg(80928));	//"Kell legyen legalább egy bizonylattipus kijelölve!");
			}
			else
			{
				Controlsenable(false);
				// Shared by the list button and `ImageButton1`; the latter replaces the list code
				// with the rounding constant and calls a different query.
				if (Object.ReferenceEquals(sender, btnLista))
					dbclient_VevoszalllistaCompleted(dbclient.Vevoszalllista(ref par));
				if (Object.ReferenceEquals(sender, ImageButton1))
				{
					par.listakod = torzsadatok.KEREKITESIELTERES;
					dbclient_VevoszalllistaCompleted(dbclient.Kerekiteslista(ref par));
				}
			}
		}

		//*********************************************
		private void dbclient_VevoszalllistaCompleted(Boolean Result)
		{
			// Undoes the disabled state set before the query, whether or not the call succeeded.
			Mouse.OverrideCursor = null;
			Controlsenable(true);
			if (Result)
			{
				bizonylatnyomtatas();
			}
			else
			{
				MessageBox.Show(RejtettSzovegek.Szoveg(60120));	//"Nem sikerült lekérdezni az adatokat...");
			}
		}


		//***********************************************************************
		private void bizonylatnyomtatas()
		{
			if (pdf.IsChecked == true)
			{
				// Opens the file named by `par.pdffilename`, read after the query call that
				// receives `par` by ref.
				prgvar.PdfView(par.pdffilename, false, PdfReportViewWindow.pdfreportpages.Csakutobbioldalra);
			}

			if (excel.IsChecked == true)
			{
				// The Excel option opens the same file name through the CSV viewer.
				prgvar.CsvView(par.pdffilename);
			}

		}


		//******************************************************
		private bool OnForgengDialogClosed(object sender)
		{
			return true;
		}

		//******************************************************
		private void scbBiztip_Loaded(object sender, RoutedEventArgs e)
		{
			scbBiztip.UpdateLayout();
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			// Gives focus back to the main window once this report window closes.
			Application.Current.MainWindow.Focus();
		}




	}
}
