/*
 * Shows a window that browses CRM objects level by level. verem works as a breadcrumb stack, and
 * its last entry is the parent whose children fill the data grid. Callers set the public fields
 * and push at least one entry onto verem before the window loads; the Loaded handler then fills
 * the grid and builds the breadcrumb links. Drilling into a row pushes it and refills both, and
 * clicking a breadcrumb trims the stack back to that entry. The edit and create dialogs hand back
 * the saved record's id in crmid, so the refill reselects it.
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
    /// Interaction logic for crm_algrid.xaml
    /// </summary>
    public partial class crm_algrid : Window
    {
        /// <summary>
        /// Data source that GridFeltolt queries for the rows under the current parent.
        /// </summary>
        torzsadatok dbc;

        /// <summary>
        /// GridFeltolt overwrites this with the id of the last stack entry, so a value set by the
        /// caller only lasts until the grid is filled.
        /// </summary>
        public Guid parent_guid;
        public int keresesid;
        public int crmtipusid;
        /// <summary>
        /// Id of the record to select after each refill; when no row matches it, the first row is
        /// selected instead.
        /// </summary>
        public Guid crmid;
        public bool fo;
        public crmobject root;
        /// <summary>
        /// Breadcrumb stack of entered levels, with the root as its first entry; its length also
        /// limits how deep new items can be created.
        /// </summary>
        public List<crmobject> verem;
        /// <summary>
        /// Only when this is 0 does clicking the root breadcrumb close the window with a true
        /// dialog result; the constructor sets it to 1.
        /// </summary>
        public int hivo;

        public crm_algrid()
        {
            dbc = new torzsadatok();
            keresesid = 0;
            crmtipusid = 0;
            fo = false;
            root = null;
            verem = new List<crmobject>();
            hivo = 1;
            InitializeComponent();
            // Filling waits for Loaded so that fields the caller sets after construction, such as
            // the stack, are already in place.
            Loaded += crm_algrid_Loaded;
            this.SizeChanged += new SizeChangedEventHandler(crm_algrid_SizeChanged);
        }

        private void crm_algrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        void crm_algrid_Loaded(object sender, RoutedEventArgs e)
        {
            GridFeltolt();
            Hyperlinkfeltolt();
        }

        void Hyperlinkfeltolt()
        {
            // Builds one link per stack entry, in stack order; each Tag holds the entry's id so
            // szint0_Click can find it.
            hyperlinkpanel.Children.Clear();
            foreach (crmobject x in verem)
            {
                TextBlock t = new TextBlock();
                t.Margin = new Thickness(10, 0, 0, 0);
                Hyperlink h = new Hyperlink();
                h.Inlines.Add(x.megnevezes);
                h.Tag = x.crmid;
                h.Click += szint0_Click;
                t.Tag = x.crmid;
                t.Inlines.Add(h);
                hyperlinkpanel.Children.Add(t);
            }
        }

        void GridFeltolt()
        {
                // With an empty stack there is no parent, so the grid and the visibility settings
                // are left untouched.
                if (verem.Count() == 0) return;
                parent_guid = verem.Last().crmid;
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
                            // UpdateLayout runs before ScrollIntoView so the grid has laid out the
                            // new rows; Columns[0] assumes the grid defines at least one column.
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


                // New-item controls show only while fewer than four levels are on the stack: with
                // three entries they are visible, and after drilling to a fourth they hide.
                ujcrm.Visibility = prgvar.BooleanToVisibility(verem.Count() < 4);
                crmelemek.Visibility = ujcrm.Visibility;
                // The type selector is hidden whenever fo is true.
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
                // Keeping the returned id lets the refill select the edited record.
                crmid = win.self;
                GridFeltolt();
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            CrmobjectDisplay x = dgItems.SelectedItem as CrmobjectDisplay;
            if (x == null) return;
            // The link's Tag holds the type number of the object to create, and the selected row
            // becomes its parent; for type 2 the row is also recorded as parent project.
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
        /// Clears each choice as soon as it is made, so picking the same entry again raises the
        /// event again.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (sender as ComboBox).SelectedItem = null;
        }

        private void Hyperlink_Click_1(object sender, RoutedEventArgs e)
        {
            CrmobjectDisplay x = dgItems.SelectedItem as CrmobjectDisplay;
            if (x == null) return;
            // Drills one level down: the selected row becomes the new parent, and the breadcrumb
            // gains a link for it.
            verem.Add(x);
            GridFeltolt();
            Hyperlinkfeltolt();
        }

        private void szint0_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink h = sender as Hyperlink;
            if (verem.Count() > 0)
            {
                // With hivo at 0, the root link ends the dialog instead of navigating.
                if (hivo == 0 && (verem.First().crmid == new Guid(h.Tag.ToString())))
                {
                    DialogResult = true;
                }
                else
                {
                    crmobject katt = null;
                    // Matches by the id parsed from the link's Tag; if several stack entries share
                    // that id, the loop keeps the last one.
                    foreach (crmobject x in verem)
                    {
                        if (x.crmid == new Guid(h.Tag.ToString()))
                        {
                            katt = x;
                        }
                    }
                    if (katt != null)
                        if (katt != verem.Last())
                        {
                            // Clicking the current level does nothing; otherwise every entry after
                            // the clicked one is dropped. For example, stack A, B, C and a click
                            // on A leaves only A, whose children are then reloaded.
                            verem.RemoveAll(x => verem.IndexOf(x) > verem.IndexOf(katt));
                            GridFeltolt();
                            Hyperlinkfeltolt();
                        }
                }
            }
        }
    }
}
