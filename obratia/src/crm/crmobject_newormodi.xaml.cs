/*
 * A WPF dialog that creates or edits one CRM object of the type given in crmtipusid, adding an
 * input row for each meta field that type defines. The caller sets the public fields after
 * construction, and the Loaded handler reads them, loads the existing object when self is
 * non-empty, and fills both the fixed controls and the generated rows in fogrid. On save, the
 * generated controls are turned back into one XML string with an element per control, which goes
 * to dbc.CrmObjectAddOrModi with the other fields and an optional document record. Type 3 objects
 * carry one attached file, picked from disk or from the scan popup, which is copied into
 * prgvar.DokDirCeg after a successful save. A popup links the object to one item of the chosen
 * partner, kept as the ev, biztipid and bszam triple.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using Xceed.Wpf.Toolkit;
using obratiacommon;
using MessageBox = System.Windows.MessageBox;

namespace obratia.crm
{
    public partial class crmobject_newormodi : Window
    {
        /// <summary>
        /// Object type the window edits; the caller must set it before the window loads, because
        /// Loaded reads it to fetch the type name and its meta field list, and the value 3 turns on
        /// the document controls.
        /// </summary>
        public int crmtipusid;
        
        /// <summary>
        /// Parent ids are written to the new object only when creating and only when non-empty;
        /// when editing, the stored parents are kept instead.
        /// </summary>
        public Guid parent;
        public Guid parent_project;
        /// <summary>
        /// Id of the object being edited; Guid.Empty means a new object is being created. After a
        /// successful save it holds cmt.crmid, so the caller can read it once the dialog closes
        /// with true.
        /// </summary>
        public Guid self;
        
        /// <summary>
        /// Partner preselected in the partner picker, used only when creating a new object; when
        /// editing, the object's own partnerid is used.
        /// </summary>
        public int LastPartner;
        
        /// <summary>
        /// The loaded object when editing, or an empty crmobject when creating; save copies
        /// creation data, type, params and parents from it.
        /// </summary>
        crmobject selfcrm;
        /// <summary>
        /// Attached document of a type 3 object; null means no file is attached yet, which decides
        /// which document buttons are shown.
        /// </summary>
        dokumentumok selfdokumentum;
        /// <summary>
        /// Source of the file waiting to be attached: 0 none, 1 picked from disk, 2 produced by the
        /// scan popup. A file with 2 is deleted after it is copied into the document folder.
        /// </summary>
        short filetip;

        /// <summary>
        /// Linked item as a triple; ev 0 means nothing is linked, and the view and note buttons
        /// then do nothing.
        /// </summary>
        short ev;
        int biztipid;
        int bszam;
        
        List<PartnerDisplay> partnerek;
        torzsadatok dbc;
        /// <summary>
        /// The Loaded handler is hooked here, not run from the constructor, because it reads
        /// crmtipusid, self and LastPartner, which the caller can only set after construction.
        /// </summary>
        public crmobject_newormodi()
        {
            crmtipusid = 0;
            LastPartner = 0;

            selfcrm = new crmobject();
            selfdokumentum = null;
            filetip = 0;

            ev = 0;
            biztipid = 0;
            bszam = 0;

            dbc = new torzsadatok();
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(crmobject_newormodi_Loaded);
        }

        /// <summary>
        /// For type 3 objects without a document, only the file name, browse and scan controls are
        /// visible; once a document exists, only view and delete are. For every other type all six
        /// controls are hidden.
        /// </summary>
        void DocGombokVisible()
        {
            txtfajlnevf.Visibility= txtfajlnev.Visibility = btFile.Visibility = btscan.Visibility = prgvar.BooleanToVisibility(crmtipusid==3 && selfdokumentum==null);
            btview.Visibility = btdocdel.Visibility = prgvar.BooleanToVisibility(crmtipusid == 3 && selfdokumentum != null);
        }
        void crmobject_newormodi_Loaded(object sender, RoutedEventArgs e)
        {
            // The type name is appended to the window title defined in XAML.
            crmtipusok ctipus = dbc.GetCrmTipus((short)crmtipusid);
            this.Title += "(" + ctipus.crmtipusnev;

            partnerek = dbc.GetAllPartnerDisplayCrmhez(1);
            partneridx.tukor = partnerek;
            partneridx.NewPartnerEnable = ujogok.JogaVan(20);
            // The partner picker gets 2 for type 1 objects and 1 for every other type.
            partneridx.aktiv = (crmtipusid == 1) ? (short)2 : (short)1;
            if (self != Guid.Empty)
            {
                selfcrm = dbc.GetCrmObject(self);

                if (selfcrm.crmtipusid == 3)
                {
                    // Only type 3 objects read their attached document, which drives
                    // DocGombokVisible below.
                    selfdokumentum = dbc.EgyDokKiolvas(selfcrm.crmid);
                }
                partneridx.LastPartner = selfcrm.partnerid;
                tb_nev.Text = selfcrm.megnevezes;
                ev = selfcrm.ev;
                biztipid = selfcrm.bitipid;
                bszam = selfcrm.bszam;
            }
            else
            {
                partneridx.LastPartner = LastPartner;
            }

            cb_felelos.ItemsSource = dbc.GetAllUser();
            cb_felelos.DisplayMemberPath = "krusernev";
            cb_felelos.SelectedValuePath = "kruserid";
            // An existing object keeps its stored responsible user; a new object defaults to the
            // signed-in user.
            cb_felelos.SelectedValue = (self != Guid.Empty) ? selfcrm.felelos : prgvar.Aktuseradat.kruserid;

            List<CrmObjectStatusItem> allStatuslist = new List<CrmObjectStatusItem>();
            // The four status entries use keys 0 to 3, with display text from strproc.
            allStatuslist.Add(new CrmObjectStatusItem() { Value = strproc.GetCRMStatuszString(0), Key = 0 });
            allStatuslist.Add(new CrmObjectStatusItem() { Value = strproc.GetCRMStatuszString(1), Key = 1 });
            allStatuslist.Add(new CrmObjectStatusItem() { Value = strproc.GetCRMStatuszString(2), Key = 2 });
            allStatuslist.Add(new CrmObjectStatusItem() { Value = strproc.GetCRMStatuszString(3), Key = 3 });

            cb_status.ItemsSource = allStatuslist;
            cb_status.DisplayMemberPath = "Value";
            cb_status.SelectedValuePath = "Key";
            // A new object starts with status 2.
            cb_status.SelectedValue = (selfcrm.crmid != Guid.Empty) ? selfcrm.statusz : 2;
            
            DocGombokVisible();

            List<crmmetatipusdisplay> meta=dbc.GetAllCrmObjectMetatipusai((short)crmtipusid);

            // Generated rows start at grid row 5 and go down by one per meta field, in the order
            // the type's meta list returns them.
            int sor=5;
            foreach (crmmetatipusdisplay mt in meta)
            {
                RowDefinition nrow = new RowDefinition();
                // With GridUnitType.Auto the row sizes to its content, so the 40 has no effect on
                // the height.
                nrow.Height = new System.Windows.GridLength(40, GridUnitType.Auto);
                fogrid.RowDefinitions.Add(nrow);


                TextBlock nlabel = new TextBlock();
                nlabel.Style = seged.Style;
                nlabel.Text = mt.label;
                nlabel.TextWrapping = TextWrapping.Wrap;
                Grid.SetRow(nlabel, sor);
                Grid.SetColumn(nlabel, 0);
                fogrid.Children.Add(nlabel);

                // Each generated control is named "meta" plus the metaid; Getxmlfromcontrolls uses
                // that name as the XML element name, so it ties a saved value to its field.
                if (mt.metatipus == 0)//Egysoros TextBox
                {
                    System.Windows.Controls.TextBox ntb = new System.Windows.Controls.TextBox();
                    ntb.Margin = new Thickness(0, 5, 0, 5);
                    // The text limit is columns times rows; for example 20 columns and 3 rows
                    // allow 60 characters.
                    ntb.MaxLength = mt.oszlopokszama*mt.sorokszama;
                    ntb.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    // Width grows 7 pixels per column plus 10, up to 800; 20 columns give 150. A
                    // field with more than one row is 25 pixels high per row, up to 100, so 3 rows
                    // give 75 and 5 rows give 100.
                    ntb.Width = Math.Min(10 + mt.oszlopokszama * 7, 800);

                    if (mt.sorokszama > 1)
                    {
                        ntb.Height = Math.Min(25 * mt.sorokszama, 100);
                        ntb.TextWrapping = TextWrapping.Wrap;
                        ntb.AcceptsReturn = true;
                        ntb.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                    }

                    ntb.Name = "meta" + mt.metaid.ToString();
                    // An edited object shows its stored value; a new object shows the field's
                    // default text.
                    ntb.Text = (self != Guid.Empty) ? dbc.GetCrmStringObject(selfcrm.meta, mt.metaid.ToString()) : mt.defaultertek;
                    Grid.SetRow(ntb, sor);
                    Grid.SetColumn(ntb, 1);
                    fogrid.Children.Add(ntb);
                }

                if (mt.metatipus == 1)//Numerikus TextBox
                {
                    TextBox.NumericTextBox ntnb = new TextBox.NumericTextBox();
                    ntnb.Margin = new Thickness(0, 5, 0, 5); 
                    
                    // Without a maximum length the box accepts one character and is 17 pixels wide
                    // (10 + 1 × 7, cap 200).
                    ntnb._textbox.MaxLength = (mt.maximalishossz == null) ? 1 : (int)mt.maximalishossz;
                    ntnb.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    ntnb.Width = Math.Min(10 + ((mt.maximalishossz == null) ? 1 : (int)mt.maximalishossz) * 7, 200);
                    if (mt.minimumertek != null) ntnb.MinValue = mt.minimumertek.Value;
                    if (mt.maximumertek != null) ntnb.MaxValue = mt.maximumertek.Value;
                    ntnb.Mask = strproc.GetNumeditMask(mt.tizedesekszama);
                    double dnvalue = 0;
                    // Numbers are stored with a dot separator (Getxmlfromcontrolls swaps ',' for
                    // '.'), so the dot is turned back into a comma before parsing; a stored "12.5"
                    // is parsed as "12,5". If parsing fails, the value stays 0.
                    string s= dbc.GetCrmStringObject(selfcrm.meta, mt.metaid.ToString());
                    if (!string.IsNullOrWhiteSpace(s)) s = s.Replace('.', ',');
                    double.TryParse((self != Guid.Empty) ? s : mt.defaultertek, out dnvalue);
                    ntnb.Value = dnvalue;

                    Grid.SetRow(ntnb, sor);
                    Grid.SetColumn(ntnb, 1);
                    ntnb.Name = "meta" + mt.metaid.ToString();
                    fogrid.Children.Add(ntnb);



                }

                if (mt.metatipus == 2)//Dátum
                {
                    DateTimePicker ndatum = new DateTimePicker();
                    ndatum.Margin = new Thickness(0, 5, 0, 5);
                    ndatum.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    ndatum.Width = 200;
                    // The Tag keeps the field's format string, which Getxmlfromcontrolls uses
                    // again to write the chosen date.
                    ndatum.Tag = mt.formatum;
                    string sdatum=string.Empty;
                    if (self != Guid.Empty)
                    {
                        sdatum = dbc.GetCrmStringObject(selfcrm.meta, mt.metaid.ToString());
                        // When the stored date is empty, or when creating, the default comes from
                        // strproc.GetMetaDateDefaultErtek; the field's default text must then
                        // parse as a short, or Int16.Parse throws.
                        if (string.IsNullOrWhiteSpace(sdatum)) sdatum = strproc.GetMetaDateDefaultErtek(Int16.Parse(mt.defaultertek),mt.formatum);
                    }
                    else 
                    {
                        sdatum = strproc.GetMetaDateDefaultErtek(Int16.Parse(mt.defaultertek), mt.formatum);
                    }

                    // An empty date string leaves the picker with no value, which is saved back as
                    // an empty element.
                    if (!string.IsNullOrWhiteSpace(sdatum))
                    {
                        ndatum.DefaultValue =Convert.ToDateTime(sdatum);
                        ndatum.Value = Convert.ToDateTime(sdatum);
                    }
                    ndatum.Format = DateTimeFormat.Custom;
                    ndatum.FormatString = mt.formatum;
                    Grid.SetRow(ndatum, sor);
                    Grid.SetColumn(ndatum, 1);
                    ndatum.Name = "meta" + mt.metaid.ToString();
                    fogrid.Children.Add(ndatum);
                }

                if (mt.metatipus == 3)//Lista
                {
                    ComboBox ncombo = new ComboBox();
                    ncombo.Margin = new Thickness(0, 5, 0, 5);
                    ncombo.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    ncombo.Width = 400;
                    metatipuslista ml = new metatipuslista();
                    // The selectable entries come from the field's list XML, with Key as the
                    // stored value and Value as the shown text.
                    ml.xmlstring = mt.listaxml;
                    ncombo.ItemsSource = ml.mlista;
                    ncombo.DisplayMemberPath = "Value";
                    ncombo.SelectedValuePath = "Key";

                    string sdatum = string.Empty;
                    if (self != Guid.Empty)
                    {
                        sdatum = dbc.GetCrmStringObject(selfcrm.meta, mt.metaid.ToString());
                        if (string.IsNullOrWhiteSpace(sdatum))  sdatum = mt.defaultertek;
                    }
                    else {sdatum = mt.defaultertek;}

                    ncombo.SelectedValue = sdatum;
                    // If the stored key matches no entry, SelectedValue stays null and the field's
                    // default key is tried instead.
                    if (ncombo.SelectedValue == null) ncombo.SelectedValue = mt.defaultertek;

                    Grid.SetRow(ncombo, sor);
                    Grid.SetColumn(ncombo, 1);
                    ncombo.Name = "meta" + mt.metaid.ToString();
                    fogrid.Children.Add(ncombo);
                }

                if (mt.metatipus == 4)//Checkbox
                {
                    CheckBox ncheckbox = new CheckBox();
                    ncheckbox.Margin = new Thickness(0, 5, 0, 5);
                    ncheckbox.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    string seged=string.Empty;
                    if (self != Guid.Empty)
                    {
                        seged = dbc.GetCrmStringObject(selfcrm.meta, mt.metaid.ToString());
                        if (string.IsNullOrWhiteSpace(seged)) seged = mt.defaultertek;
                    }
                    else { seged = mt.defaultertek; }
                    // Convert.ToBoolean takes "True" or "False" in any letter case, which matches
                    // what IsChecked.ToString() writes on save; an empty value leaves the box
                    // unchecked.
                    ncheckbox.IsChecked = (!string.IsNullOrWhiteSpace(seged) && Convert.ToBoolean(seged));

                    Grid.SetRow(ncheckbox, sor);
                    Grid.SetColumn(ncheckbox, 1);
                    ncheckbox.Name = "meta" + mt.metaid.ToString();
                    fogrid.Children.Add(ncheckbox);
               }

                if (mt.metatipus == 5)//Radiobox
                {
                    StackPanel radiostack = new StackPanel();
                    radiostack.Orientation = Orientation.Vertical;
                    radiostack.Margin = new Thickness(0, 5, 0, 5);
                    radiostack.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    radiostack.Width = 400;

                    string sdatum=string.Empty;
                    if (self != Guid.Empty)
                    {
                        sdatum = dbc.GetCrmStringObject(selfcrm.meta, mt.metaid.ToString());
                        if (string.IsNullOrWhiteSpace(sdatum)) sdatum = mt.defaultertek;
                    }
                    else { sdatum = mt.defaultertek; }
                    bool hkivalasztva = false;
                    metatipuslista ml = new metatipuslista();
                    ml.xmlstring = mt.listaxml;
                    RadioButton RadioGorthheke = null;
                    foreach (metatipuslistaelem rl in ml.mlista)
                    {
                        RadioButton radiobutton = new RadioButton();
                        radiobutton.Content = rl.Value;
                        // All buttons of one field share the group name, so only one can be
                        // checked; the Tag repeats it because Getxmlfromcontrolls names the saved
                        // element from the Tag, and DataContext holds the list entry whose Key is
                        // saved.
                        radiobutton.Tag = "meta" + mt.metaid.ToString();
                        radiobutton.DataContext = rl;
                        radiobutton.GroupName = "meta" + mt.metaid.ToString();
                        radiobutton.Name = "meta" + mt.metaid.ToString() + "sorondef_" + rl.Sorrend.ToString();
                        radiobutton.IsChecked = rl.Key == sdatum;
                        // Records whether any button matched the stored or default key.
                        hkivalasztva = (hkivalasztva || (rl.Key == sdatum));
                        radiobutton.Margin = new Thickness(0, 2, 0, 2);
                        radiostack.Children.Add(radiobutton);
                        if (RadioGorthheke == null) { RadioGorthheke = radiobutton; }
                     }

                    if (!hkivalasztva)
                    {
                        // When no key matched, the first button is checked, so a radio field
                        // always saves some value when it has at least one entry.
                        if (RadioGorthheke != null) RadioGorthheke.IsChecked = true;
                    }
                    Grid.SetRow(radiostack, sor);
                    Grid.SetColumn(radiostack, 1);
                    radiostack.Name = "meta" + mt.metaid.ToString();
                    fogrid.Children.Add(radiostack);
                }

                sor++;
            }
            // Focus goes to the name field, the one field that save requires.
            tb_nev.Focus();
        }

        void btnSaave_Click(object sender, RoutedEventArgs e)
        {
            // Name is the only field checked before saving; an empty or all-whitespace name stops
            // the save.
            if (string.IsNullOrWhiteSpace(tb_nev.Text))
            {
                MessageBox.Show("A név megadása kötelező !!!");
                tb_nev.Focus();
                return;
            }


            crmobject cmt = new crmobject();
            cmt.meta = Getxmlfromcontrolls();
            cmt.megnevezes = tb_nev.Text.Trim();
            cmt.ev = ev;
            cmt.bitipid = biztipid;
            cmt.bszam = bszam;

            // A new object gets creation time, type, creator and params "0" here; an edited one
            // keeps those from the loaded selfcrm. In both cases kruserid is set to the signed-in
            // user.
            if (self == Guid.Empty)
            {
                cmt.createdate = DateTime.Now;
                cmt.crmtipusid = (short)crmtipusid;
                cmt.kruserid = prgvar.Aktuseradat.kruserid;
                cmt.@params = "0";
                if (parent_project != Guid.Empty) cmt.projectparent = parent_project;
                if (parent != Guid.Empty) cmt.parent = parent;
            }
            else
            {
                cmt.crmid = self;
                cmt.@params = selfcrm.@params;
                cmt.createdate = selfcrm.createdate;
                cmt.crmtipusid = selfcrm.crmtipusid;
                cmt.kruserid = prgvar.Aktuseradat.kruserid;
                cmt.projectparent = selfcrm.projectparent;
                cmt.parent = selfcrm.parent;
            }
            // The cast needs a selected responsible user; Loaded preselects one, so this holds
            // unless the preselected id is missing from the user list.
            cmt.felelos = (int)cb_felelos.SelectedValue;
            cmt.modidate = DateTime.Now;
            cmt.modosito = prgvar.Aktuseradat.kruserid;
            cmt.partnerid = partneridx.LastPartner;
            cmt.statusz = Convert.ToByte(cb_status.SelectedValue);

            //doc

            dokumentumok selfdoc = new dokumentumok();
            // selfdoc is always passed to CrmObjectAddOrModi; an empty dokguid marks that no
            // document is to be created.
            selfdoc.dokguid = Guid.Empty;

            bool lehetfileimport = false;
            // A document is prepared only for a type 3 object that has none yet, and it is kept
            // only if a file was chosen and still exists on disk; otherwise its guid is reset to
            // empty.
            if (crmtipusid == 3 && selfdokumentum == null)
            {
                selfdoc.biztipid = 0;
                selfdoc.bszam = 0;
                selfdoc.dokguid = Guid.NewGuid();
                selfdoc.doknev = "Dokumentum";
                selfdoc.ev = 0;
                selfdoc.partnerid = partneridx.LastPartner;
                lehetfileimport=(filetip!=0 && System.IO.File.Exists(this.txtfajlnev.Text));
                if(!lehetfileimport) selfdoc.dokguid= Guid.Empty;
            }

            if (dbc.CrmObjectAddOrModi(cmt, selfdoc))
            {
                // The file is copied only after the database save succeeds, as the new guid plus
                // the source extension in prgvar.DokDirCeg, overwriting any file with that name. A
                // scanned file (filetip 2) is deleted after the copy; a file picked from disk is
                // left in place.
                if (lehetfileimport)
                {
                    string fajlnev = this.txtfajlnev.Text;
                    string masolas_kiterjesztes = System.IO.Path.GetExtension(fajlnev);
                    string masolas_filename = prgvar.DokDirCeg + selfdoc.dokguid.ToString() + masolas_kiterjesztes;

                    System.IO.File.Copy(fajlnev, masolas_filename, true);
                    if (filetip == 2)
                    {
                        System.IO.File.Delete(fajlnev);
                    }
                }

                self = cmt.crmid;
                this.DialogResult = true;
            }
            else
            {
                MessageBox.Show("Hiba a kimentésnél ....");
            }
            
        }

        /// <summary>
        /// Builds an &lt;adatok&gt; root with one child per generated control, named after the
        /// control, in groups by control kind: text, numeric, date, list, checkbox, then radio
        /// groups.
        /// </summary>
        string Getxmlfromcontrolls()
        {
            XElement newgyuker = XElement.Parse(@"<adatok/>");

            //String
            var onlytxtcontrols = fogrid.Children.OfType<System.Windows.Controls.TextBox>();
            foreach (var c in onlytxtcontrols)
            {
                XElement tn = new XElement(c.Name, c.Text);
                newgyuker.Add(tn);
            }


            //numeric
            var onlynumeiccontrols = fogrid.Children.OfType<TextBox.NumericTextBox>();
            foreach (var c in onlynumeiccontrols)
            {
                // The number is written with a dot separator; the load path turns the dot back
                // into a comma before parsing.
                XElement tn = new XElement(c.Name, c.Value.ToString().Replace(',', '.'));
                newgyuker.Add(tn);
            }


            //dátumok
            var onlydatecontrols = fogrid.Children.OfType<DateTimePicker>();
            foreach (var c in onlydatecontrols)
            {
                // A date is written in the format string kept in the picker's Tag, the same one it
                // was displayed with; no value gives an empty element.
                XElement tn = new XElement(c.Name, (c.Value==null)?string.Empty:Convert.ToDateTime(c.Value).ToString(c.Tag.ToString()));
                newgyuker.Add(tn);

            }

            //ListBoox
            var onlylistboxcontrols = fogrid.Children.OfType<ComboBox>();
            foreach (var c in onlylistboxcontrols)
            {
                // Only combo boxes named with the "meta" prefix are written, so other combo boxes
                // that are direct children of fogrid are skipped.
                if (c.Name.StartsWith("meta"))
                {
                    XElement tn = new XElement(c.Name,(c.SelectedItem==null)?string.Empty:c.SelectedValue.ToString());
                    newgyuker.Add(tn);
                }
            }

            //chekboxok
            var onlycheckboxcontrols = fogrid.Children.OfType<CheckBox>();
            foreach (var c in onlycheckboxcontrols)
            {
                XElement tn = new XElement(c.Name, c.IsChecked.ToString());
                newgyuker.Add(tn);
            }

            //radiobutton tartály

            var onlystackpanelcontrols = fogrid.Children.OfType<StackPanel>();
            // Radio fields are found as StackPanels among the grid's children, and only the
            // checked button of each adds an element.
            foreach (var c in onlystackpanelcontrols)
            {
                var radios = c.Children.OfType<RadioButton>();
                foreach (RadioButton rd in radios)
                {
                    if (rd.IsChecked == true)
                    {
                        // The stored value for a radio group is the Key of the checked button's
                        // list item, and the element is named from the Tag, which holds
                        // the group's meta name.
                        XElement tn = new XElement(rd.Tag.ToString(), ((metatipuslistaelem)rd.DataContext).Key);
                        newgyuker.Add(tn);
                    }
                }
            }
            return newgyuker.ToString();
        }

        /// <summary>
        /// Choosing a file only records its path and sets filetip to 1; nothing is copied until
        /// save.
        /// </summary>
        void btFile_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.FileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
            if (fileDialog.ShowDialog() == true)
            {
                txtfajlnev.Text = fileDialog.FileName;
                filetip = 1;
            }
        }

        /// <summary>
        /// The scan popup is opened with zeroed ids and tip 3; on success its temporary file name
        /// is taken and filetip becomes 2, so the file is deleted after save copies it.
        /// </summary>
        void btscan_Click(object sender, RoutedEventArgs e)
        {
            dokpopup dbox = new dokpopup();
            dbox.Owner = this;
            dbox.ev = 0;
            dbox.biztipid = 0;
            dbox.bszam = 0;
            dbox.besorolas = 0;
            dbox.partnerid = 0;
            dbox.tip = 3;
            dbox.Name = "pissss";
            dbox.Title = "Egyéb dokumentum feltöltése függesztett listához";
            dbox.title.Text = "Egyéb dokumentum feltöltése függesztett listához";
            dbox.ShowDialog();
            if (dbox.DialogResult.HasValue && dbox.DialogResult == true)
            {
                txtfajlnev.Text = dbox.tmpfilenev;
                filetip = 2;
            }
        }

        /// <summary>
        /// Reads the document for self and opens it by its guid; a null guid is passed as
        /// Guid.Empty.
        /// </summary>
        void btview_Click(object sender, RoutedEventArgs e)
        {
            dokumentumok dokview = dbc.EgyDokKiolvas(self);
            if (dokview != null)
            {
                dbc.DokView((dokview.dokguid!=null)?(Guid)dokview.dokguid:Guid.Empty,null);
            }
        }

        #region Biztappntás

        /// <summary>
        /// Copies the selected grid row's triple into the link fields; with no selected row the
        /// current link is kept.
        /// </summary>
        void Bizonylatkivalaszt()
        {
            BizonylatokDisplay dv = dgItemsBiz.SelectedItem as BizonylatokDisplay;
            if (dv == null) return;
            ev = dv.ev;
            biztipid = dv.biztipid;
            bszam = dv.bszam;
        }

        /// <summary>
        /// Handles both popup buttons: btnPopupK takes the selected row as the link, btnPopupCl
        /// clears the link by zeroing the triple. In both cases the popup closes first.
        /// </summary>
        void btnPopupK_Click(object sender, RoutedEventArgs e)
        {
            popup1.IsOpen = false;
            if (sender == btnPopupK) Bizonylatkivalaszt();
            if (sender == btnPopupCl)
            {
                ev = 0;
                biztipid = 0;
                bszam = 0;
            }
        }


        void cdatagrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            popup1.IsOpen = false;
            Bizonylatkivalaszt();
        }

        /// <summary>
        /// Lists the chosen partner's items, newest bizkelt first, and does nothing when no partner
        /// is chosen (LastPartner 0). If an item is linked and found in the list, it is selected;
        /// otherwise the first row is. UpdateLayout runs before ScrollIntoView so the rows exist to
        /// scroll to. The popup opens even when the list is empty.
        /// </summary>
        void btbiz_Click(object sender, RoutedEventArgs e)
        {
            int avalasztottpartner = partneridx.LastPartner;
            if (avalasztottpartner == 0) return;
            List<BizonylatokDisplay> bizlista = dbc.GetAllBizonylatDatumintervallumban(0, DateTime.Now, DateTime.Now, avalasztottpartner, false);
            bizlista = bizlista.OrderByDescending(x => x.bizkelt).ToList();

            dgItemsBiz.ItemsSource = bizlista;
            if (bizlista.Count() > 0)
            {
                if (ev != 0)
                {
                    BizonylatokDisplay selectt = bizlista.Where(x => x.ev == ev && x.biztipid == biztipid && x.bszam == bszam).FirstOrDefault();
                    if (selectt != null)
                    {
                        dgItemsBiz.SelectedItem = selectt;
                        dgItemsBiz.UpdateLayout();
                        dgItemsBiz.ScrollIntoView(dgItemsBiz.SelectedItem, dgItemsBiz.Columns[0]);
                    }
                    else
                    {
                        dgItemsBiz.SelectedIndex = 0;
                        dgItemsBiz.UpdateLayout();
                        dgItemsBiz.ScrollIntoView(dgItemsBiz.SelectedItem, dgItemsBiz.Columns[0]);
                    }
                }
                else
                {
                    dgItemsBiz.SelectedIndex = 0;
                    dgItemsBiz.UpdateLayout();
                    dgItemsBiz.ScrollIntoView(dgItemsBiz.SelectedItem, dgItemsBiz.Columns[0]);
                }
            }

            popup1.IsOpen = true;
        }

        /// <summary>
        /// Has SzamlaMasol write the linked item to the file pdfc.filenev with option 4, shows it,
        /// then deletes that file. The cursor override is cleared whether or not the file was
        /// written.
        /// </summary>
        void btbizview_Click(object sender, RoutedEventArgs e)
        {
            if (ev != 0)
            {
                pdfszamlacreate pdfc = new pdfszamlacreate();

                int viekituk = 0;
                bool szamlabankkart = false;

                viekituk = 4;
                szamlabankkart = false;

                if (pdfc.SzamlaMasol(ev, biztipid, bszam, viekituk))
                {
                    Mouse.OverrideCursor = null;
                    prgvar.PdfView(pdfc.filenev, szamlabankkart, 1);
                    if (System.IO.File.Exists(pdfc.filenev)) System.IO.File.Delete(pdfc.filenev);
                }
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>The stored note of the chosen document: megjmodiPopup loads and saves it.</summary>
        void btbizmegj_Click(object sender, RoutedEventArgs e)
        {
            if (ev != 0) new megjmodiPopup { ev = ev, biztipid = biztipid, bszam = bszam, Owner = this }.ShowDialog();
        }

        #endregion

        /// <summary>
        /// Deletion works only on an attached document of a type 3 object, after OK in a
        /// confirmation box. DokumentumNewOrModi is called with mode 2, and a nonzero result means
        /// failure. On success the document is forgotten, and the controls switch back to file
        /// browse and scan so a new file can be attached.
        /// </summary>
        void btdocdel_Click(object sender, RoutedEventArgs e)
        {
            if (crmtipusid == 3 && selfdokumentum != null)
            {
                if (MessageBox.Show("Biztos, hogy törölni szeretné a kiválasztottat ?", "Kérdés", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    dokdisplayseged ds = new dokdisplayseged();
                    ds.dokid = selfdokumentum.dokid;
                    ds.doknev = selfdokumentum.doknev;
                    ds.dokguid = (selfdokumentum.dokguid!=null)?(Guid)selfdokumentum.dokguid:Guid.Empty;
                    if (dbc.DokumentumNewOrModi(ref ds, 2) != 0)
                    {
                        MessageBox.Show("Az adatok mentése nem sikerült !!!");
                    }
                    else
                    {
                        selfdokumentum = null;
                        DocGombokVisible();
                    }
                }
            }
        }
    }
}
