/*
 * Two editors list CRM meta records in a DataGrid filled from a torzsadatok instance: the
 * UserControl lists every meta type, and the Window lists object meta records filtered by its
 * crmtipusid. Each fills the grid on Loaded and opens a modal popup owned by the main window to
 * create or modify a record. When the popup returns true, the affected id goes into aktid and the
 * grid is reloaded, so that row is selected and scrolled into view. Delete asks for OK/Cancel,
 * shows a message on a nonzero result, and otherwise resets aktid to 0 so the first row is
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;

namespace obratia.crm
{
    public partial class crmmetaszerkeszt : UserControl
    {
        /// <summary>
        /// Id of the row to reselect on the next reload; 0 means no preference, and the first row
        /// is selected.
        /// </summary>
        int aktid = 0;
        /// <summary>
        /// One data-access instance per control, used both to list and to delete records.
        /// </summary>
        torzsadatok dbc = new torzsadatok();

        public crmmetaszerkeszt()
        {
            InitializeComponent();
            // The grid is filled when the control is loaded, not in the constructor.
            this.Loaded += new RoutedEventHandler(crmmetaszerkeszt_Loaded);
        }

        void crmmetaszerkeszt_Loaded(object sender, RoutedEventArgs e)
        {
            DataGrid_feltoltese();
        }

        private void DataGrid_feltoltese()
        {
            // The code below casts ItemsSource to List<crmmetatipusdisplay>, so the returned
            // collection must be exactly that list type.
            dgItems.ItemsSource = dbc.GetAllCrmMetatipus();

            // An empty list leaves the selection untouched.
            if ((dgItems.ItemsSource as List<crmmetatipusdisplay>).Count() > 0)
            {
                if (aktid != 0)
                {
                    // Find returns the first match or null. For example, aktid 5 selects the row
                    // whose metatipusid is 5; if no row has that id, the else branch picks index
                    // 0.
                    crmmetatipusdisplay t = (dgItems.ItemsSource as List<crmmetatipusdisplay>).Find(x => x.metatipusid == aktid);
                    if (t != null)
                    {
                        dgItems.SelectedItem = t;
                        // The layout is updated before scrolling so the new selection has been
                        // laid out. ScrollIntoView uses Columns[0], so the grid needs at least one
                        // column.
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

        private void btn_uj_Click(object sender, RoutedEventArgs e)
        {
            crmmetatipuspopup ablak = new crmmetatipuspopup();
            ablak.Owner = Application.Current.MainWindow;
            ablak.txtTitle.Text = "CRM meta típus létrehozása";

            ablak.ShowDialog();
            // The popup sets metatipusid to the id of the created record, which is read back here
            // as the row to reselect.
            if (ablak.DialogResult == true)
            {
                aktid = ablak.metatipusid;
                DataGrid_feltoltese();
            }
        }

        private void btn_modi_Click(object sender, RoutedEventArgs e)
        {
            crmmetatipusdisplay selected = dgItems.SelectedItem as crmmetatipusdisplay;
            if (selected == null)
                return;

            crmmetatipuspopup ablak = new crmmetatipuspopup();
            ablak.Owner = Application.Current.MainWindow;
            ablak.txtTitle.Text = "CRM meta típus módosítása";
            // Setting the id tells the popup which record to edit; the create path leaves it at
            // its default.
            ablak.metatipusid = selected.metatipusid;
            ablak.ShowDialog();
            if (ablak.DialogResult == true)
            {
                // Keeps the edited row selected after the reload.
                aktid = selected.metatipusid;
                DataGrid_feltoltese();
            }

        }

        private void btn_del_Click(object sender, RoutedEventArgs e)
        {
            crmmetatipusdisplay selected = dgItems.SelectedItem as crmmetatipusdisplay;
            if (selected == null)
                return;

            if (MessageBox.Show("Biztos hogy törli?", "Rekord törlése", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // A nonzero return means the delete was refused; the grid is then not reloaded.
                short ret = dbc.MetatipusDelete(selected.metatipusid);

                if (ret != 0)
                    MessageBox.Show("A típus nem törölhető mert valamely Objektum használta. A be nem tartott Objektum kapcsolatok esetén meghiuúsulhat");
                else
                {
                    // The deleted id no longer exists, so the first row is selected instead.
                    aktid = 0;
                    DataGrid_feltoltese();
                }
            }
        }
    }

    public partial class crmmetaszerkeszt_object : Window
    {
        /// <summary>
        /// Must be set before the window loads: it filters the listed rows and is passed to every
        /// popup.
        /// </summary>
        public short crmtipusid = 0;
        int aktid = 0;
        torzsadatok dbc = new torzsadatok();

        public crmmetaszerkeszt_object()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(crmmetaszerkeszt_object_Loaded);
        }

        void crmmetaszerkeszt_object_Loaded(object sender, RoutedEventArgs e)
        {
            DataGrid_feltoltese();
        }

        private void DataGrid_feltoltese()
        {
            // As in the other class, ItemsSource must be a List<crmobjectmetatipusdisplay> for the
            // cast below to succeed.
            dgItems.ItemsSource = dbc.GetAllCrmObjectMetatipus(crmtipusid);

            if ((dgItems.ItemsSource as List<crmobjectmetatipusdisplay>).Count() > 0)
            {
                if (aktid != 0)
                {
                    // Rows are matched by metaid, not by crmtipusid.
                    crmobjectmetatipusdisplay t = (dgItems.ItemsSource as List<crmobjectmetatipusdisplay>).Find(x => x.metaid == aktid);
                    if (t != null)
                    {
                        dgItems.SelectedItem = t;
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

        private void btn_uj_Click(object sender, RoutedEventArgs e)
        {
            crmmetatipuspopup_object ablak = new crmmetatipuspopup_object();
            ablak.Owner = Application.Current.MainWindow;
            ablak.txtTitle.Text = "CRM meta mező létrehozása";
            // New records are created under the same crmtipusid this window lists.
            ablak.crmtipusid = crmtipusid;

            ablak.ShowDialog();
            if (ablak.DialogResult == true)
            {
                // The popup's metaid is read back as the id of the new record to reselect.
                aktid = ablak.metaid;
                DataGrid_feltoltese();
            }

        }

        private void btn_modi_Click(object sender, RoutedEventArgs e)
        {
            crmobjectmetatipusdisplay selected = dgItems.SelectedItem as crmobjectmetatipusdisplay;
            if (selected == null)
                return;

            crmmetatipuspopup_object ablak = new crmmetatipuspopup_object();
            ablak.Owner = Application.Current.MainWindow;
            ablak.txtTitle.Text = "CRM meta típus módosítása";
            // Both ids are passed, so the popup edits this record within the current crmtipusid.
            ablak.metaid = selected.metaid;
            ablak.crmtipusid = crmtipusid;
            ablak.ShowDialog();
            if (ablak.DialogResult == true)
            {
                aktid = selected.metaid;
                DataGrid_feltoltese();
            }

        }

        private void btn_del_Click(object sender, RoutedEventArgs e)
        {
            crmobjectmetatipusdisplay selected = dgItems.SelectedItem as crmobjectmetatipusdisplay;
            if (selected == null)
                return;

            if (MessageBox.Show("Biztos hogy törli?", "Rekord törlése", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // Same rule as the type delete: nonzero means the record stays and only a message
                // is shown.
                short ret = dbc.ObjectMetaDelete(selected.metaid);

                if (ret != 0)
                    MessageBox.Show("A típus nem törölhető mert valamely Objektum használta. A be nem tartott Objektum kapcsolatok esetén meghiuúsulhat");
                else
                {
                    // Clearing aktid makes the reload select the first remaining row.
                    aktid = 0;
                    DataGrid_feltoltese();
                }
            }
        }
    }    
}
