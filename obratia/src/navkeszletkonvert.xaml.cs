/*
 * A window that lists each distinct name from dbclient in its own grid row beside a combo box of
 * display items, preselected to the entry with navkod "NAV268". Rows are built when the window
 * loads, and the save button reads those combo boxes back. The Tag set on each box carries its
 * name to the save handler, which passes it with the chosen navkod to Kegysegnavegysegmodiall.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;

namespace obratia
{
    /// <summary>
    /// Interaction logic for navkeszletkonvert.xaml
    /// </summary>
    public partial class navkeszletkonvert : Window
    {
        torzsadatok dbclient;
        public navkeszletkonvert()
        {
            dbclient = new torzsadatok();
            this.InitializeComponent();
            Loaded += Navkeszletkonvert_Loaded;
        }


        private void Navkeszletkonvert_Loaded(object sender, RoutedEventArgs e)
        {
            var navidlista = dbclient.GetallNavegysegDisplay();
            var knevlista = dbclient.Getallknevdistinct();
            // Row counter starting at 1, so the first name goes to grid row 1 and the third to row
            // 3.
            int seged = 1;
            foreach (string knev in knevlista)
            {
                fogrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(40) });
                TextBlock knevszoveg = new TextBlock();
                // this.seged is the window's own element, not the local counter; only its Style is
                // copied.
                knevszoveg.Style = this.seged.Style;
                knevszoveg.Text = knev;
                knevszoveg.TextWrapping = TextWrapping.Wrap;
                Grid.SetRow(knevszoveg, seged);
                Grid.SetColumn(knevszoveg, 0);
                fogrid.Children.Add(knevszoveg);

                ComboBox seged2 = new ComboBox();
                seged2.ItemsSource = navidlista;
                seged2.DisplayMemberPath = nameof(navegysegdispl.displ);
                seged2.Width = 300;
                seged2.Height = 22;
                // First throws if no item has navkod "NAV268", which would stop building the rows.
                seged2.SelectedItem = navidlista.First(x => x.navkod == "NAV268");
                seged2.HorizontalAlignment = HorizontalAlignment.Left;
                // The save handler reads the name back from Tag; the counter keeps each Name
                // distinct.
                seged2.Tag = knev;
                seged2.Name = "comboboxknev" + seged.ToString();
                Grid.SetRow(seged2, seged);
                Grid.SetColumn(seged2, 1);
                fogrid.Children.Add(seged2);
                seged++;
            }

        }

        private void btnSaave_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                IsEnabled = false;
                var comboboxok = fogrid.Children.OfType<ComboBox>();
                foreach (var item in comboboxok)
                {
                    var knev = item.Tag.ToString();
                    // If nothing is selected, the cast yields null and reading navkod throws,
                    // which lands in the catch.
                    var navid = (item.SelectedItem as navegysegdispl).navkod;
                    // Each row is written with its own call, so rows written before a failure stay
                    // written.
                    dbclient.Kegysegnavegysegmodiall(knev, navid);
                }
                IsEnabled = true;
                Mouse.OverrideCursor = null;
                MessageBox.Show("Mentés kész!");
            }
            catch (Exception)
            {
                IsEnabled = true;
                Mouse.OverrideCursor = null;
                MessageBox.Show("Hiba a mentéskor!");
            }
        }
    }
}
