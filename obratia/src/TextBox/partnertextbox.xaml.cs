using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using obratia;

namespace TextBox
{
    /// <summary>
    /// Partner picker: an editable list over tukor, typing a name finds the partner; the id of
    /// the chosen one is LastPartner. With NewPartnerEnable a "+" button records a new partner
    /// through partnerPopup (its megjelenik is aktiv) and picks it.
    /// </summary>
    public partial class PartnerTextBox : UserControl
    {
        private List<PartnerDisplay> _tukor = new List<PartnerDisplay>();
        private int lastPartner;

        /// <summary>megjelenik of a partner recorded here (partnerPopup.aktiv).</summary>
        public short aktiv = 1;

        public PartnerTextBox()
        {
            InitializeComponent();
        }

        public List<PartnerDisplay> tukor
        {
            get { return _tukor; }
            set
            {
                int keep = lastPartner;
                _tukor = value ?? new List<PartnerDisplay>();
                _combo.ItemsSource = _tukor;
                LastPartner = keep;
            }
        }

        public bool NewPartnerEnable
        {
            get { return _uj.Visibility == Visibility.Visible; }
            set { _uj.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Id of the chosen partner, 0 for none. An id missing from tukor is kept as it is.
        /// </summary>
        public int LastPartner
        {
            get { return lastPartner; }
            set
            {
                _combo.SelectedItem = _tukor.FirstOrDefault(p => p.partnerid == value);
                lastPartner = value;
            }
        }

        private void _combo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PartnerDisplay p = _combo.SelectedItem as PartnerDisplay;
            lastPartner = p == null ? 0 : p.partnerid;
        }

        private void _uj_Click(object sender, RoutedEventArgs e)
        {
            partnerPopup pp = new partnerPopup();
            pp.aktiv = aktiv;
            pp.Owner = Window.GetWindow(this);
            if (pp.ShowDialog() == true && pp.partnerid != 0)
            {
                PartnerDisplay p = new PartnerDisplay();
                p.partnerid = pp.partnerid;
                p.nev = (pp.tb_nev.Text + " " + pp.tb_nev2.Text).Trim();
                _tukor.Add(p);
                _combo.Items.Refresh();
                LastPartner = p.partnerid;
            }
        }
    }
}
