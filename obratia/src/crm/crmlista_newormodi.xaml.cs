/*
 * Builds a window that creates or edits a stored search definition of one CRM type: a name, the
 * type id and an XML condition set. Before the window loads, the caller sets crmtipusid and
 * optionally self. The Loaded handler fills the fixed filter controls and then adds one grid row
 * per meta field. Each row has an include checkbox named cb_{metaid} and an input control named
 * m{metaid}, plus m{metaid}_2 for ranges, and each input's Tag holds the metaid. On save,
 * Getxmlfromcontrolls collects the grid children by control type and pairs each one with its
 * include checkbox through that Tag. It writes one m element per included condition, and
 * CrmMentettkeresesekAddOrModi stores the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Linq;
using obratiacommon;
using daldalix;

namespace obratia.crm
{
    /// <summary>
    /// Interaction logic for crmlista_newormodi.xaml
    /// </summary>
    public partial class crmlista_newormodi : Window
    {
        /// <summary>
        /// CRM type id, set by the caller before the window loads. It is cast to Int16 when the
        /// type, its meta fields and the saved record are handled, and the value 1 switches the
        /// partner control to aktiv 2.
        /// </summary>
        public Int32 crmtipusid = 0;
        /// <summary>
        /// Zero means a new search. Otherwise it is the keresesid of the search to load. After a
        /// successful save it takes the record's keresesid.
        /// </summary>
        public Int32 self = 0;
        /// <summary>
        /// Starts as a fresh instance, so for a new search every ExistsCrmString or GetCrmString
        /// call in the Loaded handler receives this instance's wherset rather than a loaded one.
        /// </summary>
        private crmmentettkeresesek selfcrm = new crmmentettkeresesek();
        private List<PartnerDisplay> partnerek;
        private torzsadatok dbc = new torzsadatok();
        
        public crmlista_newormodi()
        {
            InitializeComponent();
            // The controls are built in Loaded rather than here because crmtipusid and self are
            // assigned after construction and are only read once the window loads.
            Loaded += crmlista_newormodi_Loaded;
        }

        void crmlista_newormodi_Loaded(object sender, RoutedEventArgs e)
        {
            // The type name is appended to the window title, giving "Title - typename".
            var tipus = dbc.GetCrmTipus((Int16)crmtipusid);
            Title = Title + " - " + tipus.crmtipusnev;
            // The partner list is fetched once and handed to the partner control as its tukor
            // source.
            partnerek = dbc.GetAllPartnerDisplayCrmhez(1,0,0,null);
            partneridx.tukor = partnerek;
            partneridx.NewPartnerEnable = ujogok.JogaVan(20);
            // Type 1 gives aktiv 2, and every other type gives 1.
            partneridx.aktiv = crmtipusid == 1 ? (Int16)2 : (Int16)1;

            if (self != 0)
            {
                selfcrm = dbc.GetCrmMentettkereses(self);
                // Each fixed filter's checkbox shows whether the saved condition set contains that
                // key.
                megnevezeskell.IsChecked = dbc.ExistsCrmString(selfcrm.wherset, "nevobject");
                tb_nevobject.Text = dbc.GetCrmString(selfcrm.wherset, "nevobject", "eqhu");

                int partner;
                // When the partner value is missing or not numeric, TryParse leaves partner at 0.
                // Getxmlfromcontrolls treats 0 as no partner selected.
                int.TryParse(dbc.GetCrmString(selfcrm.wherset, "partner", "eqhu"),out partner);

                partneridx.LastPartner = partner;

                partnerkell.IsChecked = dbc.ExistsCrmString(selfcrm.wherset, "partner");
                tb_nev.Text = selfcrm.keresesnev;
            }
            else
            {
                partneridx.LastPartner = 0;
            }


            cb_felelos.ItemsSource = dbc.GetAllUser();
            cb_felelos.DisplayMemberPath = "krusernev";
            cb_felelos.SelectedValuePath = "kruserid";
            // A new search preselects the current user. An existing search uses its stored felelos
            // value, and the ?? falls back to the current user when that value is null.
            cb_felelos.SelectedValue = (self == 0) ? prgvar.Aktuseradat.kruserid.ToString() : dbc.GetCrmString(selfcrm.wherset, "felelos", "eqhu") ?? prgvar.Aktuseradat.kruserid.ToString();
            // Runs in both paths. For a new search it checks the wherset of the fresh selfcrm
            // instance.
            feleloskell.IsChecked = dbc.ExistsCrmString(selfcrm.wherset, "felelos");

            // These four status choices use keys 0 to 3. The selected key is saved as the
            // statuscompleted condition.
            List<CrmObjectStatusItem> strl = new List<CrmObjectStatusItem>();
            strl.Add(new CrmObjectStatusItem() { Value = Properties.Resources.MindegyiKkkell, Key = 0 });
            strl.Add(new CrmObjectStatusItem() { Value = Properties.Resources.Midgegylezrt, Key = 1 });
            strl.Add(new CrmObjectStatusItem() { Value = Properties.Resources.Midgegylezratlan, Key = 2 });
            strl.Add(new CrmObjectStatusItem() { Value = Properties.Resources.Kizrolag_lezrt, Key = 3 });
            cb_status.ItemsSource = strl;
            cb_status.DisplayMemberPath = "Value";
            cb_status.SelectedValuePath = "Key";
            // This branch tests selfcrm.keresesid, not self. When no value is stored, or the
            // search is new, "0" selects the first choice.
            cb_status.SelectedValue = (selfcrm.keresesid != 0) ? dbc.GetCrmString(selfcrm.wherset, "statuscompleted", "eqhu") ?? "0": "0";
            statuskell.IsChecked = dbc.ExistsCrmString(selfcrm.wherset, "statuscompleted");

            // Each returned meta field becomes one grid row. metatipus selects the input: 0 text,
            // 1 numeric range, 2 date range, 3 list, 4 checkbox, 5 radio group.
            var lmettk = dbc.GetAllCrmObjectMetatipusai((Int16)crmtipusid);
            // Dynamic rows start at grid row index 5. rs grows by one per meta field, so field n
            // lands in row 5+n.
            int rs = 5;
            foreach (var o in lmettk)
            {
                RowDefinition rd = new RowDefinition();
                rd.Height = new GridLength(40, GridUnitType.Auto);
                // Adds the auto-height row that this field's controls are placed into.
                fogrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                TextBlock label = new TextBlock();
                label.Style = seged.Style;
                label.Text = o.label;
                label.TextWrapping = TextWrapping.Wrap;
                Grid.SetRow(label, rs);
                Grid.SetColumn(label, 0);
                fogrid.Children.Add(label);

                CheckBox cb = new CheckBox();
                cb.Content = Properties.Resources.Be_;
                cb.FlowDirection = FlowDirection.RightToLeft;
                // The cb_{metaid} name is the key that Getxmlfromcontrolls uses to find the
                // include checkbox for each input.
                cb.Name = "cb_" + o.metaid.ToString();
                Grid.SetRow(cb, rs);
                // The row is included when the stored wherset has an m{metaid} key.
                cb.IsChecked = dbc.ExistsCrmString(selfcrm.wherset, "m" + o.metaid.ToString());
                Grid.SetColumn(cb, 1);
                fogrid.Children.Add(cb);

                if (o.metatipus == 0)
                {
                    System.Windows.Controls.TextBox textbox = new System.Windows.Controls.TextBox();
                    textbox.Tag = o.metaid;
                    textbox.Margin = new Thickness(0, 5, 0, 5);
                    // Allowed length is columns times rows, so 20 columns and 3 rows give 60. The
                    // width is 10 + 7 per column, capped at 750, so 20 columns give 150.
                    textbox.MaxLength = o.oszlopokszama*o.sorokszama;
                    textbox.HorizontalAlignment = HorizontalAlignment.Left;
                    textbox.Width =  Math.Min(10 + o.oszlopokszama * 7,750);
                    textbox.Name = "m" + o.metaid.ToString();
                    // A new search shows the field's default. An existing search shows the stored
                    // eqhu value.
                    textbox.Text = (self == 0) ? o.defaultertek : dbc.GetCrmString(selfcrm.wherset, "m" + o.metaid.ToString(), "eqhu");
                    Grid.SetRow(textbox, rs);
                    Grid.SetColumn(textbox, 2);
                    fogrid.Children.Add(textbox);
                }
        
                // A numeric range uses two boxes. The lower bound is stored in the eqhu attribute
                // and the upper bound in the tipus attribute. The box named m{metaid} is the lower
                // bound, and m{metaid}_2 is the upper bound.
                if (o.metatipus == 1)
                {
                    var ntb = new TextBox.NumericTextBox();
                    ntb.Tag = o.metaid;
                    ntb.Margin = new Thickness(0, 5, 0, 5);
                    // A null maximalishossz counts as 1. The width is 10 + 7 per character, capped
                    // at 200, so a length of 10 gives 80.
                    ntb._textbox.MaxLength =   (o.maximalishossz ?? 1) ;
                    ntb.HorizontalAlignment = HorizontalAlignment.Left;
                    ntb.Width = Math.Min(10 + ((o.maximalishossz ?? 1) * 7),200);
                    ntb.Mask = strproc.GetNumeditMask(o.tizedesekszama);
                    double val = 0;
                    var valstr = dbc.GetCrmString(selfcrm.wherset, "m" + o.metaid.ToString(), "eqhu");
                    // Saved numbers use '.' as the decimal separator, so it is replaced with ','
                    // before double.TryParse. TryParse uses the current culture, which this step
                    // expects to read ',' as the decimal mark.
                    if (!String.IsNullOrWhiteSpace(valstr))
                        valstr = valstr.Replace('.', ',');
                    // A new search parses the default instead. A failed parse leaves the value at
                    // 0.
                    double.TryParse(self == 0 ? o.defaultertek : valstr, out val);
                    ntb.Value = val;
                    Grid.SetRow(ntb, rs);
                    Grid.SetColumn(ntb, 2);
                    ntb.Name = "m" + o.metaid.ToString();
                    fogrid.Children.Add(ntb);

                    var ntb2 = new TextBox.NumericTextBox();
                    ntb2.Tag = o.metaid;
                    // The upper box sits 30 past the lower box's width, and the dash sits 12 past
                    // it. With a width of 80, the dash is at 92 and the second box at 110.
                    ntb2.Margin = new Thickness(ntb.Width + 30, 5, 0, 5);
                    ntb2._textbox.MaxLength = (o.maximalishossz ?? 1) ;
                    ntb2.HorizontalAlignment = HorizontalAlignment.Left;
                    ntb2.Width =  Math.Min(10 + ((o.maximalishossz ?? 1) * 7),200);
                    ntb2.Mask = strproc.GetNumeditMask(o.tizedesekszama);
                    double val2 = 0;
                    // The upper bound is read from the tipus attribute of the same m{metaid}
                    // condition.
                    var valstr2 = dbc.GetCrmString(selfcrm.wherset, "m" + o.metaid.ToString(), "tipus");
                    if (!String.IsNullOrWhiteSpace(valstr2))
                        valstr2 = valstr2.Replace('.', ',');
                    double.TryParse(self == 0 ? o.defaultertek : valstr2, out val2);
                    ntb2.Value = val2;
                    Grid.SetRow(ntb2, rs);
                    Grid.SetColumn(ntb2, 2);
                    ntb2.Name = "m" + o.metaid.ToString()+"_2";
                    fogrid.Children.Add(ntb2);

                    TextBlock tb = new TextBlock();
                    tb.Text = "-";
                    tb.Margin = new Thickness(ntb.Width + 12, 5, 0, 5);
                    
                    Grid.SetRow(tb, rs);
                    Grid.SetColumn(tb, 2);
                    fogrid.Children.Add(tb);


                }

               
                // A date range uses two pickers, with the same attribute layout and naming as the
                // numeric range.
                if (o.metatipus == 2)
                {
                    Xceed.Wpf.Toolkit.DateTimePicker dtp = new Xceed.Wpf.Toolkit.DateTimePicker();
                    dtp.Tag = o.metaid;
                    dtp.Margin = new Thickness(0, 5, 0, 5);
                    dtp.HorizontalAlignment = HorizontalAlignment.Left;
                    dtp.Width = 200;
                    string date = string.Empty;
                    if (self != 0)
                    {
                        date = dbc.GetCrmString(selfcrm.wherset, "m" + o.metaid.ToString(), "eqhu");
                        // When the stored value is blank, the default date from
                        // GetMetaDateDefaultErtek is used. defaultertek must parse as a short
                        // here, or short.Parse throws.
                        if(string.IsNullOrWhiteSpace(date)) date = strproc.GetMetaDateDefaultErtek( short.Parse(o.defaultertek), o.formatum);
                    }
                    else
                    {
                        date = strproc.GetMetaDateDefaultErtek(short.Parse(o.defaultertek), o.formatum);
                    }
                        
                    // Convert.ToDateTime parses the string with the current culture. The saved
                    // yyyy.MM.dd form has to be readable by that culture.
                    dtp.DefaultValue = Convert.ToDateTime(date);
                    dtp.Value = Convert.ToDateTime(date);
                    dtp.Format = Xceed.Wpf.Toolkit.DateTimeFormat.Custom;
                    dtp.FormatString = o.formatum;
                    Grid.SetRow(dtp, rs);
                    Grid.SetColumn(dtp, 2);
                    dtp.Name = "m" + o.metaid.ToString();
                    fogrid.Children.Add(dtp);

                    Xceed.Wpf.Toolkit.DateTimePicker dtp2 = new Xceed.Wpf.Toolkit.DateTimePicker();
                    dtp2.Tag = o.metaid;
                    // The fixed offset 230 is the first picker's width of 200 plus 30. The dash is
                    // placed at 212.
                    dtp2.Margin = new Thickness(230, 5, 0, 5);
                    dtp2.HorizontalAlignment = HorizontalAlignment.Left;
                    dtp2.Width = 200;
                    string date2 = string.Empty;
                    if (self != 0)
                    {
                        // The upper date is read from the tipus attribute.
                        date2 = dbc.GetCrmString(selfcrm.wherset, "m" + o.metaid.ToString(), "tipus");
                        if (string.IsNullOrWhiteSpace(date2)) date2 = strproc.GetMetaDateDefaultErtek(short.Parse(o.defaultertek), o.formatum);
                    }
                    else
                    {
                        date2 = strproc.GetMetaDateDefaultErtek(short.Parse(o.defaultertek), o.formatum);
                    }
                    dtp2.DefaultValue = Convert.ToDateTime(date2);
                    dtp2.Value = Convert.ToDateTime(date2);
                    dtp2.Format = Xceed.Wpf.Toolkit.DateTimeFormat.Custom;
                    dtp2.FormatString = o.formatum;
                    Grid.SetRow(dtp2, rs);
                    Grid.SetColumn(dtp2, 2);
                    dtp2.Name = "m" + o.metaid.ToString() + "_2";
                    fogrid.Children.Add(dtp2);

                    TextBlock tb = new TextBlock();
                    tb.Text = "-";
                    tb.Margin = new Thickness(dtp.Width + 12, 5, 0, 5);

                    Grid.SetRow(tb, rs);
                    Grid.SetColumn(tb, 2);
                    fogrid.Children.Add(tb);
                }
                // The list choices come from metatipuslista parsing listaxml. Keys become the
                // selected values, and Value is the displayed text.
                if (o.metatipus == 3)
                {
                    ComboBox cb2 = new ComboBox();
                    cb2.Tag = o.metaid;
                    cb2.Margin = new Thickness(0, 5, 0, 5);
                    cb2.HorizontalAlignment = HorizontalAlignment.Left;
                    cb2.Width = 400;
                    metatipuslista l = new metatipuslista();
                    l.xmlstring = o.listaxml;
                    cb2.ItemsSource = l.mlista;
                    cb2.DisplayMemberPath = "Value";
                    cb2.SelectedValuePath = "Key";
                    string cbvalue = string.Empty;
                    if (self != 0)
                    {
                        cbvalue = dbc.GetCrmString(selfcrm.wherset, "m" + o.metaid.ToString(), "eqhu");
                        if(string.IsNullOrWhiteSpace(cbvalue)) cbvalue = o.defaultertek;
                    }
                    else
                    {
                        cbvalue = o.defaultertek;
                    }
                    // If the stored value matches no key, SelectedValue stays null, and the
                    // default key is tried next.
                    cb2.SelectedValue =cbvalue;
                    if (cb2.SelectedValue == null)
                        cb2.SelectedValue = o.defaultertek;
                    Grid.SetRow(cb2, rs);
                    Grid.SetColumn(cb2, 2);
                    cb2.Name = "m" + o.metaid.ToString();
                    fogrid.Children.Add(cb2);
                }
                // A single checkbox whose stored value is the text written by bool?.ToString() on
                // save.
                if (o.metatipus == 4)
                {
                    CheckBox checkbox = new CheckBox();
                    checkbox.Tag = o.metaid;
                    checkbox.Margin = new Thickness(0, 5, 0, 5);
                    checkbox.HorizontalAlignment = HorizontalAlignment.Left;
                    string cbb = string.Empty;
                    if (self != 0)
                    {
                        cbb = dbc.GetCrmString(selfcrm.wherset, "m" + o.metaid.ToString(), "eqhu");
                        if(string.IsNullOrWhiteSpace(cbb))cbb = o.defaultertek;
                    }
                    else
                    {
                        cbb = o.defaultertek;
                    }
                    // A blank value gives unchecked. Otherwise Convert.ToBoolean must accept the
                    // text, for example "True", or it throws.
                    checkbox.IsChecked = !string.IsNullOrWhiteSpace(cbb) && Convert.ToBoolean(cbb);
                    Grid.SetRow(checkbox, rs);
                    Grid.SetColumn(checkbox, 2);
                    checkbox.Name = "m" + o.metaid.ToString();
                    fogrid.Children.Add(checkbox);
                }

                // A radio group. Each button carries its list key in CommandParameter and the
                // field's m{metaid} name in Tag, which the save step writes as the metaid.
                if (o.metatipus == 5)
                {
                    StackPanel panel = new StackPanel();
                    panel.Tag = o.metaid;
                    panel.Orientation = Orientation.Vertical;
                    panel.Margin = new Thickness(0, 5, 0, 5);
                    panel.HorizontalAlignment = HorizontalAlignment.Left;
                    panel.Width = 400;
                    string rdvalue = string.Empty;
                    if (self != 0)
                    {
                        rdvalue = dbc.GetCrmString(selfcrm.wherset, "m" + o.metaid.ToString(), "eqhu");
                        if(string.IsNullOrWhiteSpace(rdvalue))rdvalue = o.defaultertek;
                    }
                    else
                    {
                        rdvalue = o.defaultertek;
                    }
                    bool chk = false;
                    metatipuslista l = new metatipuslista();
                    l.xmlstring = o.listaxml;
                    RadioButton fir = null;
                    foreach (metatipuslistaelem item in l.mlista)
                    {
                        RadioButton rdc = new RadioButton();
                        rdc.Content = item.Value;
                        rdc.CommandParameter = item.Key;
                        rdc.Tag = "m" + o.metaid.ToString();
                        // The per-field GroupName keeps each field's buttons mutually exclusive,
                        // even though all the groups share the grid.
                        rdc.GroupName = "m" + o.metaid.ToString();
                        rdc.Name = "m" + o.metaid.ToString() + "_" + item.Sorrend.ToString();
                        rdc.IsChecked = item.Key == rdvalue;
                        if (item.Key == rdvalue)
                            chk = true;
                        rdc.Margin = new Thickness(0, 2, 0, 2);
                        panel.Children.Add(rdc);
                        if (fir == null) fir = rdc;
                    }

                    // When no key matches the stored or default value, the first button is
                    // checked. An empty list leaves fir null and nothing is checked.
                    if (!chk)
                    {
                        if (fir != null) fir.IsChecked = true;
                    }

                    Grid.SetRow(panel, rs);
                    Grid.SetColumn(panel, 2);
                    panel.Name = "m" + o.metaid.ToString();
                    fogrid.Children.Add(panel);
                }

                rs++;
            }
            // Focus goes to the search name, the one value that saving requires.
            tb_nev.Focus();
        }

        /// <summary>
        /// Saving is refused with a message while the search name is blank. Otherwise the condition
        /// XML and the metadata are stored through CrmMentettkeresesekAddOrModi.
        /// </summary>
        private void btnSaave_Click(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrWhiteSpace(tb_nev.Text))
            {
                MessageBox.Show(Properties.Resources.Nincsmegadvazonostthat);
                tb_nev.Focus();
                return;
            }
          crmmentettkeresesek cment = new crmmentettkeresesek();

            cment.wherset= Getxmlfromcontrolls();
            cment.keresesnev = tb_nev.Text;
            cment.crmtipusid = (Int16)crmtipusid;
            // keresesid carries self, so zero marks a new record and any other value marks the
            // record to update.
            cment.keresesid = self;

            if (dbc.CrmMentettkeresesekAddOrModi(cment))
            {
                // self is refreshed from cment.keresesid after the call. A caller reading self
                // after DialogResult gets the id the record holds at that point.
                self = cment.keresesid;
                DialogResult = true;
            }
            else
            {
                MessageBox.Show(Properties.Resources.Hibanltazmentsorn);
            }

        }

        /// <summary>
        /// Builds the wherset XML. Each included condition becomes one m element with a metaid, an
        /// eqhu value and a tipus attribute. tipus is "string" except for numeric and date ranges,
        /// where it holds the upper bound. Fixed filters are written only when their checkbox is
        /// ticked and they have a value.
        /// </summary>
        private string Getxmlfromcontrolls()
        {
            var elem = XElement.Parse("<wherset></wherset>");

            if (megnevezeskell.IsChecked == true && !string.IsNullOrWhiteSpace(tb_nevobject.Text))
            {
                XElement wheres = new XElement("m", new XAttribute("metaid", "nevobject"), new XAttribute("eqhu", tb_nevobject.Text.Trim()), new XAttribute("tipus", "string"));
                elem.Add(wheres);
            }

            // A partner of 0 is skipped, even when the box is ticked.
            if (partnerkell.IsChecked == true && partneridx.LastPartner != 0)
            {
                XElement wheres = new XElement("m", new XAttribute("metaid", "partner"), new XAttribute("eqhu", partneridx.LastPartner.ToString()), new XAttribute("tipus", "string"));
                elem.Add(wheres);
            }

            if (statuskell.IsChecked == true && cb_status.SelectedItem != null)
            {
                XElement wheres = new XElement("m", new XAttribute("metaid", "statuscompleted"), new XAttribute("eqhu", cb_status.SelectedValue ), new XAttribute("tipus", "string"));
                elem.Add(wheres);
            }

            if (feleloskell.IsChecked == true && cb_felelos.SelectedItem != null)
            {
                XElement wheres = new XElement("m", new XAttribute("metaid", "felelos"), new XAttribute("eqhu", cb_felelos.SelectedValue ), new XAttribute("tipus", "string"));
                elem.Add(wheres);
            }

            // Lists every checkbox in the grid, so the per-field include checkboxes named
            // cb_{metaid} are available for lookup. It also contains the type-4 inputs, whose
            // names differ.
            var checkboxok = fogrid.Children.OfType<CheckBox>().ToList();

            // Szövegboxok

            var szovegboxok = fogrid.Children.OfType<System.Windows.Controls.TextBox>().Where(x => x.Name.Substring(0, 1) == "m");
            foreach (System.Windows.Controls.TextBox tb in szovegboxok)
            {
                // The metaid is taken from the Tag and used to find the matching cb_{metaid}
                // checkbox. An empty text box is skipped even when it is included.
                int id = 0; int.TryParse(tb.Tag.ToString(), out id);

                CheckBox chk = checkboxok.Where<CheckBox>(x => x.Name == "cb_" + id.ToString()).FirstOrDefault<CheckBox>();
                if (chk != null && chk.IsChecked == true && !string.IsNullOrWhiteSpace(tb.Text))
                {
                    XElement wheres = new XElement("m", new XAttribute("metaid", tb.Name), new XAttribute("eqhu", tb.Text), new XAttribute("tipus", "string"));
                    elem.Add(wheres);
                }

            }

            // vakBoxok
            var vakboxok = fogrid.Children.OfType<TextBox.NumericTextBox>().Where<TextBox.NumericTextBox>(x => x.Name.Substring(0, 1) == "m").ToList<TextBox.NumericTextBox>();
            foreach (TextBox.NumericTextBox tb in vakboxok)
            {
                int id = 0; 
                int.TryParse(tb.Tag.ToString(), out id);

                // Only the lower box, whose name has no '_', drives each pair, so a range is
                // written once. Its _2 partner supplies the upper bound.
                if (id != 0 && tb.Name.IndexOf('_') < 0)
                {
                    TextBox.NumericTextBox tb2 = vakboxok.Where<TextBox.NumericTextBox>(x => x.Name == "m" + id.ToString() + "_2").FirstOrDefault<TextBox.NumericTextBox>();
                    CheckBox chk = checkboxok.Where<CheckBox>(x => x.Name == "cb_" + id.ToString()).FirstOrDefault<CheckBox>();
                    if (chk != null && chk.IsChecked == true && tb2 != null)
                    {
                        // Both values are written with '.' as the decimal separator. For example,
                        // 1,5 and 10 give eqhu="1.5" and tipus="10".
                        XElement wheres = new XElement("m", new XAttribute("metaid", tb.Name), new XAttribute("eqhu", tb.Value.ToString().Replace(',','.')), new XAttribute("tipus", tb2.Value.ToString().Replace(',', '.')));
                        elem.Add(wheres);
                    }
                }

            }

            //DatePickerek

            var datepickerek = fogrid.Children.OfType<Xceed.Wpf.Toolkit.DateTimePicker>().Where<Xceed.Wpf.Toolkit.DateTimePicker>(x => x.Name.Substring(0, 1) == "m").ToList<Xceed.Wpf.Toolkit.DateTimePicker>();
            foreach (Xceed.Wpf.Toolkit.DateTimePicker tb in datepickerek)
            {
                int id = 0; int.TryParse(tb.Tag.ToString(), out id);

                if (id != 0 && tb.Name.IndexOf('_') < 0)
                {
                    // Pairing works as for numeric ranges: the lower picker looks up its m{id}_2
                    // partner.
                    Xceed.Wpf.Toolkit.DateTimePicker tb2 = datepickerek.Where<Xceed.Wpf.Toolkit.DateTimePicker>(x => x.Name == "m" + id.ToString() + "_2").FirstOrDefault<Xceed.Wpf.Toolkit.DateTimePicker>();
                    CheckBox chk = checkboxok.Where<CheckBox>(x => x.Name == "cb_" + id.ToString()).FirstOrDefault<CheckBox>();
                    if (chk != null && chk.IsChecked == true && tb2 != null)
                    {
                        // Dates are written as yyyy.MM.dd, and a cleared picker gives an empty string.
                        XElement wheres = new XElement("m", new XAttribute("metaid", tb.Name), new XAttribute("eqhu", tb.Value == null ? string.Empty : Convert.ToDateTime(tb.Value).ToString("yyyy.MM.dd")), new XAttribute("tipus", tb2.Value == null ? string.Empty : Convert.ToDateTime(tb2.Value).ToString("yyyy.MM.dd")));
                        elem.Add(wheres);
                    }
                }
            }

            //ComboBoxok

            var comboként = fogrid.Children.OfType<ComboBox>().Where<ComboBox>(x => x.Name.Substring(0, 1) == "m");
            foreach (ComboBox tb in comboként)
            {
                int id = 0; int.TryParse(tb.Tag.ToString(), out id);

                CheckBox chk = checkboxok.Where<CheckBox>(x => x.Name == "cb_" + id.ToString()).FirstOrDefault<CheckBox>();
                if (chk != null && chk.IsChecked == true && tb.SelectedItem != null)
                {
                    // The saved value is the selected item's Key, which the Loaded handler matches
                    // again through SelectedValue.
                    XElement wheres = new XElement("m", new XAttribute("metaid", tb.Name), new XAttribute("eqhu", tb.SelectedItem == null ? string.Empty : tb.SelectedValue.ToString()), new XAttribute("tipus", "string"));
                    elem.Add(wheres);
                }

            }

            //Checkboxok

            var checkbos = fogrid.Children.OfType<CheckBox>().Where<CheckBox>(x => x.Name.Substring(0, 1) == "m");
            foreach (CheckBox tb in checkbos)
            {
                int id = 0; int.TryParse(tb.Tag.ToString(), out id);

                CheckBox chk = checkboxok.Where<CheckBox>(x => x.Name == "cb_" + id.ToString()).FirstOrDefault<CheckBox>();
                if (chk != null && chk.IsChecked == true)
                {
                    // The value is bool?.ToString(), such as "True" or "False", which
                    // Convert.ToBoolean reads back on load.
                    XElement wheres = new XElement("m", new XAttribute("metaid", tb.Name), new XAttribute("eqhu", tb.IsChecked.ToString()), new XAttribute("tipus", "string"));
                    elem.Add(wheres);
                }

            }

            //már csak a radiókundit keresem ki

          var radik =   fogrid.Children.OfType<StackPanel>().Where<StackPanel>(x => x.Name.Substring(0, 1) == "m");
           
            foreach (StackPanel tb in radik)
            {
                int id = 0; int.TryParse(tb.Tag.ToString(), out id);

                CheckBox chk = checkboxok.Where<CheckBox>(x => x.Name == "cb_" + id.ToString()).FirstOrDefault<CheckBox>();
                if (chk != null && chk.IsChecked == true)
                {
                    // Only a checked button is written, and it takes its metaid from its Tag. The
                    // shared GroupName allows at most one checked button per group.
                    IEnumerable<RadioButton> rds = tb.Children.OfType<RadioButton>();
                    foreach (RadioButton rd in rds)
                    {
                        if (rd.IsChecked == true)
                        {
                            XElement wheres = new XElement("m", new XAttribute("metaid", rd.Tag.ToString()), new XAttribute("eqhu", Convert.ToString(rd.CommandParameter)), new XAttribute("tipus", "string"));
                            elem.Add(wheres);
                        }
                    }
                }
            }
            // Returns the wherset element as text. This text is the value stored in cment.wherset.
            return elem.ToString();
        }

    }
}
