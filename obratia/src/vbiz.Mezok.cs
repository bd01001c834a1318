/*
 * Runs the keyboard and search behaviour of the vbiz document window, and moves its header fields
 * and totals between the controls and bizadat. Text typed into tkod or tnev goes to
 * FindStringGrid, which selects or filters rows of dgCikkItems. Arrow, page and Return keys in
 * those boxes move the grid selection without taking focus from the box. The fields uifocusedt,
 * akt and akttetel are shared state: GotFocus records the focused control, key handling remembers
 * the chosen row in akt, and later re-sorts restore that row. Moving tc from tab 0 to tab 1 runs
 * fejlectarol, which copies the header into bizadat.fejlec and stores it through dbclient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace obratia
{
    /// <summary>
    /// Interaction logic for vbiz
    /// </summary>
    public partial class vbiz : Window, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// On Return, moves focus to a sibling in the sender's parent Grid whose TabIndex is
        /// greater than that of the tracked control uifocusedt. Siblings are tried in Children
        /// order, not in TabIndex order, so the first qualifying child wins. For example, with the
        /// current TabIndex 2 and children in the order 5, 3, 4, focus goes to the child with 5.
        /// When the tracked control is lastTextBoxt, focus goes to btOk instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LayoutRoot_KeyUpt(object sender, KeyEventArgs e)
        {
            // Holds the control that received focus; it stays null when nothing moved, so
            // uifocusedt is then left unchanged.
            UIElement element = null;
            if (e.Key == Key.Return)
            {
                Grid parent = (sender as FrameworkElement).Parent as Grid;
                // Does nothing when the sender's runtime type name equals the stored text.
                if ((sender as UIElement).GetType().ToString() != RejtettSzovegek.Szoveg(66526))
                {
                    if (uifocusedt == lastTextBoxt)
                    {
                        btOk.Focus();
                    }
                    else
                    {
                        // Starts from the uifocused field, but each loop pass overwrites the value
                        // with the current child.
                        Control uifocused = (Control)this.uifocused;
                        foreach (UIElement element3 in parent.Children)
                        {
                            try
                            {
                                // The cast throws for children that are not Controls, such as
                                // panels. The catch turns those children into null so the check
                                // below skips them.
                                uifocused = (Control)element3;
                            }
                            catch
                            {
                                uifocused = null;
                            }
                            // The element == null test stops the search after the first match, so
                            // later siblings are ignored even when their TabIndex is closer.
                            if (((uifocused != null) && (uifocused.Visibility == Visibility.Visible)) && (uifocused.IsEnabled && (element == null)))
                            {
                                // Siblings at or before the current control's TabIndex are
                                // skipped, so focus only moves forward.
                                if (uifocused.TabIndex <= (uifocusedt as Control).TabIndex)
                                {
                                    continue;
                                }
                                uifocused.Focus();
                                element = uifocused;
                            }
                        }
                    }
                }
            }
            // On the btOk path element stays null, so uifocusedt still points at lastTextBoxt.
            if (element != null)
            {
                uifocusedt = element;
            }
        }

        /// <summary>
        /// Shared GotFocus handler for the entry fields. It records the focused control. In insert
        /// or modify state it re-sorts the product grid for tkod or tnev and fills the
        /// maximum-quantity label for menny. For every sender it then sets the visibility of kozv.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tb_devrovnev_GotFocus(object sender, RoutedEventArgs e)
        {
            // Recorded for every sender, so LayoutRoot_KeyUpt knows where to start its search for
            // the next control.
            uifocusedt = sender as UIElement;
            if ((sender == tkod) && ((this.tState == tetState.tsInsert) || (this.tState == tetState.tsModi)))
            {
                if (this.dgCikkItems.ItemsSource != null)
                {
                    // termseltip 0 sorts by the numeric termekid, and other values sort by
                    // termekkod; these are the same keys FindStringGrid's prefix search uses.
                    if (termseltip == 0)
                    {
                        // A new list built from the full cikkssave replaces ItemsSource, so any
                        // name filter left by FindStringGrid's column-2 branch is dropped here.
                        dgCikkItems.ItemsSource = (from x in cikkssave
                                                   orderby x.termekid
                                                   select x).ToList<CikkDisplayRogziteshez>();
                    }
                    else
                    {
                        dgCikkItems.ItemsSource = (from x in cikkssave
                                                   orderby x.termek.termekkod
                                                   select x).ToList<CikkDisplayRogziteshez>();
                    }
                    if (akt != null)
                    {
                        // Restores the row the user last chose. The new list holds the same
                        // objects from cikkssave, so the reference can still be found.
                        dgCikkItems.SelectedItem = akt;
                    }
                    // UpdateLayout runs before ScrollIntoView so rows exist for the new source;
                    // ScrollIntoView uses Columns[0], which requires the grid to have at least one
                    // column.
                    dgCikkItems.UpdateLayout();
                    if (dgCikkItems.SelectedItem != null)
                    {
                        dgCikkItems.ScrollIntoView(dgCikkItems.SelectedItem, dgCikkItems.Columns[0]);
                    }
                }
                this.tc_tools.SelectedIndex = 1;
            }
            if ((sender == tnev) && ((this.tState == tetState.tsInsert) || (this.tState == tetState.tsModi)))
            {
                if (this.dgCikkItems.ItemsSource != null)
                {
                    // Entering the name box sorts by termek.nev, matching the name filter that
                    // typing into tnev applies.
                    this.dgCikkItems.ItemsSource = (from x in this.cikkssave
                                                    orderby x.termek.nev
                                                    select x).ToList<CikkDisplayRogziteshez>();
                    if (akt != null)
                    {
                        this.dgCikkItems.SelectedItem = akt;
                    }
                    this.dgCikkItems.UpdateLayout();
                    if (this.dgCikkItems.SelectedItem != null)
                    {
                        this.dgCikkItems.ScrollIntoView(this.dgCikkItems.SelectedItem, this.dgCikkItems.Columns[0]);
                    }
                }
                this.tc_tools.SelectedIndex = 1;
            }
            // After a re-sort, the selection is moved to the product of the line item being
            // edited, if that item already has one.
            if (((this.tc_tools.SelectedIndex == 1) && (this.dgCikkItems.ItemsSource != null)) && ((sender == this.tkod) || (sender == this.tnev)))
            {
                // Stays 0 when no row is selected, so a nonzero akttetel.termekid always starts
                // the scan below.
                int termekid = 0;
                if (this.dgCikkItems.SelectedItem != null)
                {
                    termekid = (this.dgCikkItems.SelectedItem as CikkDisplayRogziteshez).termekid;
                }
                if (this.akttetel.termekid != 0)
                {
                    if (this.akttetel.termekid != termekid)
                    {
                        // Linear scan of the current list; the first row with the matching
                        // termekid is selected and scrolled to.
                        foreach (CikkDisplayRogziteshez rogziteshez in this.dgCikkItems.ItemsSource as List<CikkDisplayRogziteshez>)
                        {
                            if (rogziteshez.termekid == this.akttetel.termekid)
                            {
                                this.dgCikkItems.SelectedItem = rogziteshez;
                                this.dgCikkItems.UpdateLayout();
                                this.dgCikkItems.ScrollIntoView(this.dgCikkItems.SelectedItem, this.dgCikkItems.Columns[0]);
                                break;
                            }
                        }
                    }
                }
                else if ((this.dgCikkItems.ItemsSource as List<CikkDisplayRogziteshez>).Count<CikkDisplayRogziteshez>() > 0)
                {
                    // When the line item has no product yet and the list is not empty, only the
                    // layout is refreshed and the selection is left as it is.
                    this.dgCikkItems.UpdateLayout();
                }
            }
            // Fills txtmaxmennyiseg with the allowed quantity. It shows kiegymennyiseg when
            // hivtetelid is nonzero, a stock figure for product type 0 when stock checking is on,
            // a fixed text otherwise, or hides the label when kimorbej is false.
            if ((sender == this.menny) && ((this.tState == tetState.tsInsert) || (this.tState == tetState.tsModi)))
            {
                this.txtmaxmennyiseglabel.Visibility = Visibility.Visible;
                this.Page_valt(this.tc_tools, 2);
                string text = RejtettSzovegek.Szoveg(66590);
                if (this.akttetel.hivtetelid == 0)
                {
                    // A viszony of zero or less gets a fixed text, which also keeps the division
                    // below from running with that divisor.
                    if (this.akttetel.viszony <= 0.0)
                    {
                        text = RejtettSzovegek.Szoveg(66602);
                    }
                    else if (this.kimorbej)
                    {
                        if (this.akttetel.termek.tipus == 0)
                        {
                            if (prgvar.Junior)
                            {
                                text = RejtettSzovegek.Szoveg(66646);
                            }
                            else if ((prgvar.keszletminuszrafut != 0) && prgvar.milyenkeszlet.Contains<bool>(true))
                            {
                                // Stock up to utolsozarasdatuma is divided by viszony. For
                                // example, a stock of 24 with viszony 6 shows 4, formatted with
                                // stringdbformat.
                                double num2 = dbclient.KeszletMennyi(null, this.akttetel.raktid, this.akttetel.termekid, prgvar.utolsozarasdatuma) / this.akttetel.viszony;
                                text = string.Format(prgvar.stringdbformat, num2);
                            }
                            else
                            {
                                text = RejtettSzovegek.Szoveg(66690);
                            }
                        }
                        else
                        {
                            text = RejtettSzovegek.Szoveg(66736);
                        }
                    }
                    else
                    {
                        this.txtmaxmennyiseglabel.Visibility = Visibility.Collapsed;
                        text = string.Empty;
                    }
                }
                else
                {
                    text = string.Format(prgvar.stringdbformat, this.akttetel.kiegymennyiseg);
                }
                this.txtmaxmennyiseg.Text = text;
            }
            // Runs for every sender, so akttetel.termek must not be null; TTeteladat_Alapraallit
            // creates it when missing. kozv is shown only for besorolas 1 with a product tipus
            // other than 0.
            if (obratiacommon.strproc.Eleme_e(this.bizadat.biztip.bt.besorolas, new int[] { 1 }) && (this.akttetel.termek.tipus != 0))
            {
                this.kozv.Visibility = Visibility.Visible;
            }
            else
            {
                this.kozv.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Searches the grid as text changes. Read-only boxes are skipped, so text that arrives
        /// while a box is read-only triggers no search.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tkod_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!(sender as System.Windows.Controls.TextBox).IsReadOnly)
            {
                // Column 1 is the code or id prefix search, used for tkod; column 2 is the word
                // filter on names, used for tnev.
                short Column = 1;
                if (sender == this.tnev)
                {
                    Column = 2;
                }
                this.FindStringGrid((sender as System.Windows.Controls.TextBox).Text, Column, this.dgCikkItems);
                if (sender == this.tkod)
                {
                    // tnev is enabled only while tkod is empty, so a typed code locks out name
                    // search; in modify state tnev is always disabled.
                    this.tnev.IsEnabled = string.IsNullOrEmpty(this.tkod.Text);
                    if (this.tState == tetState.tsModi)
                    {
                        this.tnev.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the dgCikkItems selection from the keyboard while focus stays in the text box.
        /// PageUp and PageDown step by 5 and are clamped to the list. Up and Down step by 1. Return
        /// picks the row through TetelKivalasztGridbol. Other keys are passed to LayoutRoot_KeyUpt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tb_name_KeyDown(object sender, KeyEventArgs e)
        {
            if (!(sender as System.Windows.Controls.TextBox).IsReadOnly)
            {
                int num = 5;
                // ItemsSource is expected to be a List of CikkDisplayRogziteshez. When it is
                // empty, the box only takes focus back.
                int count = (this.dgCikkItems.ItemsSource as List<CikkDisplayRogziteshez>).Count;
                if (count > 0)
                {
                    // This is -1 when nothing is selected. Down then gives 0, PageDown gives 4,
                    // and PageUp gives -6, which is clamped to 0.
                    int selectedIndex = this.dgCikkItems.SelectedIndex;
                    switch (e.Key)
                    {
                        case Key.Prior:
                            selectedIndex -= num;
                            if (selectedIndex < 0)
                            {
                                selectedIndex = 0;
                            }
                            break;

                        case Key.Next:
                            // Example: with 12 rows and index 9, PageDown gives 14, which is
                            // clamped to 11.
                            selectedIndex += num;
                            if (selectedIndex >= count)
                            {
                                selectedIndex = count - 1;
                            }
                            break;

                        case Key.Down:
                            if (selectedIndex < (count - 1))
                            {
                                selectedIndex++;
                            }
                            break;

                        case Key.Up:
                            if (selectedIndex > 0)
                            {
                                selectedIndex--;
                            }
                            break;

                        case Key.Return:
                            this.TetelKivalasztGridbol(sender);
                            break;

                        default:
                            this.LayoutRoot_KeyUpt(sender, e);
                            break;
                    }
                    // The resulting index is written back even when it did not change. It is
                    // skipped only while it is still -1, which happens when nothing was selected
                    // and no navigation key was pressed.
                    if (selectedIndex != -1)
                    {
                        this.dgCikkItems.SelectedIndex = selectedIndex;
                        this.dgCikkItems.SelectedItem = (this.dgCikkItems.ItemsSource as List<CikkDisplayRogziteshez>)[selectedIndex];
                        this.dgCikkItems.UpdateLayout();
                        this.dgCikkItems.ScrollIntoView(this.dgCikkItems.SelectedItem, this.dgCikkItems.Columns[0]);
                        // Remembered so that re-sorts in GotFocus and the name filter in
                        // FindStringGrid can restore this row.
                        this.akt = this.dgCikkItems.SelectedItem as CikkDisplayRogziteshez;
                    }
                }
                else
                {
                    (sender as System.Windows.Controls.TextBox).Focus();
                }
            }
        }

        /// <summary>
        /// For any column other than 2, selects the first row whose termekid text (termseltip 0) or
        /// upper-cased termekkod (termseltip 1 to 3) starts with the upper-cased text, without
        /// filtering. For column 2, rebuilds ItemsSource from cikkssave, keeping the rows that
        /// Kereses.MindenSzoKell accepts for the name and the words.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FindStringGrid(string findstring, short Column, DataGrid src)
        {
            if (src.ItemsSource is List<CikkDisplayRogziteshez>)
            {
                if (Column != 2)
                {
                    // Upper-casing both sides makes the code search case-insensitive, so "ab"
                    // finds "AB12"; digits in termekid are not affected.
                    string keres = findstring.ToUpper();
                    CikkDisplayRogziteshez rogziteshez = null;
                    if (termseltip == 0)
                    {
                        // Example: "12" matches termekid 12, 120 and 1234. The first one in the
                        // current list order wins, which is 12 after GotFocus has sorted by
                        // termekid.
                        rogziteshez = (src.ItemsSource as List<CikkDisplayRogziteshez>).Find(x => x.termekid.ToString().StartsWith(keres));
                    }
                    // Any termseltip outside 0 to 3 leaves rogziteshez null, so the selection is
                    // not moved by the search.
                    if (((termseltip == 1) || (termseltip == 2)) || (termseltip == 3))
                    {
                        rogziteshez = (src.ItemsSource as List<CikkDisplayRogziteshez>).Find(x => x.termek.termekkod.ToUpper().StartsWith(keres));
                    }
                    // Without a match the previous selection stays; if there is none and the list
                    // is not empty, the first row is selected.
                    if (rogziteshez != null)
                    {
                        this.dgCikkItems.SelectedItem = rogziteshez;
                    }
                    if ((this.dgCikkItems.ItemsSource as List<CikkDisplayRogziteshez>).Count > 0)
                    {
                        if (this.dgCikkItems.SelectedItem == null)
                        {
                            this.dgCikkItems.SelectedIndex = 0;
                        }
                    }
                    this.dgCikkItems.UpdateLayout();
                    if (this.dgCikkItems.SelectedItem != null)
                    {
                        this.dgCikkItems.ScrollIntoView(this.dgCikkItems.SelectedItem, this.dgCikkItems.Columns[0]);
                    }
                }
                else
                {
                    // Splits on single spaces, so consecutive spaces give empty strings in finds.
                    string[] finds = findstring.ToUpper().Split(new char[] { ' ' });
                    // Always filters the full cikkssave, so deleting characters widens the list
                    // again.
                    this.dgCikkItems.ItemsSource = (from x in this.cikkssave
                                                    where Kereses.MindenSzoKell(x.termek.nev, finds)
                                                    select x).ToList<CikkDisplayRogziteshez>();
                    if (akt != null)
                    {
                        this.dgCikkItems.SelectedItem = akt;
                    }
                    if ((this.dgCikkItems.ItemsSource as List<CikkDisplayRogziteshez>).Count > 0)
                    {
                        if (this.dgCikkItems.SelectedItem == null)
                        {
                            this.dgCikkItems.SelectedIndex = 0;
                        }
                    }
                    this.dgCikkItems.UpdateLayout();
                    if (this.dgCikkItems.SelectedItem != null)
                    {
                        this.dgCikkItems.ScrollIntoView(this.dgCikkItems.SelectedItem, this.dgCikkItems.Columns[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first row in list order whose bszamstr starts with findstring, ignoring
        /// case, and scrolls to it. Without a match the selection is left unchanged. An empty
        /// findstring matches the first row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FindStringGridBetolt(string findstring, short Column, DataGrid src)
        {
            if (src.ItemsSource is List<BetoltBizAdat>)
            {
                if ((src.ItemsSource as List<BetoltBizAdat>).Count > 0)
                {
                    List<BetoltBizAdat> list = src.ItemsSource as List<BetoltBizAdat>;
                    bool flag = false;
                    BetoltBizAdat selectedItem = src.SelectedItem as BetoltBizAdat;
                    string x = "";
                    int num5 = 0;
                    string str2 = string.Empty;
                    while (!flag)
                    {
                        // When the loop runs out of rows, num5 ends equal to Count; that is how
                        // the check below detects that nothing matched.
                        if (num5 >= (src.ItemsSource as List<BetoltBizAdat>).Count)
                        {
                            flag = true;
                        }
                        else
                        {
                            selectedItem = list[num5];
                            str2 = selectedItem.bszamstr;
                            // A bszamstr shorter than findstring is compared whole, and because
                            // the lengths differ it never matches.
                            if (str2.Length >= findstring.Length)
                            {
                                x = str2.Substring(0, findstring.Length).ToLower();
                            }
                            else
                            {
                                x = str2;
                            }
                            if (x == findstring.ToLower())
                            {
                                flag = true;
                            }
                            else
                            {
                                num5++;
                            }
                        }
                    }
                    if (num5 >= list.Count) return;
                    src.SelectedItem = selectedItem;
                    src.UpdateLayout();
                    src.ScrollIntoView(src.SelectedItem, src.Columns[0]);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void nar_LostFocus(object sender, RoutedEventArgs e)
        {
            // Gross price = net × (1 + afa/100) × (1 + engi/100). Example: nar 1000, afa 27 and
            // engi 10 give 1000 × 1.27 × 1.10 = 1397.
            this.txtbruttoar.Text = string.Format(RejtettSzovegek.Szoveg(66764), (this.nar.Value * (1.0 + (this.akttetel.afa / 100.0))) * (1.0 + (this.engi.Value / 100.0)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void bszamstrkeres_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke reruns the prefix search on the document-number list.
            this.FindStringGridBetolt((sender as System.Windows.Controls.TextBox).Text, 1, this.dgbetoltItems);
        }

        /// <summary>
        /// Same paging rules as tb_name_KeyDown, applied to dgbetoltItems.Items. There is no Return
        /// handling and akt is not updated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void bszamstrkeres_KeyDown(object sender, KeyEventArgs e)
        {
            int num = 5;
            int count = this.dgbetoltItems.Items.Count;
            if (count > 0)
            {
                int selectedIndex = this.dgbetoltItems.SelectedIndex;
                switch (e.Key)
                {
                    case Key.Prior:
                        selectedIndex -= num;
                        if (selectedIndex < 0)
                        {
                            selectedIndex = 0;
                        }
                        break;

                    case Key.Next:
                        selectedIndex += num;
                        if (selectedIndex >= count)
                        {
                            selectedIndex = count - 1;
                        }
                        break;

                    case Key.Down:
                        if (selectedIndex < (count - 1))
                        {
                            selectedIndex++;
                        }
                        break;

                    case Key.Up:
                        if (selectedIndex > 0)
                        {
                            selectedIndex--;
                        }
                        break;
                }
                if (selectedIndex != -1)
                {
                    this.dgbetoltItems.SelectedIndex = selectedIndex;
                    this.dgbetoltItems.SelectedItem = this.dgbetoltItems.Items[selectedIndex];
                    this.dgbetoltItems.UpdateLayout();
                    this.dgbetoltItems.ScrollIntoView(this.dgbetoltItems.SelectedItem, this.dgbetoltItems.Columns[0]);
                }
            }
        }

        /// <summary>
        /// Tracks tab changes of tc. Moving from tab 0 to tab 1 copies the header through
        /// fejlectarol. Each change stores the new index, hides the warehouse fields in Junior mode
        /// and refreshes whether btn_partner is enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The handler is detached while it runs so that selection changes raised during
            // fejlectarol do not re-enter it. The two removals drop up to two subscriptions, and
            // exactly one is added back at the end.
            this.tc.SelectionChanged -= new SelectionChangedEventHandler(this.tc_SelectionChanged);
            this.tc.SelectionChanged -= new SelectionChangedEventHandler(this.tc_SelectionChanged);
            if (sender == this.tc)
            {
                if (this.tc != null)
                {
                    // tc_selectedindex holds the previous tab, so the header is copied only on a
                    // move from tab 0 to tab 1.
                    if ((this.tc_selectedindex == 0) && (this.tc.SelectedIndex == 1))
                    {
                        this.fejlectarol();
                    }
                    this.tc_selectedindex = Convert.ToInt16(this.tc.SelectedIndex);
                    if (this.BizonylatotetelrogzitGrid != null)
                    {
                        if (prgvar.Junior)
                        {
                            this.txtraktar.Visibility = Visibility.Collapsed;
                            this.raktar.Visibility = Visibility.Collapsed;
                        }
                    }
                    // Disabled only when line items exist and MivanBetoltve is nonzero.
                    this.btn_partner.IsEnabled = (this.bizadat.tetelek.Count<tteteladat>() == 0) || ((this.bizadat.tetelek.Count<tteteladat>() != 0) && (this.bizadat.MivanBetoltve == 0));
                }
            }
            this.tc.SelectionChanged += new SelectionChangedEventHandler(this.tc_SelectionChanged);
        }

        /// <summary>
        /// Writes the totals panel. For devizae 0 it uses the home-currency net and gross totals
        /// with a fixed currency label; otherwise it uses the deviza totals and devrovnev. The
        /// advance line is shown only when an advance amount is positive. btnFotarol follows
        /// Rogzithetmeg.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Vegosszegkiir()
        {
            string text = string.Empty;
            if ((this.bizadat.eloleg.brutto > 0.0) || (this.bizadat.eloleg.devizabrutto > 0.0))
            {
                // The label is a fixed prefix followed by the advance amount in the header's
                // currency.
                text = RejtettSzovegek.Szoveg(66804);
                if (this.bizadat.fejlec.devizae == 0)
                {
                    text = text + string.Format(RejtettSzovegek.Szoveg(66838), this.bizadat.eloleg.brutto);
                }
                else
                {
                    text = text + string.Format(RejtettSzovegek.Szoveg(66838), this.bizadat.eloleg.devizabrutto);
                }
                this.labeloleg.Text = text;
                this.labeloleg.Visibility = Visibility.Visible;
            }
            else
            {
                this.labeloleg.Visibility = Visibility.Collapsed;
            }
            if (this.bizadat.fejlec.devizae == 0)
            {
                this.txtnet.Text = string.Format(RejtettSzovegek.Szoveg(66838), this.bizadat.fejlec.nettovegosszeg);
                this.txtbr.Text = string.Format(RejtettSzovegek.Szoveg(66838), this.bizadat.fejlec.bruttovegosszeg);
                this.txthuf.Text = RejtettSzovegek.Szoveg(63706);
            }
            else
            {
                this.txtnet.Text = string.Format(RejtettSzovegek.Szoveg(66838), this.bizadat.fejlec.devizanettovegosszeg);
                this.txtbr.Text = string.Format(RejtettSzovegek.Szoveg(66838), this.bizadat.fejlec.devizabruttovegosszeg);
                this.txthuf.Text = this.bizadat.fejlec.devrovnev;
            }
            this.btnFotarol.IsEnabled = this.Rogzithetmeg;
        }

        /// <summary>
        /// Compares trimmed names exactly, so case differences count. The loop keeps running after
        /// a match, and an empty list returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RaktarExists(string rnev)
        {
            bool flag = false;
            foreach (raktar raktar in this.alapadatok.rogzraktars)
            {
                if (raktar.raktarnev.Trim() == rnev.Trim())
                {
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// Sets the VAT fulfilment date only when kimorbej is true. It copies bizkelt for besorolas
        /// 3, 100 and 0x34, and teljdat otherwise, into both the picker and
        /// bizadat.fejlec.afateljdat.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Afateljdatszamol()
        {
            if (this.kimorbej)
            {
                DateTime today = DateTime.Today;
                if (obratiacommon.strproc.Eleme_e(this.bizadat.biztip.bt.besorolas, new int[] { 3, 100, 0x34 }))
                {
                    // Convert.ToDateTime turns a null SelectedDate into DateTime.MinValue, so an
                    // empty source picker gives that value.
                    today = Convert.ToDateTime(this.bizkelt.SelectedDate);
                }
                else
                {
                    today = Convert.ToDateTime(this.teljdat.SelectedDate);
                }
                this.afateljdat.DisplayDate = today;
                this.afateljdat.SelectedDate = new DateTime?(today);
                this.afateljdat.Text = today.ToString(RejtettSzovegek.Szoveg(59244));
                this.bizadat.fejlec.afateljdat = Convert.ToDateTime(this.afateljdat.SelectedDate);
                this.afateljdat.UpdateLayout();
            }
        }

        /// <summary>
        /// Computes the payment due date into fizhat. bizkelt_SelectedDateChanged is detached while
        /// the date is set in code and reattached once at the end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Fizhatkinal()
        {
            this.fizhat.SelectedDateChanged -= new EventHandler<SelectionChangedEventArgs>(this.bizkelt_SelectedDateChanged);
            this.fizhat.SelectedDateChanged -= new EventHandler<SelectionChangedEventArgs>(this.bizkelt_SelectedDateChanged);
            DateTime today = DateTime.Today;
            // The payment mode can be changed only for the listed besorolas values.
            this.cbFizmod.IsEnabled = obratiacommon.strproc.Eleme_e(
                this.bizadat.biztip.bt.besorolas,
                new int[] { 1, 3, 5, 0x11, 30, 50, 0x34, 100, 14 });
            this.cbFizmod.UpdateLayout();
            if (this.cbFizmod.IsEnabled || obratiacommon.strproc.Eleme_e(this.bizadat.biztip.bt.besorolas, new int[] { 14 }))
            {
                // Requires cbFizmod to have a selection in this branch.
                fizmoddispl selectedItem = this.cbFizmod.SelectedItem as fizmoddispl;
                // fiztipus 1 is due on bizkelt. Types 2 and 3 add transfer days to bizkelt. Any
                // other type keeps today's date.
                if (selectedItem.fz.fiztipus == 1)
                {
                    today = this.bizadat.fejlec.bizkelt;
                }
                if (obratiacommon.strproc.Eleme_e(selectedItem.fz.fiztipus, new int[] { 3, 2 }))
                {
                    // The partner's own atutalasnap takes priority when positive; otherwise the
                    // payment mode's value is used. Example: partner 0 and payment mode 8 give
                    // bizkelt plus 8 days.
                    if (this.bizadat.partner.atutalasnap > 0)
                    {
                        // Convert.ToInt16 throws OverflowException for day counts above 32767.
                        today = this.bizadat.fejlec.bizkelt.AddDays(Convert.ToInt16(this.bizadat.partner.atutalasnap));
                    }
                    else
                    {
                        today = this.bizadat.fejlec.bizkelt.AddDays(Convert.ToInt16(selectedItem.fz.atutalasnap));
                    }
                }
                this.fizhat.DisplayDate = today;
                this.fizhat.SelectedDate = new DateTime?(today);
                this.fizhat.Text = today.ToString(RejtettSzovegek.Szoveg(59244));
            }
            else
            {
                // With the payment mode locked, the due date text is cleared, so fejlectarol later
                // stores DateTime.MinValue for it.
                this.fizhat.DisplayDate = DateTime.Today;
                this.fizhat.Text = "";
            }
            this.fizhat.UpdateLayout();
            this.fizhat.SelectedDateChanged += new EventHandler<SelectionChangedEventArgs>(this.bizkelt_SelectedDateChanged);
        }

        /// <summary>
        /// Copies the header controls into bizadat.fejlec, resets the bookkeeping fields, and hands
        /// the header to dbclient.ArcpenzTarol, passing the result straight to
        /// dbclient_ArcpenzTarolCompleted. Nothing happens while fejlecertekadas is true. The combo
        /// boxes read here must have selections or the casts fail.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void fejlectarol()
        {
            if (!this.fejlecertekadas)
            {
                this.bizadat.fejlec.arftip = 1;
                this.bizadat.fejlec.artipid = ((artip)this.cbartip.SelectedItem).artipid;
                this.bizadat.fejlec.biztipid = ((tbiztipadat)this.cbBiztip.SelectedItem).biztipid;
                this.bizadat.fejlec.bszam = this.fiok;
                this.bizadat.fejlec.bszamstr = this.bszamstr.Text.Trim();
                // Convert.ToInt16 on the boxed bool? gives 0 for false or null and 1 for true; it
                // becomes 2 below when cbEuro is also checked.
                this.bizadat.fejlec.devizae = Convert.ToInt16(this.cbDevizae.IsChecked);
                bool? isChecked = this.cbDevizae.IsChecked;
                bool flag = true;
                // The GetValueOrDefault and HasValue pair is the same test as IsChecked == true.
                if (((isChecked.GetValueOrDefault() == flag) && isChecked.HasValue) && (((isChecked = this.cbEuro.IsChecked).GetValueOrDefault() == flag) && isChecked.HasValue))
                {
                    this.bizadat.fejlec.devizae = 2;
                }
                // The home currency clears devrovnev and bankid; a foreign currency needs
                // selections in cbBank and cbDeviza.
                if (this.bizadat.fejlec.devizae == 0)
                {
                    this.bizadat.fejlec.devrovnev = string.Empty;
                    this.bizadat.fejlec.bankid = 0;
                }
                else
                {
                    this.bizadat.fejlec.bankid = ((banktipdispl)this.cbBank.SelectedItem).dt.bankid;
                    this.bizadat.fejlec.devrovnev = ((devizatipdispl)this.cbDeviza.SelectedItem).dt.devrovnev;
                }
                // The later radio checks override earlier ones. If none is checked, eutip keeps
                // its previous value; the tipus group below behaves the same way.
                isChecked = this.rgEutip1.IsChecked;
                flag = true;
                if ((isChecked.GetValueOrDefault() == flag) && isChecked.HasValue)
                {
                    this.bizadat.fejlec.eutip = 0;
                }
                isChecked = this.rgEutip2.IsChecked;
                flag = true;
                if ((isChecked.GetValueOrDefault() == flag) && isChecked.HasValue)
                {
                    this.bizadat.fejlec.eutip = 1;
                }
                isChecked = this.rgEutip3.IsChecked;
                flag = true;
                if ((isChecked.GetValueOrDefault() == flag) && isChecked.HasValue)
                {
                    this.bizadat.fejlec.eutip = 2;
                }
                isChecked = this.rgEutip4.IsChecked;
                flag = true;
                if ((isChecked.GetValueOrDefault() == flag) && isChecked.HasValue)
                {
                    this.bizadat.fejlec.eutip = 3;
                }
                this.bizadat.fejlec.ev = Convert.ToInt16(this.kruserid);
                // Fields the window does not edit are reset to fixed defaults on every copy.
                this.bizadat.fejlec.feladva = DateTime.MinValue;
                this.bizadat.fejlec.felelosid = 0;
                this.bizadat.fejlec.felhasznalva = 0;
                this.bizadat.fejlec.fizmodid = ((fizmoddispl)this.cbFizmod.SelectedItem).fz.fizmodid;
                this.bizadat.fejlec.iktatoszam = this.iktatoszam.Text.Trim();
                this.bizadat.fejlec.kapcsolat1 = 0;
                // kerekit is read as an integer parameter from altpar, with 0 as the default.
                this.bizadat.fejlec.kerekit = Convert.ToInt16(obratiacommon.strproc.FindIntegerParam(this.bizadat.altpar, RejtettSzovegek.Szoveg(66862), 0));
                // The combo index is stored only when kvtdvan is set; otherwise kipont is 0.
                this.bizadat.fejlec.kipont = prgvar.kvtdvan ? ((short)this.cbKipont.SelectedIndex) : ((short)0);
                this.bizadat.fejlec.kruserid = this.kruserid;
                this.bizadat.fejlec.megjbiz = this.megjbiz.Text.Trim();
                this.bizadat.fejlec.megjnobiz = this.megjnobiz.Text.Trim();
                this.bizadat.fejlec.mnbarfolyam = 0.0;
                this.bizadat.fejlec.modidate = DateTime.Now;
                this.bizadat.fejlec.nyelvid = ((nyelv)this.cbnyelv.SelectedItem).nyelvid;
                this.bizadat.fejlec.nyomtatva = 0;
                this.bizadat.fejlec.osszevon = Convert.ToInt16(this.osszevon.IsChecked);
                this.bizadat.fejlec.storno = 0;
                this.bizadat.fejlec.szerzszam = this.szerzszam.Text.Trim();
                // Empty pickers fall back: bizkelt and afateljdat to today, fizhat and teljdat to
                // DateTime.MinValue.
                if (string.IsNullOrEmpty(this.bizkelt.Text))
                {
                    this.bizadat.fejlec.bizkelt = DateTime.Today;
                }
                else
                {
                    this.bizadat.fejlec.bizkelt = Convert.ToDateTime(this.bizkelt.SelectedDate);
                }
                if (string.IsNullOrEmpty(this.fizhat.Text))
                {
                    this.bizadat.fejlec.fizhat = DateTime.MinValue;
                }
                else
                {
                    this.bizadat.fejlec.fizhat = Convert.ToDateTime(this.fizhat.SelectedDate);
                }
                if (string.IsNullOrEmpty(this.teljdat.Text))
                {
                    this.bizadat.fejlec.teljdat = DateTime.MinValue;
                }
                else
                {
                    this.bizadat.fejlec.teljdat = Convert.ToDateTime(this.teljdat.SelectedDate);
                }
                if (string.IsNullOrEmpty(this.afateljdat.Text))
                {
                    this.bizadat.fejlec.afateljdat = DateTime.Today;
                }
                else
                {
                    this.bizadat.fejlec.afateljdat = Convert.ToDateTime(this.afateljdat.SelectedDate);
                }
                isChecked = this.rgtip1.IsChecked;
                flag = true;
                if ((isChecked.GetValueOrDefault() == flag) && isChecked.HasValue)
                {
                    this.bizadat.fejlec.tipus = 0;
                }
                isChecked = this.rgtip2.IsChecked;
                flag = true;
                if ((isChecked.GetValueOrDefault() == flag) && isChecked.HasValue)
                {
                    this.bizadat.fejlec.tipus = 1;
                }
                isChecked = this.rgtip3.IsChecked;
                flag = true;
                if ((isChecked.GetValueOrDefault() == flag) && isChecked.HasValue)
                {
                    this.bizadat.fejlec.tipus = 2;
                }
                // The call's result is passed at once to dbclient_ArcpenzTarolCompleted.
                this.dbclient_ArcpenzTarolCompleted(this.dbclient.ArcpenzTarol(this.bizadat.fejlec, RejtettSzovegek.Szoveg(66886), null, string.Empty, string.Empty));
            }
        }

        /// <summary>
        /// Clears a line item for new entry. It keys the item from the current header and fiok, and
        /// creates termek, kegysegadat and termekaradat when they are null so later code can read
        /// them. Only the nested fields set here are cleared; others, such as termek.tipus, keep
        /// earlier values on reused objects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TTeteladat_Alapraallit(tteteladat ta)
        {
            ta.tetelid = 0;
            ta.ev = this.kruserid;
            ta.biztipid = this.bizadat.fejlec.biztipid;
            ta.bszam = this.fiok;
            ta.hivtetelid = 0;
            ta.raktid = string.Empty;
            ta.termekid = 0;
            ta.termekkid = string.Empty;
            ta.kegysegid = 0;
            ta.afatipid = 0;
            ta.afa = 0.0;
            ta.nettoeladar = 0.0;
            ta.nettodevizaeladar = 0.0;
            ta.nettonyilvar = 0.0;
            ta.mennyiseg = 0.0;
            ta.kiegymennyiseg = 0.0;
            ta.engedmeny = 0.0;
            ta.megjbiz = string.Empty;
            ta.lefoglaltmenny = 0.0;
            ta.viszony = 0.0;
            ta.gyartasfejid = 0;
            ta.garanciajegy = 0;
            ta.vmegrstatus = 0;
            if (ta.termek == null)
            {
                ta.termek = new ttermekadat();
            }
            ta.termek.termekid = 0;
            ta.termek.nev = string.Empty;
            if (ta.kegysegadat == null)
            {
                ta.kegysegadat = new tkegysegadat();
            }
            ta.kegysegadat.kegysegid = 0;
            if (ta.termekaradat == null)
            {
                ta.termekaradat = new ttermekaradat();
            }
            ta.termekaradat.termekid = 0;
            ta.newgyariszam = string.Empty;
        }
    }
}
