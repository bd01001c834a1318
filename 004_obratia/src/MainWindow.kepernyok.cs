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
            MenuItem mi = new MenuItem { Header = felirat };
            mi.Click += (s, e) => Megnyit(ablak);
            szulo.Items.Add(mi);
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
