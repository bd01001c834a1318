/*
 * Builds a tree of CRM areas and shows the content of the selected node in the panel st. On load,
 * one child per CRM type from the service is added under T001, named "T00" plus the type id; the
 * id is later parsed back from the name. Selecting a node clears st and adds a crmquickview for
 * that type, a crmmetaszerkeszt for T003 or a crm_naptar for T002. Type items with ids above 3 can
 * be renamed: a right-button click on the selected item shows the tremodistack editor over it, and
 * btn_modi_Click saves the new name and refreshes the view.
 */
using System.CodeDom.Compiler;
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace obratia.crm
{
    public partial class crmtree : Window
    {
        /// <summary>
        /// Name of the node selected once the window has loaded.
        /// </summary>
        public string akttreeitem = "T002";
        torzsadatok dbclient;
        TreeViewItem akttreeviewitem;
        public crmtree()
        {
            dbclient = new torzsadatok();
            akttreeviewitem = null;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var a = dbclient.GetAllCrmTipus();
            foreach (var item in a)
            {
                TreeViewItem ai = new TreeViewItem();
                ai.Header = item.crmtipusnev;
                // For example id 5 gives "T005" and id 12 gives "T0012"; Substring(3) later yields
                // "5" or "12".
                ai.Name = "T00" + item.crmtipusid.ToString();
                if (item.crmtipusid > 3)
                {
                    // Only types above 3 get the rename handler, which runs on a right-button
                    // release despite its name.
                    ai.MouseRightButtonUp += T002_MouseDoubleClick;
                }
                T001.Items.Add(ai);
            }
            akttreeitem_keres(akttreeitem);
            treeView.Focus();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Focus();
        }
        private void nincsidoszak()
        {
            TextBlock tb = new TextBlock();
            tb.Text = "Aktív időszak nincs beállítva.";
            tb.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            st.Children.Add(tb);
        }
        /// <summary>
        /// Searches the top level and one level below it; a match found below selects that item,
        /// expands its parent and stores the parent in akttreeviewitem.
        /// </summary>
        private void akttreeitem_keres(string itemname)
        {
            foreach (TreeViewItem item in treeView.Items)
            {
                if (item.Name == itemname)
                {
                    item.IsSelected = true;
                    item.IsExpanded = true;
                }
                else
                {
                    foreach (TreeViewItem item2 in item.Items)
                    {
                        if (item2.Name == itemname)
                        {
                            item2.IsSelected = true;
                            akttreeviewitem = item;
                            item.IsExpanded = true;
                        }
                    }
                }
            }

        }

        private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            using (new StackedCursorOverride(System.Windows.Input.Cursors.Wait))
            {
                st.Children.Clear();
                tremodistack.Visibility = Visibility.Hidden;
                // Covers T001 and every generated type item, since they all begin with "T00".
                if ((sender as TreeView).SelectedItem != T002 && (sender as TreeView).SelectedItem != T003 && ((sender as TreeView).SelectedItem as TreeViewItem).Name.Substring(0, 3) == "T00")
                {
                    string tag1 = ((sender as TreeView).SelectedItem as TreeViewItem).Name;
                    // Selecting the T001 parent itself shows the view for type 4.
                    if ((sender as TreeView).SelectedItem == T001)
                        tag1 = "T004";
                    // With prgvar.aktev at 0, the message block is shown instead of the type view.
                    if (prgvar.aktev != 0)
                    {
                        crmquickview a = new crmquickview();
                        short tipusid = 0;
                        // If parsing fails, tipusid stays 0.
                        short.TryParse(tag1.Substring(3), out tipusid);
                        a.crmtipusid = tipusid;

                        st.Children.Add(a);
                    }
                    else
                    {
                        nincsidoszak();
                    }
                }
                if ((sender as TreeView).SelectedItem == T003)
                {
                    crmmetaszerkeszt a = new crmmetaszerkeszt();
                    st.Children.Add(a);
                }
                if ((sender as TreeView).SelectedItem == T002)
                {
                    crm_naptar a = new crm_naptar();
                    st.Children.Add(a);
                }

                title.Text = ((sender as TreeView).SelectedItem as TreeViewItem).Header.ToString();
                akttreeviewitem = (sender as TreeView).SelectedItem as TreeViewItem;
            }
        }

        private void T001_Expanded(object sender, RoutedEventArgs e)
        {
            // Expanding T001 selects its "T004" child.
            if (sender == T001)
                akttreeitem_keres("T004");
        }

        private void T002_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem v = sender as TreeViewItem;
            if (v == null)
                return;
            //Csak a kiválasztott elemen lehet módosítani
            if ((treeView.SelectedItem as TreeViewItem) != v)
                return;
            akttreeitem_keres(v.Name);
            // Places the editor at the item's top-left corner, measured relative to treeView, and
            // makes it 5 units taller than the item.
            System.Windows.Media.GeneralTransform gt = v.TransformToAncestor(treeView);
            Point P = gt.Transform(new Point(0, 0));
            tremodistack.Margin = new Thickness(P.X, P.Y, 2, 0);
            tremodistack.Height = v.ActualHeight + 5;
            tremmodi.Text = v.Header.ToString();

            short tipusid = 0;
            string tag1 = v.Name;
            short.TryParse(tag1.Substring(3), out tipusid);
            if (tipusid > 3)
            {
                // The type id is stored in Tag so that btn_modi_Click can read it back.
                tremmodi.Tag = tipusid;
                tremodistack.Visibility = Visibility.Visible;
                tremmodi.SelectAll();
                tremmodi.Focus();
            }
        }

        private void btn_modi_Click(object sender, RoutedEventArgs e)
        {
            string tname = tremmodi.Text;
            if (!string.IsNullOrWhiteSpace(tname))
            {
                // Tag always holds the short set when the editor was opened.
                short crmtipus = short.Parse(tremmodi.Tag.ToString());
                crmtipusok a = new crmtipusok();
                a.crmtipusid = crmtipus;
                a.crmtipusnev = tname;
                // The tree and the view change only if the service reports success; otherwise the
                // editor stays open.
                if (dbclient.Crmtipusmodi(a))
                {
                    (treeView.SelectedItem as TreeViewItem).Header = tname;
                    akttreeitem_keres((treeView.SelectedItem as TreeViewItem).Name);
                    // Called directly with null arguments to rebuild the content panel and the
                    // title from the new header; the handler does not read its event arguments.
                    treeView_SelectedItemChanged(treeView, null);
                    tremodistack.Visibility = Visibility.Hidden;
                }
            }
        }

    }
}
