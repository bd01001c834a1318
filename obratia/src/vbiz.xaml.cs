/*
 * Code-behind for a WPF window. The constructor stores the kimeno flag in kimorbej and hooks the
 * key and Loaded handlers. When the window loads it picks the first focus, prepares akttetel,
 * collects the pop buttons, and shows or hides controls according to kimorbej and prgvar.Junior.
 * It then passes the result of dbclient.Getbizrogzitseged straight to
 * dbclient_GetbizrogzitsegedCompleted. KeyDown and KeyUp share the ctrl and leftshift flags, which
 * gate Ctrl shortcuts and Shift+Return line breaks in megj. Small helpers hide tab items, stack
 * the visible pop buttons, switch a grid column binding and toggle control groups, and
 * LayoutRoot_KeyUp moves focus forward on Return.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace obratia
{
    public partial class vbiz : Window
    {
        /// <summary>
        /// uifocused is the control LayoutRoot_KeyUp treats as current; Return navigation stops
        /// when it equals lastTextBox.
        /// </summary>
        UIElement uifocused, lastTextBox;
        /// <summary>
        /// These counterparts of the fields above are set in vbiz_Loaded to tkod and gyariszam.
        /// </summary>
        UIElement uifocusedt, lastTextBoxt;

        /// <summary>
        /// vbiz_Loaded fills this list in a fixed order, and poprendez stacks the visible buttons
        /// top to bottom in that same order.
        /// </summary>
        List<Button> pops = new List<Button>();

        /// <summary>
        /// Set from the constructor argument; vbiz_Loaded uses it to choose the title text and
        /// hidden controls, and passes it to Getbizrogzitseged.
        /// </summary>
        bool kimorbej = true;
        /// <summary>
        /// True from a Ctrl key-down until a Ctrl key-up; the shortcut switch in vbiz_KeyDown runs
        /// only while it is set.
        /// </summary>
        bool ctrl = false;
        bizrogzitseged alapadatok;

        short betolttip = 0;
        Int16 termseltip = 0;
        Int16 nevgridkod = 0;
        Int16 kodegyezoseg = 0;
        Boolean csakterm = false;
        string enginev = String.Empty;

        Int16 mittoltokbe = 0;
        Int16 KESZLETERTEKKEZEL = 0;
        string CSAKEZARAKTAR = String.Empty;
        int EURARFBANK = 1;
        string defraktar = String.Empty;
        string hibak = String.Empty;

        public Int16 fiok = 0;
        /// <summary>
        /// Field initializers run at construction, so these hold the prgvar values as they were
        /// when the window was created.
        /// </summary>
        string altpar = prgvar.Altparam;
        int kruserid = prgvar.Aktuseradat.kruserid;
        /// <summary>
        /// Its fejlec.devizae chooses the binding for column 7, and its biztip.bt.besorolas decides
        /// whether rgEutip4 can be enabled.
        /// </summary>
        tbizadat bizadat = new tbizadat();

        public torzsadatok dbclient = new torzsadatok();

        Int16 tc_selectedindex = 0;
        Int16 tc_backselectedindex = 0;
        Boolean startoltam = true;

        Boolean tetelrogz = false;
        Boolean cbFiokChanging = true;

        /// <summary>
        /// Escape cancels only in tsInsert or tsModi, and the Ctrl shortcuts for the pop buttons
        /// require tsNormal.
        /// </summary>
        public tetState tState = tetState.tsNormal;
        public tteteladat akttetel = new tteteladat();
        short tetbetolttip = 0;

        /// <summary>
        /// Assigned at the end of vbiz_Loaded from dbclient.MennyiaBizonylatDemo.
        /// </summary>
        bool Rogzithetmeg = false;
        CikkDisplayRogziteshez akt = null;
        List<CikkDisplayRogziteshez> cikkssave = null;

        bool fejlecertekadas = false;

        /// <summary>
        /// Set only on a LeftShift key-down whose sender is megj; cleared on any LeftShift key-up
        /// and after a line break is inserted.
        /// </summary>
        bool leftshift = false;

        /// <summary>
        /// kimeno defaults to true. The handlers are attached after InitializeComponent, so the
        /// work in vbiz_Loaded waits until the window has loaded.
        /// </summary>
        public vbiz(bool kimeno = true)
        {
            InitializeComponent();

            kimorbej = kimeno;

            this.KeyDown += new System.Windows.Input.KeyEventHandler(vbiz_KeyDown);
            this.KeyUp += new System.Windows.Input.KeyEventHandler(vbiz_KeyUp);

            this.Loaded += new System.Windows.RoutedEventHandler(vbiz_Loaded);
        }

        private void vbiz_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to the first enabled control among cbBiztip, cbFizmod and cbartip; if
            // none is enabled, focus and uifocused stay unchanged.
            if (cbBiztip.IsEnabled) { uifocused = cbBiztip; cbBiztip.Focus(); }
            else
            {
                if (cbFizmod.IsEnabled) { uifocused = cbFizmod; cbFizmod.Focus(); } else { if (cbartip.IsEnabled) { uifocused = cbartip; cbartip.Focus(); } }
            }

            // megjnobiz becomes the field at which Return navigation in LayoutRoot_KeyUp stops
            // advancing.
            lastTextBox = megjnobiz; uifocusedt = tkod; lastTextBoxt = this.gyariszam;

            // Each null part of akttetel is replaced by an empty instance, so later code can read
            // these members without null checks.
            if (akttetel.termek == null) akttetel.termek = new ttermekadat();
            if (akttetel.kegysegadat == null) akttetel.kegysegadat = new tkegysegadat();
            if (akttetel.termekaradat == null) akttetel.termekaradat = new ttermekaradat();
            if (akttetel.gysz == null) akttetel.gysz = new List<String>();

            // This order is the stacking order used by poprendez.
            pops.Add(pop1x); pops.Add(pop1); pops.Add(pop2); pops.Add(pop22); pops.Add(pop3); pops.Add(pop4); pops.Add(pop5); pops.Add(pop6); pops.Add(pop7); pops.Add(pop8); pops.Add(pop9); pops.Add(pop10); pops.Add(pop11); pops.Add(pop12);

            // Both start disabled. Every Ctrl+digit shortcut checks cbfiok.IsEnabled, so those
            // shortcuts do nothing until cbfiok is enabled.
            cbfiok.IsEnabled = false;
            btprop.IsEnabled = false;

            // OverrideCursor is application-wide, so the wait cursor covers every window of the
            // application.
            Mouse.OverrideCursor = Cursors.Wait;

            // The check box is unchecked before it is hidden, so a hidden option cannot remain
            // selected.
            if (prgvar.Junior || !kimorbej)
            {
                osszevon.IsChecked = false;
                osszevon.Visibility = Visibility.Hidden;
                osszevontext.Visibility = Visibility.Hidden;
            }

            try
            {
                fiok = 1;
                if(prgvar.Junior && fiok > 10) fiok = 1;
            }catch{ fiok = 1; }

            // Both branches set the window title, echo it into title.Text and give btn_partner the
            // same text. The other branch also hides the language, webstore and rgtip controls.
            if (kimorbej)
            {
                this.Title = VbizRejtettSzovegek.Szoveg(66270);
                title.Text = Title;
                btn_partner.Content = VbizRejtettSzovegek.Szoveg(66332);
            }
            else
            {
                this.Title = VbizRejtettSzovegek.Szoveg(66368);
                title.Text = Title;
                btn_partner.Content = VbizRejtettSzovegek.Szoveg(66332);
                bbengi.Visibility = Visibility.Hidden;
                // rgtip1 is checked before the radio group is hidden, so a choice stays selected
                // while the group is invisible.
                rgtip1.IsChecked = true;
                rgtip1.Visibility = Visibility.Hidden; rgtip2.Visibility = Visibility.Hidden; rgtip3.Visibility = Visibility.Hidden;
                txtnyelv.Visibility = Visibility.Hidden;
                cbnyelv.Visibility = Visibility.Hidden;
                btn_webstore.Visibility = Visibility.Hidden;
            }

            // The data call is synchronous and its result goes straight to the Completed handler.
            // The selection and date handlers are attached only afterwards, so filling the
            // controls here does not fire them.
            dbclient_GetbizrogzitsegedCompleted(dbclient.Getbizrogzitseged(kimorbej, prgvar.Junior));
            tc.SelectionChanged += new SelectionChangedEventHandler(tc_SelectionChanged);
            // All three date pickers share one handler.
            bizkelt.SelectedDateChanged += new EventHandler<SelectionChangedEventArgs>(bizkelt_SelectedDateChanged);
            teljdat.SelectedDateChanged += new EventHandler<SelectionChangedEventArgs>(bizkelt_SelectedDateChanged);
            fizhat.SelectedDateChanged += new EventHandler<SelectionChangedEventArgs>(bizkelt_SelectedDateChanged);
            Rogzithetmeg = dbclient.MennyiaBizonylatDemo();
        }

        void vbiz_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.RightCtrl || e.Key == Key.LeftCtrl)
            {
                ctrl = false;
            }
            if (e.Key == Key.LeftShift) leftshift = false;
        }

        /// <summary>
        /// The sender checks compare against megj, so Shift+Return only acts when megj is the
        /// reported source.
        /// </summary>
        void vbiz_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift && sender == megj) {
                leftshift = true;            
            }
            // The caret position is saved before Text is replaced, because replacing Text does not
            // keep the selection. For example, with the caret at 5 and a two-character NewLine,
            // the caret ends at 7, just after the inserted break.
            if (leftshift && e.Key == Key.Return && sender == megj) {
                int i = megj.SelectionStart;
                megj.Text = megj.Text.Insert(megj.SelectionStart, Environment.NewLine);
                megj.Select(i + Environment.NewLine.Length, 0);
                megj.UpdateLayout();
                leftshift = false;
            }

            // btCancel is passed as sender, so the shared btOk_Click handler runs as if the cancel
            // button was pressed; the tools tab then returns to index 0.
            if (e.Key == Key.Escape) if (tState == tetState.tsInsert || tState == tetState.tsModi) { btOk_Click(btCancel, null); tc_tools.SelectedIndex = 0; }


            // A Ctrl key-down also reaches the switch below, but its LeftCtrl case does nothing.
            if (e.Key == Key.RightCtrl || e.Key == Key.LeftCtrl)
            {
                ctrl = true;
            }

            // Each acting shortcut repeats the conditions for a click: tab 1, tools tab 0,
            // tsNormal and an enabled button. Shared handlers receive the specific button as
            // sender; for example, pop10, pop11 and pop6 go through pop9_Click, and pop22, pop7
            // and pop8 go through pop2_Click.
            if (ctrl)
            {
                switch (e.Key)
                {
                    case Key.A:
                        if (tc.SelectedIndex == 1 && tc_tools.SelectedIndex == 0 && tState == tetState.tsNormal && pop9.IsEnabled)
                            pop9_Click(pop9, new RoutedEventArgs());
                        break;
                    case Key.Add:
                        break;
                    case Key.LeftAlt:
                        break;
                    case Key.B:
                        break;
                    case Key.Back:
                        break;
                    case Key.C:
                        break;
                    case Key.Capital:
                        break;
                    case Key.LeftCtrl:
                        break;
                    case Key.D:
                        break;
                    // The digit row maps to cbfiok indices: D1 to D9 give 0 to 8 and D0 gives 9,
                    // so Ctrl+3 selects index 2.
                    case Key.D0:
                        if (cbfiok.IsEnabled) cbfiok.SelectedIndex = 9;
                        break;
                    case Key.D1:
                        if (cbfiok.IsEnabled) cbfiok.SelectedIndex = 0;
                        break;
                    case Key.D2:
                        if (cbfiok.IsEnabled) cbfiok.SelectedIndex = 1;
                        break;
                    case Key.D3:
                        if (cbfiok.IsEnabled) cbfiok.SelectedIndex = 2;
                        break;
                    case Key.D4:
                        if (cbfiok.IsEnabled) cbfiok.SelectedIndex = 3;
                        break;
                    case Key.D5:
                        if (cbfiok.IsEnabled) cbfiok.SelectedIndex = 4;
                        break;
                    case Key.D6:
                        if (cbfiok.IsEnabled) cbfiok.SelectedIndex = 5;
                        break;
                    case Key.D7:
                        if (cbfiok.IsEnabled) cbfiok.SelectedIndex = 6;
                        break;
                    case Key.D8:
                        if (cbfiok.IsEnabled) cbfiok.SelectedIndex = 7;
                        break;
                    case Key.D9:
                        if (cbfiok.IsEnabled) cbfiok.SelectedIndex = 8;
                        break;
                    case Key.Decimal:
                        break;
                    case Key.Delete:
                        break;
                    case Key.Divide:
                        break;
                    case Key.Down:
                        break;
                    case Key.E:
                        if (tc.SelectedIndex == 1 && tc_tools.SelectedIndex == 0 && tState == tetState.tsNormal && pop22.IsEnabled)
                            pop2_Click(pop22, new RoutedEventArgs());
                        break;
                    case Key.End:
                        break;
                    case Key.Return:
                        break;
                    case Key.Escape:
                        if (tState == tetState.tsInsert || tState == tetState.tsModi) { btOk_Click(btCancel, null); tc_tools.SelectedIndex = 0; }
                        break;
                    // Ctrl+F selects the first page of tc, and Ctrl+T selects the second.
                    case Key.F:
                        tc.SelectedIndex = 0;
                        break;
                    case Key.F1:
                        break;
                    case Key.F10:
                        break;
                    case Key.F11:
                        break;
                    case Key.F12:
                        break;
                    case Key.F2:
                        break;
                    case Key.F3:
                        break;
                    case Key.F4:
                        break;
                    case Key.F5:
                        break;
                    case Key.F6:
                        break;
                    case Key.F7:
                        break;
                    case Key.F8:
                        break;
                    case Key.F9:
                        break;
                    case Key.G:
                        if (tc.SelectedIndex == 1 && tc_tools.SelectedIndex == 0 && tState == tetState.tsNormal && pop10.IsEnabled)
                            pop9_Click(pop10, new RoutedEventArgs());
                        break;
                    case Key.H:
                        if (tc.SelectedIndex == 1 && tc_tools.SelectedIndex == 0 && tState == tetState.tsNormal && pop2.IsEnabled)
                            pop2_Click(pop2, new RoutedEventArgs());
                        break;
                    case Key.Home:
                        break;
                    case Key.I:
                        break;
                    case Key.Insert:
                        break;
                    case Key.J:
                        if (tc.SelectedIndex == 1 && tc_tools.SelectedIndex == 0 && tState == tetState.tsNormal && pop1.IsEnabled)
                            pop1_Click(pop1, new RoutedEventArgs());
                        break;
                    case Key.K:
                        break;
                    case Key.L:
                        if (tc.SelectedIndex == 1 && tc_tools.SelectedIndex == 0 && tState == tetState.tsNormal && pop7.IsEnabled)
                            pop2_Click(pop7, new RoutedEventArgs());
                        break;
                    case Key.Left:
                        break;
                    case Key.M:
                        if (tc.SelectedIndex == 1 && tc_tools.SelectedIndex == 0 && tState == tetState.tsNormal && pop3.IsEnabled)
                            pop3_Click(pop3, new RoutedEventArgs());
                        break;
                    case Key.Multiply:
                        break;
                    case Key.N:
                        break;
                    case Key.None:
                        break;
                    case Key.NumPad0:
                        break;
                    case Key.NumPad1:
                        break;
                    case Key.NumPad2:
                        break;
                    case Key.NumPad3:
                        break;
                    case Key.NumPad4:
                        break;
                    case Key.NumPad5:
                        break;
                    case Key.NumPad6:
                        break;
                    case Key.NumPad7:
                        break;
                    case Key.NumPad8:
                        break;
                    case Key.NumPad9:
                        break;
                    case Key.O:
                        break;
                    case Key.P:
                        // Ctrl+P calls the partner handler with null event arguments, but only on
                        // the first page and while btn_partner is enabled.
                        if (tc.SelectedIndex == 0 && btn_partner.IsEnabled)
                            btn_partner_Click(btn_partner, null);
                        break;
                    case Key.Next:
                        break;
                    case Key.Prior:
                        break;
                    case Key.Q:
                        if (tc.SelectedIndex == 1 && tc_tools.SelectedIndex == 0 && tState == tetState.tsNormal && pop11.IsEnabled)
                            pop9_Click(pop11, new RoutedEventArgs());
                        break;
                    case Key.R:
                        if (tc.SelectedIndex == 1 && tc_tools.SelectedIndex == 0 && tState == tetState.tsNormal && pop8.IsEnabled)
                            pop2_Click(pop8, new RoutedEventArgs());
                        break;
                    case Key.Right:
                        break;
                    case Key.S:
                        if (tc.SelectedIndex == 1 && tc_tools.SelectedIndex == 0 && tState == tetState.tsNormal && pop6.IsEnabled)
                            pop9_Click(pop6, new RoutedEventArgs());
                        break;
                    case Key.LeftShift:
                        break;
                    case Key.Space:
                        break;
                    case Key.Subtract:
                        break;
                    case Key.T:
                        tc.SelectedIndex = 1;
                        break;
                    case Key.Tab:
                        break;
                    case Key.U:
                        break;
                    case Key.Up:
                        break;
                    case Key.V:
                        break;
                    case Key.W:
                        break;
                    case Key.X:
                        break;
                    case Key.Y:
                        break;
                    case Key.Z:
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Every tab header in the given TabControl is hidden before pagenum is selected. The
        /// selected page's content still shows, but the user cannot switch pages through the
        /// headers.
        /// </summary>
        void Page_valt(object sender, short pagenum)
        {
            TabControl tc = sender as TabControl;
            for (int i = 0; i < tc.Items.Count; i++)
            {
                TabItem ti = tc.Items[i] as TabItem;
                ti.Visibility = System.Windows.Visibility.Hidden;
            }

            tc.SelectedIndex = pagenum;
        }

        /// <summary>
        /// A pagenum above 1 hides every tab header; 0 or 1 shows the first two headers and leaves
        /// the others as they are. For example, pagenum 2 hides all headers and selects item 2,
        /// while pagenum 0 reveals items 0 and 1. The else branch needs at least two items.
        /// </summary>
        void Page_valt_tc(object sender, short pagenum)
        {
            TabControl tc = sender as TabControl;
            if (pagenum > 1)
            {
                for (int i = 0; i < tc.Items.Count; i++)
                {
                    TabItem ti = tc.Items[i] as TabItem;
                    ti.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else
            {
                for (int i = 0; i <= 1; i++)
                {
                    TabItem ti = tc.Items[i] as TabItem;
                    ti.Visibility = System.Windows.Visibility.Visible;
                }
            }

            tc.SelectedIndex = pagenum;
        }

        /// <summary>
        /// The first pass makes each button's visibility follow IsEnabled. The second pass gives
        /// the visible buttons top margins of 0, 25, 50 and so on, so they pack without gaps. For
        /// example, if only pop1 and pop3 are enabled, they get margins of 0 and 25.
        /// </summary>
        void poprendez()
        {
            double top = 0f;
            foreach (Button b in pops)
            {
                if (b.IsEnabled) b.Visibility = Visibility.Visible;
                else b.Visibility = Visibility.Hidden;
            }

            foreach (Button b in pops)
            {
                if (b.Visibility == Visibility.Visible)
                {
                    b.Margin = new Thickness(0, top, 0, 0);
                    top = top + 25;
                }
            }

        }

        void dgItem_bindingallit()
        {
            // Column 7 is found by position, so reordering the grid columns changes which column
            // gets the binding. A devizae of zero selects one binding path, and any other value
            // selects the other.
            DataGridTextColumn c = (dgItems.Columns[7] as DataGridTextColumn);
            if (bizadat.fejlec.devizae == 0)
                c.Binding = new System.Windows.Data.Binding(VbizRejtettSzovegek.Szoveg(66434));
            else
                c.Binding = new System.Windows.Data.Binding(VbizRejtettSzovegek.Szoveg(66474));
        }

        /// <summary>
        /// Turns the four currency controls on or off together.
        /// </summary>
        void DevizatipEnabled(Boolean b) { 
            cbDevizae.IsEnabled = b;
            cbEuro.IsEnabled = b;
            cbBank.IsEnabled = b;
            cbDeviza.IsEnabled = b;
        }

        void EutipEnabled(Boolean b)
        {
            rgEutip1.IsEnabled = b;
            rgEutip2.IsEnabled = b;
            rgEutip3.IsEnabled = b;
            // rgEutip4 needs b and also strproc.Eleme_e over biztip.bt.besorolas and the six
            // listed values, so it can stay disabled when the other three are enabled.
            rgEutip4.IsEnabled = b &&
                obratiacommon.strproc.Eleme_e<Int32>(bizadat.biztip.bt.besorolas,new Int32[] { 1, 5, 17, 30, 50, 52 });

        }

        #region LayoutRoot
        /// <summary>
        /// On Return, focus moves to the next control in BizonylatofejleckGrid, unless the sender's
        /// type name equals the Szoveg text or uifocused is already lastTextBox.
        /// </summary>
        private void LayoutRoot_KeyUp(object sender, KeyEventArgs e)
        {
            UIElement uinext = null;

            switch (e.Key)
            {
                case Key.Return:
                    Grid g = BizonylatofejleckGrid;
                    if ((sender as UIElement).GetType().ToString() != VbizRejtettSzovegek.Szoveg(66526))
                    {
                        if (uifocused == lastTextBox) return;

                        Control c = (uifocused as Control);
                        // Children are scanned in their collection order, and the first visible,
                        // enabled control with a higher TabIndex wins. Collection order, not the
                        // smallest higher TabIndex, decides: from TabIndex 3, with children at 9
                        // then 4, focus goes to 9.
                        foreach (UIElement ui in g.Children)
                        {
                            try
                            {
                                // Children that are not Controls give null through the as cast and
                                // are skipped by the check below.
                                c = (ui as Control);
                            }
                            catch
                            {
                                c = null;
                            }
                            if (c != null && c.Visibility == Visibility.Visible && c.IsEnabled && uinext == null)
                            {
                                if (c.TabIndex > (uifocused as Control).TabIndex)
                                {
                                    c.Focus();
                                    uinext = c;
                                }
                            }
                        }
                        // uifocused changes only when a target was found; otherwise focus stays
                        // where it was.
                        if (uinext != null) uifocused = uinext;
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
