/*
 * A WPF dialog loads partner rows for listakod from torzsadatok once the window has loaded and
 * lets the user set each row's van flag, one at a time or all at once. On OK it writes the whole
 * list back under the same listakod and closes only if the save succeeds. The search box only
 * moves the selection and never filters the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace obratia
{
    /// <summary>
    /// Tick the partners a list is restricted to (listakod); the ticks are stored per user.
    /// </summary>
    public partial class partnerkijelolPopup : Window
    {
        public torzsadatok dbclient = new torzsadatok();
        public int listakod = 0;
        List<PartnerKijelolDisplay> li = new List<PartnerKijelolDisplay>();

        public partnerkijelolPopup()
        {
            InitializeComponent();
            Loaded += (s, e) => Betolt();
        }

        public void SetTitle(string ti)
        {
            txtTitle.Text = ti;
        }

        void Betolt()
        {
            // The checkbox state and order index go in as Int16; a null IsChecked becomes 0.
            li = dbclient.GetAllPartnerKijelolDisplay(Convert.ToInt16(cb_mind.IsChecked), Convert.ToInt16(cb_order.SelectedIndex), listakod);
            dgItems.ItemsSource = li;
        }

        private void cb_mind_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex="0" raises this while the window is built, before it is loaded.
            if (IsLoaded) Betolt();
        }

        // Jumps to the first partner whose name starts with the text.
        private void tb_src_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Null names count as empty, and empty search text matches the first row.
            PartnerKijelolDisplay p = li.FirstOrDefault(x => (x.nev ?? "").StartsWith(tb_src.Text, StringComparison.CurrentCultureIgnoreCase));
            if (p == null) return;
            dgItems.SelectedItem = p;
            dgItems.ScrollIntoView(p);
        }

        private void btnMind_Click(object sender, RoutedEventArgs e)
        {
            // btnMind sets every flag to 1; any other sender clears them to 0.
            foreach (PartnerKijelolDisplay p in li) p.van = sender == btnMind ? 1 : 0;
            dgItems.Items.Refresh();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btCancel)
            {
                DialogResult = false;
                return;
            }
            // Commits a tick still being edited, so it is in li when saved.
            dgItems.CommitEdit(DataGridEditingUnit.Row, true);
            if (dbclient.PartnerKijelolJogokWrite(li, listakod)) DialogResult = true;
            else MessageBox.Show("A partnerek kijelölésének mentése nem sikerült!");
        }
    }
}
