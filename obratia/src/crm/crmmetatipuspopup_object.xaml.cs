/*
 * A WPF dialog for creating or editing one crmobjectmeta record. On load it fills the type combo
 * box from dbc and calls adatokcontrolba. That method either loads the existing record by metaid
 * and locks the combo box, or selects the first type for a new record. Choosing a type copies its
 * label and error message into the text boxes. On OK, AdatokControlbol copies the controls into
 * adat, and validation reports every problem and focuses the first bad field. If validation
 * passes, ObjectMetaAddOrModi saves the record and the window closes with DialogResult true.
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
    /// Interaction logic for crmmetatipuspopup_object.xaml
    /// </summary>
    public partial class crmmetatipuspopup_object : Window
    {
        /// <summary>
        /// Zero means a new record. It must be set before the window loads, because adatokcontrolba
        /// reads it then; after a successful save it holds adat.metaid.
        /// </summary>
        public int metaid;
        public short crmtipusid;
        public crmobjectmeta adat;

        private torzsadatok dbc;

        public crmmetatipuspopup_object()
        {
            metaid = 0;
            crmtipusid = 0;
            adat = new crmobjectmeta();
            dbc = new torzsadatok();

            InitializeComponent();
            // Loading is deferred to Loaded, so a caller can set metaid and crmtipusid after
            // construction but before showing the window.
            this.Loaded += crmmetatipuspopup_object_Loaded;
        }

        private void crmmetatipuspopup_object_Loaded(object sender, RoutedEventArgs e)
        {
            this.cbmetatip.ItemsSource = dbc.GetAllCrmMetatipus();
            // The handler is attached before adatokcontrolba sets SelectedItem, so that selection
            // fires it and writes the type's default texts into the text boxes.
            this.cbmetatip.SelectionChanged += cbmetatip_SelectionChanged;
            
            adatokcontrolba();
        }

        private void cbmetatip_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var display = this.cbmetatip.SelectedItem as crmmetatipusdisplay;
            if (display != null)
            {
                tb_nev.Text  = display.label;
                tb_error.Text = display.errormessage;
            }
        }

        private void AdatokControlbol()
        {
            this.adat.errormessage = this.tb_error.Text;
            this.adat.label = this.tb_nev.Text;
            this.adat.metaid = this.metaid;
            this.adat.sorrend = (short)this.num_sorrend.Value;
            this.adat.crmtipusid = this.crmtipusid;
            // With an empty type list, metatipusid keeps whatever value adat already had.
            if ((this.cbmetatip.ItemsSource as List<crmmetatipusdisplay>).Count() > 0)
                this.adat.metatipusid = (this.cbmetatip.SelectedItem as crmmetatipusdisplay).metatipusid;
        }

        public void adatokcontrolba()
        {
            if (this.metaid != 0)
            {
                adat = dbc.GetCrmObjectMeta(this.metaid);
                this.cbmetatip.IsEnabled = false;
                tb_nev.Focus();

                if ((this.cbmetatip.ItemsSource as List<crmmetatipusdisplay>).Count() > 0)
                {
                    var item = (this.cbmetatip.ItemsSource as List<crmmetatipusdisplay>).Find(x => x.metatipusid == adat.metatipusid);
                    // If the saved metatipusid is not in the list, the first type is selected
                    // instead.
                    this.cbmetatip.SelectedItem = item ?? (this.cbmetatip.ItemsSource as List<crmmetatipusdisplay>).FirstOrDefault();
                }
            }
            else
            {
                if ((this.cbmetatip.ItemsSource as List<crmmetatipusdisplay>).Count() > 0)
                    this.cbmetatip.SelectedItem = (this.cbmetatip.ItemsSource as List<crmmetatipusdisplay>).FirstOrDefault();

                cbmetatip.Focus();
                // For a new record it returns early, so the text boxes keep the defaults written
                // by the selection handler.
                return;
            }

            // These lines run after the selection change, so the record's own texts replace the
            // type defaults the handler wrote.
            tb_error.Text = adat.errormessage;
            tb_nev.Text = adat.label;
            num_sorrend.Value = this.adat.sorrend;
        }


        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            bool hibatlansag = true;
            string hibauzenet = string.Empty;
            UIElement focusobj = null;

            // The copy happens before validation, so adat mirrors the controls even when
            // validation fails.
            AdatokControlbol();

            if (string.IsNullOrEmpty(this.tb_nev.Text))
            {
                hibauzenet += "A nevet meg kell adni!" + System.Environment.NewLine;
                // hibatlansag is still true only for the first error, so focus goes there. For
                // example, with an empty name and an empty type list, both messages are shown and
                // tb_nev gets focus.
                if (hibatlansag)
                {
                    focusobj = this.tb_nev;
                }
                hibatlansag = false;
            }

            if ((this.cbmetatip.ItemsSource as List<crmmetatipusdisplay>).Count() == 0)
            {
                hibauzenet += "A típust meg kell adni!" + System.Environment.NewLine;
                if (hibatlansag)
                {
                    focusobj = this.cbmetatip;
                }
                hibatlansag = false;
            }

            if (!hibatlansag)   //hiba volt, kiirjuk
            {
                MessageBox.Show(this, hibauzenet, "Adathiba", MessageBoxButton.OK, MessageBoxImage.Stop);
                focusobj.Focus();
            }
            else
            {

                if (dbc.ObjectMetaAddOrModi(adat))
                {
                    // metaid is copied back so the caller can read the saved record's id after
                    // ShowDialog.
                    this.metaid = adat.metaid;
                    this.DialogResult = true;
                }
                else
                {
                    MessageBox.Show("A mentés nem sikerült !");
                }
            }

        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog, and ShowDialog returns false.
            this.DialogResult = false;
        }
    }
}
