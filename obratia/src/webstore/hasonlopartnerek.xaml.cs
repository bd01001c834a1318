using System.Windows;

namespace obratia.webstore
{
    /// <summary>
    /// Offers the partners similar to the customer of a web-store invoice: DialogResult true with
    /// partnerid = the chosen one, false with ujpartner = true to create a new partner, false with
    /// ujpartner = false (Mégse) to stop the import.
    /// </summary>
    public partial class hasonlopartnerek : Window
    {
        public int partnerid;
        public bool ujpartner;

        public hasonlopartnerek()
        {
            partnerid = 0;
            ujpartner = false;
            InitializeComponent();
        }

        private void btValaszt_Click(object sender, RoutedEventArgs e)
        {
            PartnerDisplay p = dgItems.SelectedItem as PartnerDisplay;
            if (p == null) return;
            partnerid = p.partnerid;
            DialogResult = true;
        }

        private void btUj_Click(object sender, RoutedEventArgs e)
        {
            ujpartner = true;
            DialogResult = false;
        }
    }
}
