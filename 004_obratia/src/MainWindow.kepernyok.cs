using System;
using System.Windows;
using System.Windows.Controls;

namespace obratia
{
    public partial class MainWindow
    {
        /// <summary>The program's own screens in the main menu, before the plug-ins.</summary>
        partial void KepernyoMenu()
        {
            MenuItem biz = new MenuItem { Header = "Bizonylatok" };
            Menupont(biz, "Kimenő bizonylat", () => new vbiz(true));
            Menupont(biz, "Bejövő bizonylat", () => new vbiz(false));
            MenuItem torzs = new MenuItem { Header = "Törzsadatok" };
            Menupont(torzs, "Új partner", () => new partnerPopup());
            Menupont(torzs, "NAV egység hozzárendelés", () => new navkeszletkonvert());
            Menupont(torzs, "Jelszó módosítása", () => new parameterek.jelszomodi());
            Menumuvelet(torzs, "Új fizetési mód", UjFizmod);
            Menumuvelet(torzs, "Új felhasználó", UjFelhasznalo);
            Menumuvelet(torzs, "Év nyitása", EvNyitas);
            MenuItem listak = new MenuItem { Header = "Listák" };
            Menupont(listak, "Vevői összesített forgalmi lista", () => new vevoszallreport(true));
            Menupont(listak, "Szállítói összesített forgalmi lista", () => new vevoszallreport(false));
            Menupont(listak, "Termék forgalmi lista", () => new forgasreport());
            Menupont(listak, "Kértéklista", () => new kertekreport());
            Menupont(listak, "Leltár lista", () => new leltarreport());
            Menupont(listak, "Számlák XML exportja", () => new navxmlform());
            MenuItem crm = new MenuItem { Header = "CRM" };
            crm.Click += (s, e) => Megnyit(() => new crm.crmtree());
            FoMenu.Items.Insert(0, crm);
            FoMenu.Items.Insert(0, listak);
            FoMenu.Items.Insert(0, torzs);
            FoMenu.Items.Insert(0, biz);
        }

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
            if (new torzsadatok().FizmodUj(f) <= 0) MessageBox.Show("A fizetési mód rögzítése nem sikerült!");
        }

        /// <summary>UserPopup for a new user: the group list is the caller's, the user is stored with UserMuv.</summary>
        void UjFelhasznalo()
        {
            torzsadatok dbclient = new torzsadatok();
            parameterek.UserPopup dlg = new parameterek.UserPopup();
            dlg.cb_jogkor.ItemsSource = dbclient.GaetAllUsergroup();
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
            u.krusergroupid = dlg.cb_jogkor.SelectedItem is krusergroup g ? g.krusergroupid : 0;
            string up = "<profil/>";
            obratiacommon.strproc.SetStringParam(ref up, "CsakCsakRaktar", dlg.CsakCsakRaktar);
            u.userprofile = up;
            if (dbclient.UserMuv(u, 0) <= 0) MessageBox.Show("A felhasználó rögzítése nem sikerült!");
        }

        /// <summary>evnyitPopup: opens the document numbering of the year typed in (Evnyitas).</summary>
        void EvNyitas()
        {
            evnyitPopup dlg = new evnyitPopup();
            dlg.Ev = DateTime.Today.Year;
            dlg.Owner = this;
            if (dlg.ShowDialog() != true) return;
            short r = new torzsadatok().Evnyitas(dlg.Ev);
            if (r == 1) MessageBox.Show("Ez az év már nyitva van!");
            if (r == 2) MessageBox.Show("Az évek csak sorban nyithatók!");
            if (r < 0) MessageBox.Show("Az év nyitása nem sikerült!");
        }

        // Dialogs close through DialogResult, so every screen opens modal over the main window.
        void Megnyit(Func<Window> ablak)
        {
            Window w = ablak();
            w.Owner = this;
            w.ShowDialog();
        }
    }
}
