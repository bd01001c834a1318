/*
 * A WPF window in which the user picks one product row and a year, then asks the data client to
 * build a report for them. On Loaded it fetches helper data once and fills the product grid and
 * the year combo. The user can narrow the grid with a space-separated filter, jump to a row by
 * prefix search on the column chosen in cb_order, re-sort, and page with the keyboard. cikksave
 * keeps the full product list so each filter starts from it. par is filled by Controlbol, passed
 * by ref to Forgaslista, then read again to open the PDF or CSV it names.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Input;
using obratiacommon;
using System.Data;

namespace obratia
{
    public partial class forgasreport : Window
    {
        /// <summary>
        /// Set to 315 in the constructor and sent both to GetAFAlistaseged and, through Controlbol,
        /// in par.listakod.
        /// </summary>
        private int listakod;
        private string altpar;
        private int kruserid;
        /// <summary>
        /// Full unfiltered product list from the load result; filtering always starts from it, so
        /// repeated filters do not narrow an already filtered list.
        /// </summary>
        private List<termek> cikksave;
        /// <summary>
        /// Stays 0 in this window, so dgitemcursorbeall selects the first row after loading.
        /// </summary>
        private int termekid;
        public torzsadatok dbclient;
        private vszlistadisplayseged alapadatok;
        /// <summary>
        /// Reused across clicks; Controlbol overwrites its fields each time before it goes to
        /// Forgaslista.
        /// </summary>
        private Listaparams par;

        public forgasreport()
        {
            listakod = 315;
            altpar = prgvar.Altparam;
            kruserid = prgvar.Aktuseradat.kruserid;
            termekid = 0;
            dbclient = new torzsadatok();
            par = new Listaparams();
            InitializeComponent();
            // Loading is deferred to Loaded so that the grid and combo controls exist when the
            // result is bound.
            Loaded += afareport_Loaded;
        } //constr

        private void afareport_Loaded(object sender, RoutedEventArgs e)
        {
            LayoutRoot.UpdateLayout();
            // Wait cursor and disabled inputs cover the fetch; the completion handler reverses
            // both.
            Mouse.OverrideCursor = Cursors.Wait;
            Controlsenable(false);
            // The fetch runs synchronously and its result is handed straight to the completion
            // handler.
            dbclient_GetAFAlistasegedCompleted(dbclient.GetAFAlistaseged(true, prgvar.Junior, listakod));
        }

        private void Controlsenable(bool en)
        {
            // Only direct children of MasodikGrid are touched, and the exact-type comparison means
            // subclasses are skipped unless listed, which is why NumericTextBox has its own line.
            foreach (UIElement item in MasodikGrid.Children)
            {
                if (item.GetType() == typeof(System.Windows.Controls.TextBox)) item.IsEnabled = en;
                if (item.GetType() == typeof(DatePicker)) item.IsEnabled = en;
                if (item.GetType() == typeof(TextBox.NumericTextBox)) item.IsEnabled = en;
                if (item.GetType() == typeof(ComboBox)) item.IsEnabled = en;
                if (item.GetType() == typeof(CheckBox)) item.IsEnabled = en;
                if (item.GetType() == typeof(RadioButton)) item.IsEnabled = en;
                if (item.GetType() == typeof(ListBox)) item.IsEnabled = en;
                if (item.GetType() == typeof(Button)) item.IsEnabled = en;
            }
        }

        private void dbclient_GetAFAlistasegedCompleted(vszlistadisplayseged Result)
        {
            // Inputs and cursor are restored before binding, the reverse of what afareport_Loaded
            // did.
            Controlsenable(true);
            Mouse.OverrideCursor = null;
            alapadatok = Result;
            btnLista.IsEnabled = true;
            // The grid and cikksave start out as the same list instance.
            dgItems.ItemsSource = Result.termekek;
            cikksave = Result.termekek;
            dgitemcursorbeall();
            cb_ev.ItemsSource = alapadatok.evek;
            // The first year in the list becomes the default selection.
            cb_ev.SelectedIndex = 0;

        }

        private void dgitemcursorbeall()
        {
            // Assumes ItemsSource is a List<termek>; an empty list leaves the selection untouched.
            if ((dgItems.ItemsSource as List<termek>).Count > 0)
            {
                var x = dgItems.ItemsSource as List<termek>;
                if (termekid > 0)
                {
                    // The loop does not stop at the first hit, so with duplicate ids the last
                    // matching row ends up selected.
                    for (int i = 0; i < x.Count; i++)
                    {
                        var a1 = x[i];
                        if (a1.termekid == termekid)
                        {
                            dgItems.SelectedItem = a1;
                            dgItems.UpdateLayout();
                            dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                        }
                    }
                }
                else
                {
                    dgItems.SelectedItem = x[0];
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }


        }

        /// <summary>
        /// Toggling the checkbox filters or restores the grid while keeping the current row
        /// selected when possible.
        /// </summary>
        private void checkBoxkesestip_Click(object sender, RoutedEventArgs e)
        {
            termek termek = (dgItems.SelectedItem as termek);
            if (checkBoxkesestip.IsChecked.Value)
            {
                // The search text is upper-cased and split on single spaces, e.g. "ab cd" gives
                // ["AB","CD"], and each name is tested upper-cased against these terms by
                // ContainsAnyAnd.
                string[] finds = tb_src.Text.ToUpper().Split(' ');
                dgItems.ItemsSource = cikksave.Where(x => x.nev.ToUpper().ContainsAnyAnd(finds)).ToList();
            }
            else
            {
                dgItems.ItemsSource = cikksave;
            }

            // With no previous selection, the first row of the new list is chosen.
            if (termek == null)
            {
                if ((dgItems.ItemsSource as List<termek>).Count > 0) termek = (dgItems.ItemsSource as List<termek>).First();
            }

            dgItems.SelectedItem = termek;
            // If the previously selected row is not in the filtered list, the grid rejects it and
            // the selection stays null, so the first row is used instead.
            if (dgItems.SelectedItem == null)
            {
                if ((dgItems.ItemsSource as List<termek>).Count > 0) termek = (dgItems.ItemsSource as List<termek>).First();
            }
            if (termek != null)
            {
                dgItems.SelectedItem = termek;
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);

            }

        }

        private void tb_src_TextChanged(object sender, TextChangedEventArgs e)
        {
            // While the filter is on, typing re-applies the filter rather than doing a prefix
            // search.
            if (checkBoxkesestip.IsChecked.Value)
            {
                checkBoxkesestip_Click(checkBoxkesestip, null);
                return;
            }

            
            // The cb_order index picks the searched column: 0 name, 1 id, 2 kid1, 3 kid2.
            short selmod = System.Convert.ToInt16(cb_order.SelectedIndex);
            
            var keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
            termek findtermek = null;
            

            if (selmod == 0)
            {
                findtermek= (dgItems.ItemsSource as List<termek>).Find (delegate(termek dsp) {
                    // A case-insensitive compare of the first keres.Length characters acts as a
                    // prefix test: keres "AB" against name "Abc" compares "Ab" with "AB" and
                    // returns 0. Find returns the first match in the grid's current order.
                    return String.Compare(dsp.nev.ToUpper(), 0, keres, 0, keres.Length, true) == 0;
                });
                
                
            }
            if (selmod == 1)
            {
                findtermek= (dgItems.ItemsSource as List<termek>).Find (delegate(termek dsp) {
                    return String.Compare(dsp.termekid.ToString(), 0, keres, 0, keres.Length, true) == 0;
                });
            }
            if (selmod == 2)
            {
                findtermek = (dgItems.ItemsSource as List<termek>).Find(delegate(termek dsp) {
                     // Null or empty codes are compared as "", so they only match an empty search.
                     return String.Compare(string.IsNullOrEmpty(dsp.kid1) ? "" : dsp.kid1.ToUpper(), 0, keres, 0, keres.Length, true) == 0;
                });
            }
            if (selmod == 3)
            {
                findtermek = (dgItems.ItemsSource as List<termek>).Find(delegate(termek dsp) {
                    return String.Compare(string.IsNullOrEmpty(dsp.kid2)?"":  dsp.kid2.ToUpper(), 0, keres, 0, keres.Length, true) == 0;
                });
            }
            // With no match the current selection is left as it was.
            if (findtermek != null)
            {
                dgItems.SelectedItem = findtermek;
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
            }  

           
             
        }

        /// <summary>
        /// PageUp and PageDown move by 5 rows and are clamped to the list ends; Up and Down move
        /// one row. With 12 rows at index 9, PageDown gives 14, clamped to 11.
        /// </summary>
        private void tb_name_KeyDown(object sender, KeyEventArgs e)
        {
            int pageSize= 5;
            int lencount = (dgItems.ItemsSource as List<termek>).Count;
            if(lencount>0)
            {
                int akid = dgItems.SelectedIndex;
                switch (e.Key)
                {
                    case Key.PageUp:
                        {
                            akid -= pageSize;
                            if (akid < 0) akid = 0;
                            break;
                        }
                    case Key.PageDown:
                        {
                            akid += pageSize;
                            if (akid >= lencount) akid = lencount - 1;
                            break;
                        }
                    case Key.Down:
                        {
                            if(akid<lencount-1)akid++;
                            break;
                        }
                    case Key.Up:
                        {
                            if(akid>0) akid--;
                            break;
                        }
                }
                dgItems.SelectedIndex = akid;
                dgItems.SelectedItem = (dgItems.ItemsSource as List<termek>)[akid];
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);

            }
        }

        private void cb_order_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The handler can fire before the grid exists or has data, so it does nothing then.
            if (dgItems != null && dgItems.ItemsSource != null)
            {
                termek termek = (dgItems.SelectedItem as termek);
                short selmod = System.Convert.ToInt16(cb_order.SelectedIndex);
                switch (selmod)
                {
                    case 0:
                        {
                            // Sorting works on whatever the grid currently shows, filtered or not,
                            // and binds a new list, so cikksave keeps its own order.
                            dgItems.ItemsSource = (dgItems.ItemsSource as List<termek>).OrderBy(x => x.nev).ToList();
                            break;
                        }
                    case 1:
                        {
                            dgItems.ItemsSource = (dgItems.ItemsSource as List<termek>).OrderBy(x => x.termekid).ToList();
                            break;
                        }
                    case 2:
                        {
                            // OrderBy with the default string comparer puts rows with null kid1 or
                            // kid2 first.
                            dgItems.ItemsSource = (dgItems.ItemsSource as List<termek>).OrderBy(x => x.kid1).ToList();
                            break;
                        }
                    case 3:
                        {
                            dgItems.ItemsSource = (dgItems.ItemsSource as List<termek>).OrderBy(x => x.kid2).ToList();
                            break;
                        }
                }

                // The previous row is reselected by reference; it is in the sorted list because
                // only the order changed.
                dgItems.SelectedItem = termek;
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);

                dgItems.Focus();
            }
        }


        /// <summary>
        /// Copies the window's settings into par: output 0 for PDF, 1 for Excel; pdfoldaltip 1 when
        /// rbFekvo is checked, else 0; the year is parsed from the selected item's text.
        /// </summary>
        private void Controlbol(ref obratia.Listaparams par)
        {
            par.listakod = listakod;
            if (pdf.IsChecked == true) par.output = 0;
            if (excel.IsChecked == true) par.output = 1;
            par.pdfoldaltip = rbFekvo.IsChecked == true ? 1 : 0;
            if (excel.IsChecked == true) par.output = 1;
            par.pdffont = betutipcombo.SelectedIndex;
            par.Junior = prgvar.Junior;
            par.ev = Convert.ToInt32(cb_ev.SelectedItem.ToString());
            termek termek = (dgItems.SelectedItem as termek);
            // Dereferences the selected row without a check, relying on btnLista_Click's guard.
            par.termekid = termek.termekid;
            par.termeknev = termek.nev;
        }


        private void btnLista_Click(object sender, RoutedEventArgs e)
        {
            // Both a product row and a year must be selected, since Controlbol reads both.
            if (dgItems.SelectedItem != null && cb_ev.SelectedItem != null)
            {
                Controlbol(ref par);
                Controlsenable(false);
                // par goes by ref, and its pdffilename is later used by bizonylatnyomtatas.
                dbclient_forgaslistaCompleted(dbclient.Forgaslista(ref par));
            }
        }

        private void dbclient_forgaslistaCompleted(Boolean Result)
        {
            Mouse.OverrideCursor = null;
            Controlsenable(true);
            // On failure a message box is shown and nothing is opened.
            if (Result)
            {
                bizonylatnyomtatas();
            }
            else
            {
                MessageBox.Show("A lista elkészítése sikertelen volt!");
            }
        }

        /// <summary>
        /// The same par.pdffilename is used for both outputs; only the viewer differs with the
        /// checked option.
        /// </summary>
        private void bizonylatnyomtatas()
        {
            if (pdf.IsChecked == true)
            {
                prgvar.PdfView(par.pdffilename, false, 1);
            }
            if (excel.IsChecked == true)
            {
                prgvar.CsvView(par.pdffilename);
            }
        }

        private bool OnForgengDialogClosed(object sender)
        {
            return true;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Closing the window hands focus back to the application's main window.
            Application.Current.MainWindow.Focus();
        }
    }
}
