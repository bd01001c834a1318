/*
 * Embeds a data grid of CRM objects chosen by type, search id and parent id, which the host sets
 * through public fields before the control loads. After each fill it reselects the record in
 * crmid, or falls back to the first row. It then shows or hides the new-item controls by szint and
 * the type selector by fo. Row actions open the edit dialog, a create dialog for a child of the
 * selected row, or a crm_algrid window that browses the row's descendants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace obratia.crm
{
    /// <summary>
    /// Interaction logic for crm_fogrid.xaml
    /// </summary>
    public partial class crm_fogrid : UserControl
    {
        torzsadatok dbc;

        public int crmtipusid;
        public System.Guid crmid;
        public System.Guid parent_guid;
        /// <summary>
        /// Nesting depth of this grid: the new-item controls show only below 3, so at szint 2 they
        /// are visible and at 3 they hide.
        /// </summary>
        public int szint;
        public int keresesid;
        public bool fo;

        public crm_fogrid()
        {
            dbc = new torzsadatok();
            crmtipusid = 0;
            szint = 0;
            keresesid = 0;
            fo = false;
            InitializeComponent();
            // Filling waits for Loaded so the values the host assigns after construction are used.
            Loaded += new RoutedEventHandler(crm_fogrid_Loaded);

        }

        void crm_fogrid_Loaded(object sender, RoutedEventArgs e)
        {
            GridFeltolt();
        }

        void GridFeltolt()
        {
            // Unlike crm_algrid, the parent comes straight from parent_guid, so the host must set
            // it.
            List<CrmobjectDisplay> lista = dbc.GetCrmObjects((short)crmtipusid, keresesid, parent_guid);
            dgItems.ItemsSource = lista;
            if (lista.Count() > 0)
            {
                if (crmid != Guid.Empty)
                {
                    CrmobjectDisplay x = lista.Where(y => y.crmid == crmid).FirstOrDefault();
                    if (x != null)
                    {
                        dgItems.SelectedItem = x;
                        dgItems.UpdateLayout();
                        // Layout is updated before scrolling so the selected row can be brought
                        // into view; Columns[0] assumes at least one column.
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

            ujcrm.Visibility = prgvar.BooleanToVisibility(szint < 3);
            crmelemek.Visibility = ujcrm.Visibility;
            crmtipus.Visibility = prgvar.BooleanToVisibility(!fo);
        }

        private void btn_modi_Click(object sender, RoutedEventArgs e)
        {
            CrmobjectDisplay x = dgItems.SelectedItem as CrmobjectDisplay;
            if (x == null) return;
            crmobject_newormodi win = new crmobject_newormodi();
            win.Owner = System.Windows.Application.Current.MainWindow;
            win.crmtipusid = x.crmtipusid;
            win.self = x.crmid;
            win.ShowDialog();
            if (win.DialogResult == true)
            {
                // Storing the returned id makes the refill select the saved record.
                crmid = win.self;
                GridFeltolt();
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            CrmobjectDisplay x = dgItems.SelectedItem as CrmobjectDisplay;
            if (x == null) return;
            // Tag carries the type number of the new child; for type 2 the selected row is also
            // recorded as parent project.
            int t = int.Parse((sender as Hyperlink).Tag.ToString());
            crmobject_newormodi win = new crmobject_newormodi();
            win.Owner = System.Windows.Application.Current.MainWindow;
            win.crmtipusid = t;
            win.parent = x.crmid;
            win.LastPartner = x.partnerid;
            if (t == 2)
                win.parent_project = x.crmid;
            win.ShowDialog();
            if (win.DialogResult == true)
            {
                crmid = win.self;
                GridFeltolt();
            }
        }

        /// <summary>
        /// Clears each choice right away, so the same entry can be picked again and raise the event
        /// again.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (sender as ComboBox).SelectedItem = null;
        }

        private void Hyperlink_Click_1(object sender, RoutedEventArgs e)
        {
            CrmobjectDisplay x = dgItems.SelectedItem as CrmobjectDisplay;
            if (x == null) return;
            // Opens the drill-down window with the selected row as root and only stack entry;
            // crm_algrid derives its parent from that entry. Its hivo stays 1, so its root
            // breadcrumb does not close it, and this grid is not refilled after it closes.
            crm_algrid win = new crm_algrid();
            win.Owner = System.Windows.Application.Current.MainWindow;
            win.crmtipusid = crmtipusid;
            win.keresesid = 0;
            win.root = x;
            win.verem.Add(x);
            win.parent_guid = x.crmid;
            win.ShowDialog();
        }


    }
}
