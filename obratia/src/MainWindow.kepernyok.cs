/*
 * Builds the program's own part of the main menu and the handlers behind it. KepernyoMenu creates
 * four top-level items and inserts them at the front of FoMenu. Menupont turns a window factory
 * into a click that opens the window through Megnyit. Menumuvelet attaches any action, and
 * Listapont adds a PDF/CSV submenu that passes 0 or 1 to a list routine. The handler methods
 * gather dialog input, hand it to a new torzsadatok instance and report failures in message boxes.
 * Every screen opens modally over the main window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace obratia
{
    public partial class MainWindow
    {
        /// <summary>The program's own screens in the main menu, before the plug-ins.</summary>
        partial void KepernyoMenu()
        {
            // Each top-level item is filled with its children first and inserted into FoMenu only
            // at the end.
            MenuItem biz = new MenuItem { Header = "Bizonylatok" };
            // Both entries open the same window; the bool passed is what tells the outgoing and
            // incoming cases apart.
            Menupont(biz, "Kimenő bizonylat", () => new vbiz(true));
            Menupont(biz, "Bejövő bizonylat", () => new vbiz(false));
            MenuItem torzs = new MenuItem { Header = "Törzsadatok" };
            Menupont(torzs, "Új partner", () => new partnerPopup());
            Menupont(torzs, "NAV egység hozzárendelés", () => new navkeszletkonvert());
            Menupont(torzs, "Jelszó módosítása", () => new parameterek.jelszomodi());
            Menumuvelet(torzs, "Új fizetési mód", UjFizmod);
            Menumuvelet(torzs, "Új felhasználó", UjFelhasznalo);
            Menumuvelet(torzs, "Év nyitása", EvNyitas);
            Menumuvelet(torzs, "Termék könyvelési beállításai", TermekKonyveles);
            // A successful upload shows nothing; only a false result from CikkExportWeb produces a
            // message.
            Menumuvelet(torzs, "Termékek feltöltése a webáruházba", () => { if (!new torzsadatok().CikkExportWeb()) MessageBox.Show("A termékek feltöltése nem sikerült!"); });
            MenuItem listak = new MenuItem { Header = "Listák" };
            Menupont(listak, "Vevői összesített forgalmi lista", () => new vevoszallreport(true));
            Menupont(listak, "Szállítói összesített forgalmi lista", () => new vevoszallreport(false));
            Menupont(listak, "Termék forgalmi lista", () => new forgasreport());
            Menupont(listak, "Kértéklista", () => new kertekreport());
            Menupont(listak, "Leltár lista", () => new leltarreport());
            Menupont(listak, "Számlák XML exportja", () => new navxmlform());
            Listapont(listak, "Partner lista", k => PartnerListak(k, false));
            // The label list goes through Menumuvelet rather than Listapont, so it always runs
            // with output 0 and offers no CSV choice.
            Menumuvelet(listak, "Etikett lista", () => PartnerListak(0, true));
            Listapont(listak, "Cikk lista", k => CikkListak(k, false));
            Listapont(listak, "Csomagolóanyag lista", k => CikkListak(k, true));
            MenuItem crm = new MenuItem { Header = "CRM" };
            // CRM gets no child items, so a click on the header itself opens crmtree.
            crm.Click += (s, e) => Megnyit(() => new crm.crmtree());
            // Inserting at index 0 in reverse order leaves FoMenu as Bizonylatok, Törzsadatok,
            // Listák, CRM, followed by whatever it already held.
            FoMenu.Items.Insert(0, crm);
            FoMenu.Items.Insert(0, listak);
            FoMenu.Items.Insert(0, torzs);
            FoMenu.Items.Insert(0, biz);
        }

        /// <summary>
        /// The factory is not called here, so each click builds a fresh window instead of reusing
        /// one.
        /// </summary>
        void Menupont(MenuItem szulo, string felirat, Func<Window> ablak)
        {
            Menumuvelet(szulo, felirat, () => Megnyit(ablak));
        }

        void Menumuvelet(MenuItem szulo, string felirat, Action muvelet)
        {
            MenuItem mi = new MenuItem { Header = felirat };
            mi.Click += (s, e) => muvelet();
            szulo.Items.Add(mi);
        }

        // A list entry with its output as the other list windows offer it: 0 PDF, 1 CSV.
        void Listapont(MenuItem szulo, string felirat, Action<short> lista)
        {
            // The header item has no click handler of its own; only its two children run the list,
            // with 0 for PDF or 1 for CSV.
            MenuItem mi = new MenuItem { Header = felirat };
            Menumuvelet(mi, "PDF", () => lista(0));
            Menumuvelet(mi, "CSV", () => lista(1));
            szulo.Items.Add(mi);
        }

        /// <summary>
        /// partner_lista or etikett_lista (torzsadatok.ListaFuttatas.cs) on the settings of list 301. The
        /// partner list's columns are chosen in plistaadatPopup and stored; the label list takes the
        /// first stored label format. The list shows its file.
        /// </summary>
        void PartnerListak(short output, bool etikett)
        {
            torzsadatok t = new torzsadatok();
            // The stored settings are read first so the column dialog starts from the previous
            // choices.
            PartnerListaParams ppar = t.PartnerListaParamsKiolvas(301);
            if (!etikett)
            {
                plistaadatPopup dlg = new plistaadatPopup { ListaSorrend = ppar.PartnerListaAdat, ListaSorrendt = ppar.PartnerListaAdattelephely, ListaSorrendv = ppar.PartnerListaAdatvevokartya, Owner = this };
                if (dlg.ShowDialog() != true) return;
                ppar.Listarakerulopartneradat = dlg.oszlopok;
                ppar.Listarakerulopartneradatsorrend = dlg.sorrend;
                ppar.Listarakerulotelephelyadat = dlg.oszlopokt;
                ppar.Listarakerulotelephelyadatsorrend = dlg.sorrendt;
                ppar.Listarakerulovevokartyaadat = dlg.oszlopokv;
                ppar.Listarakerulovevokartyaadatsorrend = dlg.sorrendv;
                // The settings are saved and read back, so the column check below runs on the
                // stored lists rather than on the dialog's copy.
                ppar = t.PartnerListaParamsSaveAndKiolvas(ppar);
                // The partner query needs at least one column (Partnerlistasqlosszeallit).
                if (!ppar.PartnerListaAdat.Exists(x => x.b)) { MessageBox.Show("Nincs kiválasztott oszlop!"); return; }
            }
            // sorokszama counts every partner row, and it stays that count when only the selected
            // partners are listed.
            Listaparams par = new Listaparams { listakod = 301, output = output, sorokszama = t.wkdc.partner.Count() };
            // Zero ids are skipped, so the first stored nonzero label id is used; with none,
            // etikettid is 0.
            par.etikettid = ppar.Etikettek.Select(x => x.id).FirstOrDefault(x => x != 0);
            // Cancel abandons the list, No lists every partner, and Yes asks for a selection
            // first.
            MessageBoxResult kiv = MessageBox.Show("Csak a kijelölt partnerek kerüljenek a listára?", "Lista", MessageBoxButton.YesNoCancel);
            if (kiv == MessageBoxResult.Cancel) return;
            if (kiv == MessageBoxResult.Yes)
            {
                partnerkijelolPopup p = new partnerkijelolPopup { listakod = 301, Owner = this };
                p.SetTitle("Partnerek kiválasztása");
                // Closing the selection without confirming abandons the list; kivpartner is set
                // only after a confirmed selection.
                if (p.ShowDialog() != true) return;
                par.kivpartner = true;
            }
            // For the label list the column dialog was skipped, so ppar is exactly what was read
            // for list 301.
            if (etikett) t.etikett_lista(par, ppar); else t.partner_lista(par, ppar);
        }

        /// <summary>
        /// cikk_lista or csomagolo_lista (torzsadatok.ListaFuttatas.cs) on the settings of list 302; the
        /// products ticked in cikkkijelolPopup when asked. The list shows its file.
        /// </summary>
        void CikkListak(short output, bool csomagolo)
        {
            torzsadatok t = new torzsadatok();
            // The product list settings are read for today's date.
            PartnerListaParams ppar = t.CikkListaParamsKiolvas(302, DateTime.Today);
            Listaparams par = new Listaparams { listakod = 302, output = output, sorokszama = t.wkdc.termek.Count() };
            MessageBoxResult kiv = MessageBox.Show("Csak a kijelölt cikkek kerüljenek a listára?", "Lista", MessageBoxButton.YesNoCancel);
            if (kiv == MessageBoxResult.Cancel) return;
            if (kiv == MessageBoxResult.Yes)
            {
                cikkkijelolPopup p = new cikkkijelolPopup { listakod = 302, Owner = this };
                p.SetTitle("Cikkek kiválasztása");
                p.ShowDialog();
                par.kivcikk = true;
            }
            if (csomagolo) t.csomagolo_lista(par, ppar); else t.cikk_lista(par, ppar);
        }

        /// <summary>cikkonyvelPopup for the product selected in cikkkijelolPopup; it loads and saves itself.</summary>
        void TermekKonyveles()
        {
            cikkkijelolPopup p = new cikkkijelolPopup { Owner = this };
            p.SetTitle("Termék kiválasztása");
            p.ShowDialog();
            // The selected grid row is read after the dialog closes; if nothing is selected or the
            // row is not a CikkKijelolDisplay, no window opens.
            CikkKijelolDisplay c = p.dgItems.SelectedItem as CikkKijelolDisplay;
            if (c != null) Megnyit(() => new cikkonyvelPopup { termekid = c.termekid });
        }

        /// <summary>FizmodPopup with fizmodid 0: the payment mode typed in is stored as a new one.</summary>
        void UjFizmod()
        {
            FizmodPopup dlg = new FizmodPopup();
            dlg.Owner = this;
            if (dlg.ShowDialog() != true) return;
            fizmod f = new fizmod();
            f.fiznev = dlg.tb_bnev.Text;
            f.fiztipus = dlg.fizmodtip;
            f.kozlemeny = dlg.tb_kozlemeny.Text;
            f.atutalasnap = Convert.ToInt16(dlg.ntb_nap.Value);
            f.fizbelsonev = dlg.tb_nev.Text;
            f.faktorbank = dlg.tb_bank.Text;
            // FizmodUj's result is treated as failed when it is 0 or negative; success shows
            // nothing.
            if (new torzsadatok().FizmodUj(f) <= 0) MessageBox.Show("A fizetési mód rögzítése nem sikerült!");
        }

        /// <summary>UserPopup for a new user: the group list is the caller's, the user is stored with UserMuv.</summary>
        void UjFelhasznalo()
        {
            torzsadatok dbclient = new torzsadatok();
            parameterek.UserPopup dlg = new parameterek.UserPopup();
            // The groups are loaded fresh and the first one is preselected, so a group is chosen
            // unless the user changes it.
            dlg.cb_jogkor.ItemsSource = dbclient.GetAllUsergroup();
            dlg.cb_jogkor.DisplayMemberPath = "ugnev";
            dlg.cb_jogkor.SelectedIndex = 0;
            dlg.Owner = this;
            if (dlg.ShowDialog() != true) return;
            kruser u = new kruser();
            u.krusernev = dlg.tb_nev.Text;
            u.accnev = dlg.tb_usernev.Text;
            // An empty password is stored as null: the login looks for such a user with jelszo null.
            u.jelszo = dlg.tb_pass1.Password == string.Empty ? null : dlg.tb_pass1.Password;
            u.email = dlg.tb_email.Text;
            u.mobilszam = dlg.tb_sms.Text;
            u.biztszint = dlg.sec;
            u.ervveg = dlg.dp_devdat.SelectedDate;
            // If the selected item is not a krusergroup, for example when nothing is selected, the
            // group id stored is 0.
            u.krusergroupid = dlg.cb_jogkor.SelectedItem is krusergroup g ? g.krusergroupid : 0;
            // The profile starts as an empty XML root, and SetStringParam receives it by ref, so
            // up may be replaced by a new string holding the CsakCsakRaktar setting.
            string up = "<profil/>";
            obratiacommon.strproc.SetStringParam(ref up, "CsakCsakRaktar", dlg.CsakCsakRaktar);
            u.userprofile = up;
            if (dbclient.UserMuv(u, 0) <= 0) MessageBox.Show("A felhasználó rögzítése nem sikerült!");
        }

        /// <summary>evnyitPopup: opens the document numbering of the year typed in (Evnyitas).</summary>
        void EvNyitas()
        {
            evnyitPopup dlg = new evnyitPopup();
            // The dialog is prefilled with the current year.
            dlg.Ev = DateTime.Today.Year;
            dlg.Owner = this;
            if (dlg.ShowDialog() != true) return;
            // Evnyitas reports its outcome in r: 1 means the year is already open, 2 means it is
            // out of order, and a negative value means failure; any other value, such as 0, shows
            // no message.
            short r = new torzsadatok().Evnyitas(dlg.Ev);
            if (r == 1) MessageBox.Show("Ez az év már nyitva van!");
            if (r == 2) MessageBox.Show("Az évek csak sorban nyithatók!");
            if (r < 0) MessageBox.Show("Az év nyitása nem sikerült!");
        }

        // Dialogs close through DialogResult, so every screen opens modal over the main window.
        void Megnyit(Func<Window> ablak)
        {
            // The factory runs only here, so the window is constructed when the handler fires
            // rather than when the menu is built.
            Window w = ablak();
            w.Owner = this;
            // ShowDialog blocks until the window closes, and the main window cannot be used in the
            // meantime.
            w.ShowDialog();
        }
    }
}
