/*
 * Lets the user create or edit one meta type record in a modal WPF dialog. On load the type combo
 * is filled, and adatokcontrolba either leaves the form untouched for a new entry (metatipusid 0)
 * or fetches the stored record through dbc and copies it into the controls. The selected type
 * decides which input controls are visible, and AdatokControlbol reads only that type's controls
 * back into adat. OK copies, validates, saves through dbc and closes with DialogResult true. List
 * types edit their items in a nested list popup that works on the shared xmllista.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using obratiacommon;
using TextBox;
using CustomResources = obratia.Properties.Resources;

namespace obratia.crm
{
    /// <summary>
    /// metatipus felvitelere, modositasara
    /// </summary>
    public partial class crmmetatipuspopup : Window
    {
        /// <summary>
        /// a modositando metatipus azonositoja, 0 eseten uj felvitel
        /// </summary>
        public int metatipusid;
        /// <summary>
        /// a metatipusid 0 eseten ures, különben kitöltod modositasra
        /// </summary>
        public crmmetatipus adat;
        /// <summary>
        /// Holds the list items of the list types as XML; it is loaded from adat.listaxml, handed
        /// to the list popup for editing, and written back into adat.listaxml on save.
        /// </summary>
        metatipuslista xmllista;
        /// <summary>
        /// Data access used both to load an existing record and to insert or modify it on OK.
        /// </summary>
        torzsadatok dbc;

        /// <summary>
        /// new 
        /// </summary>
        public crmmetatipuspopup()
        {
            // Id 0 marks a new entry, so adatokcontrolba skips loading unless the caller sets an
            // id before the window loads.
            this.metatipusid = 0;
            this.adat = new crmmetatipus();
            this.xmllista = new metatipuslista();
            dbc = new torzsadatok();
            // The handlers below are attached only after InitializeComponent, because the named
            // controls exist only from that point.
            InitializeComponent();
            //events
            Loaded += this.crmmetatipuspopup_Loaded;
            cbmetatip.SelectionChanged += this.cbmetatip_SelectionChanged;
            num_tizedesek.LostFocus += this.num_tizedesek_LostFocus;
        }

        /// <summary>
        /// Rebuilds the mask of the default-number field from the chosen decimal count, so the
        /// default value can hold exactly that many decimals. It is also called directly with null
        /// arguments while loading; it uses neither argument.
        /// </summary>
        private void num_tizedesek_LostFocus(object sender, RoutedEventArgs e)
        {
           
            // The decimal count is cast to byte, so the control value is expected to stay within 0
            // to 255.
            num_defaultnum.Mask = obratiacommon.strproc.GetNumeditMask((byte)num_tizedesek.Value);
        }

        /// <summary>
        /// Shows only the inputs that belong to the selected type. Everything is hidden first and
        /// then the type's own set is made visible, so switching types never leaves inputs of the
        /// previous type on screen.
        /// </summary>
        private void cbmetatip_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.txt_sorok.Visibility = System.Windows.Visibility.Collapsed;
            this.num_sorok.Visibility = System.Windows.Visibility.Collapsed;
            this.txt_oszlopok.Visibility = System.Windows.Visibility.Collapsed;
            this.num_oszlopok.Visibility = System.Windows.Visibility.Collapsed;
            this.txt_hossz.Visibility = System.Windows.Visibility.Collapsed;
            this.num_hossz.Visibility = System.Windows.Visibility.Collapsed;
            this.txt_tizedesek.Visibility = System.Windows.Visibility.Collapsed;
            this.num_tizedesek.Visibility = System.Windows.Visibility.Collapsed;
            this.txt_min.Visibility = System.Windows.Visibility.Collapsed;
            this.cb_minkell.Visibility = System.Windows.Visibility.Collapsed;
            this.num_min.Visibility = System.Windows.Visibility.Collapsed;
            this.txt_max.Visibility = System.Windows.Visibility.Collapsed;
            this.cb_maxkell.Visibility = System.Windows.Visibility.Collapsed;
            this.num_max.Visibility = System.Windows.Visibility.Collapsed;
            this.txt_defaulttext.Visibility = System.Windows.Visibility.Collapsed;
            this.tb_defaulttext.Visibility = System.Windows.Visibility.Collapsed;
            this.txt_defaultnum.Visibility = System.Windows.Visibility.Collapsed;
            this.num_defaultnum.Visibility = System.Windows.Visibility.Collapsed;
            this.txt_defaultdate.Visibility = System.Windows.Visibility.Collapsed;
            this.cb_defaultdate.Visibility = System.Windows.Visibility.Collapsed;
            this.txt_formatum.Visibility = System.Windows.Visibility.Collapsed;
            this.cb_formatum.Visibility = System.Windows.Visibility.Collapsed;
            this.txt_naptarbanis.Visibility = System.Windows.Visibility.Collapsed;
            this.cb_naptarbanis.Visibility = System.Windows.Visibility.Collapsed;
            this.txt_kotelezo.Visibility = System.Windows.Visibility.Collapsed;
            this.cb_kotelezo.Visibility = System.Windows.Visibility.Collapsed;
            this.txt_error.Visibility = System.Windows.Visibility.Collapsed;
            this.tb_error.Visibility = System.Windows.Visibility.Collapsed;
            this.txt_defaultlista.Visibility = System.Windows.Visibility.Collapsed;
            this.cb_defaultlista.Visibility = System.Windows.Visibility.Collapsed;
            this.btn_defaultlista.Visibility = System.Windows.Visibility.Collapsed;
            this.txt_defaultchb.Visibility = System.Windows.Visibility.Collapsed;
            this.cb_defaultchb.Visibility = System.Windows.Visibility.Collapsed;
            // The indexes match the byte stored in adat.metatipus: 0 text, 1 number, 2 date, 3
            // list, 4 checkbox, 5 multi list, as set by the metanev resources in AdatokControlbol.
            switch (cbmetatip.SelectedIndex)
            {
                // Text type: rows and columns limit the default text, which is cut to rows times
                // columns characters on save.
                case 0:
                    this.txt_sorok.Visibility = System.Windows.Visibility.Visible;
                    this.num_sorok.Visibility = System.Windows.Visibility.Visible;
                    this.txt_oszlopok.Visibility = System.Windows.Visibility.Visible;
                    this.num_oszlopok.Visibility = System.Windows.Visibility.Visible;
                    this.txt_defaulttext.Visibility = System.Windows.Visibility.Visible;
                    this.tb_defaulttext.Visibility = System.Windows.Visibility.Visible;
                    this.txt_kotelezo.Visibility = System.Windows.Visibility.Visible;
                    this.cb_kotelezo.Visibility = System.Windows.Visibility.Visible;
                    this.txt_error.Visibility = System.Windows.Visibility.Visible;
                    this.tb_error.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Number type: length, decimals, optional bounds, default value and a display
                // format.
                case 1:
                    this.txt_hossz.Visibility = System.Windows.Visibility.Visible;
                    this.num_hossz.Visibility = System.Windows.Visibility.Visible;
                    this.txt_tizedesek.Visibility = System.Windows.Visibility.Visible;
                    this.num_tizedesek.Visibility = System.Windows.Visibility.Visible;
                    this.txt_min.Visibility = System.Windows.Visibility.Visible;
                    this.cb_minkell.Visibility = System.Windows.Visibility.Visible;
                    this.num_min.Visibility = System.Windows.Visibility.Visible;
                    this.txt_max.Visibility = System.Windows.Visibility.Visible;
                    this.cb_maxkell.Visibility = System.Windows.Visibility.Visible;
                    this.num_max.Visibility = System.Windows.Visibility.Visible;
                    this.txt_defaultnum.Visibility = System.Windows.Visibility.Visible;
                    this.num_defaultnum.Visibility = System.Windows.Visibility.Visible;
                    this.txt_formatum.Visibility = System.Windows.Visibility.Visible;
                    this.cb_formatum.Visibility = System.Windows.Visibility.Visible;
                    // The argument picks the format set for the type index (1 here, 2 for dates).
                    // Refilling the list and selecting the first entry resets any earlier format
                    // choice, so stored values must be applied after a selection change.
                    this.cb_formatum.ItemsSource = obratiacommon.strproc.GetMetaFormatum(1);
                    this.cb_formatum.SelectedIndex = 0;
                    this.txt_kotelezo.Visibility = System.Windows.Visibility.Visible;
                    this.cb_kotelezo.Visibility = System.Windows.Visibility.Visible;
                    this.txt_error.Visibility = System.Windows.Visibility.Visible;
                    this.tb_error.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Date type: a default-date rule, a format and the calendar flag.
                case 2:
                    this.txt_defaultdate.Visibility = System.Windows.Visibility.Visible;
                    this.cb_defaultdate.Visibility = System.Windows.Visibility.Visible;
                    // Refilled on every switch to the date type, which resets the default-date
                    // choice to the first entry.
                    this.cb_defaultdate.ItemsSource = obratiacommon.strproc.GetMetaDateDefault();
                    this.cb_defaultdate.SelectedIndex = 0;
                    this.txt_formatum.Visibility = System.Windows.Visibility.Visible;
                    this.cb_formatum.Visibility = System.Windows.Visibility.Visible;
                    this.cb_formatum.ItemsSource = obratiacommon.strproc.GetMetaFormatum(2);
                    this.cb_formatum.SelectedIndex = 0;
                    this.txt_naptarbanis.Visibility = System.Windows.Visibility.Visible;
                    this.cb_naptarbanis.Visibility = System.Windows.Visibility.Visible;
                    this.txt_kotelezo.Visibility = System.Windows.Visibility.Visible;
                    this.cb_kotelezo.Visibility = System.Windows.Visibility.Visible;
                    this.txt_error.Visibility = System.Windows.Visibility.Visible;
                    this.tb_error.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Both list types (3 and 5) show the same controls: a default item picker and the
                // button that opens the list editor.
                case 3:
                    this.txt_defaultlista.Visibility = System.Windows.Visibility.Visible;
                    this.cb_defaultlista.Visibility = System.Windows.Visibility.Visible;
                    this.btn_defaultlista.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Checkbox type shows only its default checked state.
                case 4:
                    this.txt_defaultchb.Visibility = System.Windows.Visibility.Visible;
                    this.cb_defaultchb.Visibility = System.Windows.Visibility.Visible;
                    break;
                case 5:
                    this.txt_defaultlista.Visibility = System.Windows.Visibility.Visible;
                    this.cb_defaultlista.Visibility = System.Windows.Visibility.Visible;
                    this.btn_defaultlista.Visibility = System.Windows.Visibility.Visible;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Fills the type combo and sets up key/display binding for the format and date combos
        /// before adatokcontrolba loads values into them.
        /// </summary>
        private void crmmetatipuspopup_Loaded(object sender, RoutedEventArgs e)
        {
            lehetsegesmetatipusok metatipusokdata = new lehetsegesmetatipusok();
            cbmetatip.ItemsSource = metatipusokdata.mtipusok;
            cbmetatip.DisplayMemberPath = CustomResources.GetString("TROVIDNEV");
            // For a new entry this selects index 0, the text type; for an existing one
            // adatokcontrolba overwrites it with the stored type.
            cbmetatip.SelectedIndex = metatipusid;
            cb_formatum.SelectedValuePath = CustomResources.GetString("TKEY");
            cb_formatum.DisplayMemberPath = CustomResources.GetString("TVALUE");
            cb_defaultdate.SelectedValuePath = CustomResources.GetString("TKEY");
            cb_defaultdate.DisplayMemberPath = CustomResources.GetString("TVALUE");
            adatokcontrolba();
        }

        /// <summary>
        /// Copies the form into adat before saving. defaultertek and formatum are cleared first, so
        /// a type that does not set them saves null rather than a value left from another type.
        /// </summary>
        private void AdatokControlbol()
        {
            this.adat.defaultertek = null;
            this.adat.formatum = null;
            
            // The default text is cut to the capacity of the box. Example: 3 rows and 20 columns
            // give hosszmax 60, so a 75-character default keeps its first 60 characters, and a
            // 40-character one stays whole.
            if (cbmetatip.SelectedIndex == 0)
            {
                this.adat.defaultertek = this.tb_defaulttext.Text;
                this.adat.oszlopokszama = (short)num_oszlopok.Value;
                this.adat.sorokszama = (short)num_sorok.Value;
                int hosszmax = this.adat.sorokszama * this.adat.oszlopokszama;
                this.adat.defaultertek = this.adat.defaultertek.Substring(0, Math.Min(this.adat.defaultertek.Length, hosszmax));
                this.adat.metanev = CustomResources.GetString("TTYPETXT");
            }
            if (cbmetatip.SelectedIndex == 1)
            {
                // The default is taken as the raw text of the inner textbox, not as the numeric
                // Value.
                this.adat.defaultertek = num_defaultnum._textbox.Text;
                // The cast assumes an item is selected; the type switch always selects index 0 of
                // the format list.
                var formatum = (KeyValuePair<string,string>)cb_formatum.SelectedItem;
                this.adat.formatum = formatum.Key;
                this.adat.maximalishossz =(byte)num_hossz.Value;
                this.adat.maximumertek = null;
                // Bounds are optional: a bound stays null unless its checkbox is ticked, whatever
                // the numeric control holds.
                if (cb_maxkell.IsChecked == true)
                    this.adat.maximumertek = num_max.Value;
                this.adat.minimumertek = null;
                if (cb_minkell.IsChecked == true)
                    this.adat.minimumertek = num_min.Value;
                this.adat.tizedesekszama = (byte)num_tizedesek.Value;
                this.adat.metanev = CustomResources.GetString("TTYPENUM");
            }
            if (cbmetatip.SelectedIndex == 2)
            {
                // The date default is saved as the selected position in the default-date list,
                // written as a string.
                this.adat.defaultertek = cb_defaultdate.SelectedIndex.ToString();
                var formatum = (KeyValuePair<string, string>)cb_formatum.SelectedItem;
                this.adat.formatum = formatum.Key;
                // Booleans are stored as bytes, 1 for checked and 0 otherwise; kotelezo below
                // follows the same rule.
                this.adat.naptarbanis = cb_naptarbanis.IsChecked == true ? (byte)1 : (byte)0;
                this.adat.metanev = CustomResources.GetString("TTYPEDATE");
            }


            if (cbmetatip.SelectedIndex == 3)
            {
                this.adat.metanev = CustomResources.GetString("TTYPELIST");
            }
            // Both list types save the Key of the chosen item; with no item chosen defaultertek
            // stays null from the start of the method.
            if (cbmetatip.SelectedIndex == 3 || cbmetatip.SelectedIndex == 5)
            {
                if (cb_defaultlista.SelectedItem != null)
                    this.adat.defaultertek = (cb_defaultlista.SelectedItem as metatipuslistaelem).Key;
            }
            if (cbmetatip.SelectedIndex == 4)
            {
                //case chekbox   
                this.adat.defaultertek = cb_defaultchb.IsChecked.ToString();
                // IsChecked is a nullable bool, so its text is True, False or empty when
                // undetermined; adatokcontrolba reads it back through StrToBooleanDef with false
                // as the default.
                this.adat.metanev = CustomResources.GetString("TTYPECHECK");
            }
            if (cbmetatip.SelectedIndex == 5)
            {
                this.adat.metanev = CustomResources.GetString("TTYPELISTMULTI");
            }
            // These fields are copied for every type, even where their controls are hidden, so
            // hidden values are saved as well.
            this.adat.errormessage = this.tb_error.Text;
            this.adat.kotelezo = cb_kotelezo.IsChecked == true ? (byte)1 : (byte)0;
            this.adat.label = this.tb_nev.Text;
            // The record keeps the type as the combo index, which is why loading can restore it by
            // setting SelectedIndex.
            this.adat.metatipus =(byte)cbmetatip.SelectedIndex;
            this.adat.metatipusid = metatipusid;
            this.adat.listaxml = xmllista.xmlstring;
        }

        /// <summary>
        /// Loads an existing record into the controls; with metatipusid 0 it only focuses the type
        /// combo and returns, leaving the form as designed.
        /// </summary>
        public void adatokcontrolba()
        {
            if (this.metatipusid != 0)
            {
                this.adat = this.dbc.GetCrmMetatipus(metatipusid);
                // The type of a stored record cannot be changed, only its settings.
                cbmetatip.IsEnabled = false;
                tb_nev.Focus();
            }
            else
            {
                cbmetatip.Focus();
                return;
            }


            // When this changes the index, cbmetatip_SelectionChanged runs at once, shows the
            // type's controls and refills the format and date lists, so the stored values below
            // must be set after it.
            cbmetatip.SelectedIndex = this.adat.metatipus;

            //string and text
            if (this.adat.metatipus == 0)
            {
                this.tb_defaulttext.Text = this.adat.defaultertek;
                this.num_oszlopok.Value = this.adat.oszlopokszama;
                this.num_sorok.Value = this.adat.sorokszama;
            }
            // double.TryParse yields 0 when the stored default is missing or not a number, so the
            // field then shows 0.
            double temp = 0;
            if (this.adat.metatipus == 1)
            {
                // numeric
                num_tizedesek.Value = this.adat.tizedesekszama;
                // The mask is updated before the default value is written, so a value with
                // decimals fits the new mask.
                num_tizedesek_LostFocus(null, null);
                double.TryParse(this.adat.defaultertek, out temp);
                num_defaultnum.Value = temp;
                cb_formatum.SelectedValue = adat.formatum;
                // A missing maximum length loads as 0.
                num_hossz.Value = this.adat.maximalishossz ?? 0;
                // A stored null bound unticks its checkbox and leaves the numeric field as it was;
                // a stored value fills the field and ticks the box.
                if (this.adat.maximumertek == null)
                {
                    cb_maxkell.IsChecked = false;
                }
                else
                {
                    num_max.Value= (double)this.adat.maximumertek;
                    cb_maxkell.IsChecked = true;
                }
                if (this.adat.minimumertek == null)
                {
                    cb_minkell.IsChecked = false;
                }
                else
                {
                    num_min.Value = (double)this.adat.minimumertek;
                    cb_minkell.IsChecked = true;
                }

            }
            if (this.adat.metatipus == 2)
            {
                // date
                cb_defaultdate.SelectedValue = this.adat.defaultertek;
                // Format and date default are matched by key through SelectedValuePath set in the
                // Loaded handler.
                cb_formatum.SelectedValue = this.adat.formatum;
                cb_naptarbanis.IsChecked = this.adat.naptarbanis == 1;
            }
            //lista esztédek
            if (this.adat.metatipus == 3)
            {
                //lista
                xmllista.xmlstring = this.adat.listaxml;
                // The multi-list branch below repeats this binding, so both list types show the
                // same items loaded from the record's XML.
                cb_defaultlista.ItemsSource = xmllista.mlista;
                cb_defaultlista.DisplayMemberPath = CustomResources.GetString("TVALUE");
                cb_defaultlista.SelectedValuePath = CustomResources.GetString("TKEY");
                cb_defaultlista.SelectedValue = this.adat.defaultertek;
            }
            if (this.adat.metatipus == 3||
                this.adat.metatipus == 5
                )
            {
                //lista
                cb_defaultlista.SelectedValue = this.adat.defaultertek;
            }
            if (this.adat.metatipus == 4)
            {
                //chekbox
                cb_defaultchb.IsChecked = this.adat.defaultertek.StrToBooleanDef(false);
            }
            if (this.adat.metatipus == 5)
            {
                //lista multi
                xmllista.xmlstring = this.adat.listaxml;
                cb_defaultlista.ItemsSource = xmllista.mlista;
                cb_defaultlista.DisplayMemberPath = CustomResources.GetString("TVALUE");
                cb_defaultlista.SelectedValuePath = CustomResources.GetString("TKEY");
                cb_defaultlista.SelectedValue = this.adat.defaultertek;
            }
            // Shared fields are restored for every stored type, matching what AdatokControlbol
            // saves for every type.
            this.tb_error.Text = this.adat.errormessage;
            this.cb_kotelezo.IsChecked = this.adat.kotelezo == 1;

            this.tb_nev.Text = this.adat.label;
            // The list XML is loaded for every type so that saving writes the same XML back even
            // when the type is not a list.
            xmllista.xmlstring = adat.listaxml;
        }

        /// <summary>
        /// Copies the form into adat first, then validates; all errors are gathered into one
        /// message and focus goes to the first failing control only, because controlfocus is set
        /// only while okew is still true.
        /// </summary>
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            bool okew = true;
            string hibak = string.Empty;
            UIElement controlfocus = null;
            AdatokControlbol();
            if (string.IsNullOrEmpty(tb_nev.Text))
            {
                hibak += "Név megadása kötelező!"+Environment.NewLine;
                if (okew) { controlfocus = tb_nev; }
                okew = false;
            }
            // Only the text type is checked for sizes: zero rows or columns would leave a default
            // text limit of zero characters.
            if (cbmetatip.SelectedIndex == 0)
            {
                if (num_oszlopok.Value == 0)
                {
                    hibak += "Oszlopok száma nem lehet 0!" + Environment.NewLine;
                    if (okew) { controlfocus = num_oszlopok; }
                    okew = false;
                }
                if (num_sorok.Value == 0)
                {
                    hibak += "Sorok száma nem lehet 0!" + Environment.NewLine;
                    if (okew) { controlfocus = num_sorok; }
                    okew = false;
                }
            }
            if (!okew)
            {
                // controlfocus is never null here, since every branch that clears okew also sets
                // it first.
                MessageBox.Show(this,hibak, "Hibák", MessageBoxButton.OK, MessageBoxImage.Error);
                controlfocus.Focus();
            }
            else
            {
                // On success the id stored in adat is copied to metatipusid, where the caller can
                // read it after the dialog closes; on failure the dialog stays open with the
                // entered data.
                if (dbc.MetatipusAddOrModi(this.adat))
                {
                    this.metatipusid = this.adat.metatipusid;
                    this.DialogResult = true;
                }
                else
                {
                    MessageBox.Show("Nem sikerült a változás! Hibák a jelenteseiben lehetnek...");
                }
            }
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and returns false to the
            // caller.
            DialogResult = false;

        }

        /// <summary>
        /// Opens the list editor on this window's xmllista and, if the editor returns true, rebinds
        /// the default picker to the edited items.
        /// </summary>
        private void btn_defaultlista_Click(object sender, RoutedEventArgs e)
        {
            // The current choice is saved before editing so it can be restored if its key still
            // exists afterwards.
            var elem = cb_defaultlista.SelectedItem as metatipuslistaelem;
            crmlistapopup kl = new crmlistapopup();
            kl.Owner = this;
            kl.xmllista = this.xmllista;
            kl.ShowDialog();
            if (kl.DialogResult == true)
            {
                // Clearing ItemsSource first makes the combo rebuild its items even when mlista is
                // the same collection object.
                cb_defaultlista.ItemsSource = null;
                cb_defaultlista.ItemsSource = xmllista.mlista;
                cb_defaultlista.DisplayMemberPath = CustomResources.GetString("TVALUE");
                cb_defaultlista.SelectedValuePath = CustomResources.GetString("TKEY");
                if (elem != null)
                {
                    cb_defaultlista.SelectedValue = elem.Key;
                }
                // If the old key is gone or nothing was chosen, the first item becomes the default
                // whenever the list has any items.
                if (cb_defaultlista.SelectedItem == null
                    && xmllista.mlista.Count() > 0)
                    cb_defaultlista.SelectedIndex = 0;
            }

        }
    }
}
