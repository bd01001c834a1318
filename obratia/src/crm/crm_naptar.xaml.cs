/*
 * A WPF user control that lists CRM items for a calendar view, filtered by a responsible user, a
 * status and a start date. On load it fills the user and status combo boxes, each with a leading
 * "all" entry, and sets the date to today. The list button queries the data store and selects a
 * row, preferring the item whose id is held in crmid. The edit button opens a modal editor and,
 * after a save, sets crmid, relists and clears it again. The hyperlink opens a chain view built
 * from the selected item's chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using obratiacommon;

namespace obratia.crm
{
    public partial class crm_naptar : UserControl
    {
        /// <summary>
        /// Data access object created once in the constructor and shared by every handler below.
        /// </summary>
        private torzsadatok dbc;

        /// <summary>
        /// When not Guid.Empty during a list refresh, the row with this id is selected instead of
        /// the first row.
        /// </summary>
        public Guid crmid;

        public crm_naptar()
        {
            dbc = new torzsadatok();

            InitializeComponent();

            // Combo boxes and the date are filled on Loaded, after InitializeComponent has created
            // the named controls.
            Loaded += crm_naptar_Loaded;
        }

        void crm_naptar_Loaded(object sender, RoutedEventArgs e)
        {
            List<kruser> u_all = dbc.GetAllUser();
            kruser o_fu = new kruser();
            o_fu.kruserid = 0;
            o_fu.krusernev = "*** ÖSSZES ***";   
            // Placed at index 0 with id 0 so the "all" entry is shown first.
            u_all.Insert(0, o_fu);
            cb_felelos.ItemsSource = u_all;
            cb_felelos.DisplayMemberPath = "krusernev";
            cb_felelos.SelectedValuePath = "kruserid";
            // Starts filtered to the current user.
            cb_felelos.SelectedValue = prgvar.Aktuseradat.kruserid;

            List<CrmObjectStatusItem> fgl_statusok = new List<CrmObjectStatusItem>();
            // Key 100 is the "all" entry, kept apart from the status keys 0 to 3.
            fgl_statusok.Add(new CrmObjectStatusItem() { Value = "*** ÖSSZES ***", Key = 100 });
            
            fgl_statusok.Add(new CrmObjectStatusItem() { Value = strproc.GetCRMStatuszString(0), Key = 0 });
            fgl_statusok.Add(new CrmObjectStatusItem() { Value = strproc.GetCRMStatuszString(1), Key = 1 });
            fgl_statusok.Add(new CrmObjectStatusItem() { Value = strproc.GetCRMStatuszString(2), Key = 2 });
            fgl_statusok.Add(new CrmObjectStatusItem() { Value = strproc.GetCRMStatuszString(3), Key = 3 });

            cb_status.ItemsSource = fgl_statusok;
            cb_status.DisplayMemberPath = "Value";
            cb_status.SelectedValuePath = "Key";
            // Starts filtered to status 2.
            cb_status.SelectedValue = 2;

            nap.SelectedDate = DateTime.Today;
            nap.DisplayDate = DateTime.Today;
        }

        private void btn_lista_Click(object sender, RoutedEventArgs e)
        {
            Listaparams lp = new Listaparams();
            // With no date picked, the query starts from today.
            lp.datumtol = nap.SelectedDate ?? DateTime.Today;
            lp.kruserid = (Int32)cb_felelos.SelectedValue;
            lp.eutip = Convert.ToInt32(cb_status.SelectedValue);
            List<CrmobjectDisplay> l_opp = dbc.GetCrmObjectsNaptar(lp);

            dgItems.ItemsSource = l_opp;

            //ez ahhoz kell hogy ha módosítás után visszatérünk a listához akkor a szerkesztett elem pozicionálódjon (és kiválasztódjon)
            if (l_opp.Count() > 0)
            {
                // Example: if crmid matches the third returned row, that row is selected; if it
                // matches none, or is empty, the first row is selected.
                if (this.crmid != Guid.Empty)
                {
                    CrmobjectDisplay o_row = l_opp.Where(x => x.crmid == this.crmid).FirstOrDefault();
                    if (o_row != null)
                    {
                        dgItems.SelectedItem = o_row;
                        // Lays out the grid before ScrollIntoView so the selected row can be
                        // brought into view.
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                    }
                    else
                    {
                        dgItems.SelectedIndex = 0;
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                    }
                }
                else
                {
                    dgItems.SelectedIndex = 0;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }

        }

        private void btn_modi_Click(object sender, RoutedEventArgs e)
        {
            CrmobjectDisplay o_crmod = dgItems.SelectedItem as CrmobjectDisplay;
            if (o_crmod == null) return;

            crmobject_newormodi newedit = new crmobject_newormodi();
            newedit.Owner = Application.Current.MainWindow;
            newedit.crmtipusid = o_crmod.crmtipusid;
            newedit.self = o_crmod.crmid;
            newedit.ShowDialog();

            //ha mentés történt akkor frissítsük a listát és pozicionáljunk is rá
            if (newedit.DialogResult == true)
            {
                // Lets the refresh reselect the saved item.
                this.crmid = newedit.self;
                // The handler ignores its arguments, so passing nulls is enough here.
                btn_lista_Click(null, null);
                // Cleared so later list clicks fall back to the first row.
                this.crmid = Guid.Empty;
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            CrmobjectDisplay o_crmod = dgItems.SelectedItem as CrmobjectDisplay;
            if (o_crmod == null) return;

            //lekérjük a láncolatot
            crm_algrid crmlista = new crm_algrid();
            crmlista.Owner = Application.Current.MainWindow;
            crmlista.crmtipusid = o_crmod.crmtipusid;
            crmlista.keresesid = 0;
            List<CrmobjectDisplay> l_chainitem = dbc.GetChain(o_crmod);

            // A chain of one item is kept whole; any longer chain loses its last item before
            // being pushed onto verem.
            if (l_chainitem.Count() > 1)
            {
                l_chainitem.Remove(l_chainitem.Last());
            }

            // Example: a chain of three items puts its first two onto verem.
            foreach (var cs in l_chainitem)
            {
                crmlista.verem.Add(cs);
            }
            // Null when the chain is empty.
            crmlista.root = l_chainitem.FirstOrDefault();
            crmlista.hivo = 1;
            crmlista.parent_guid = o_crmod.crmid;
            crmlista.ShowDialog();
        }

    }
}
