/*
 * Shows a dialog listing articles, each with a mark, lets the user change the marks, and writes
 * them back under one list code. Loading starts once the window is loaded: the data call runs
 * synchronously, and its result goes straight to a handler that binds the grid, keeps the list as
 * both the save set and the filter source, and reselects the remembered product. Sorting and
 * filtering then replace the grid's source with new lists that hold the same row objects, so a
 * mark set in any view also reaches the saved list. OK writes those rows, and Cancel closes with a
 * false result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;


using System.Linq;
using obratiacommon;

namespace obratia
{
    public partial class cikkkijelolPopup : Window
    { 
        Button btButton;
        public torzsadatok dbclient;
        string error;

        /// <summary>
        /// Rows currently loaded; OK saves these.
        /// </summary>
        List<CikkKijelolDisplay> li;
        /// <summary>
        /// Unfiltered source for the name filter. After a load it is the same list object as li, in
        /// the order the rows were loaded.
        /// </summary>
        List<CikkKijelolDisplay> cikksave;
        /// <summary>
        /// List code passed to both the load and the save. It is public so the caller can set it
        /// before the window loads.
        /// </summary>
        public int listakod;
        /// <summary>
        /// Product id of the row to reselect after a reload; 0 selects the first row.
        /// </summary>
        int termekid;
        /// <summary>
        /// The client is created before InitializeComponent, and loading is deferred to Loaded so
        /// that a listakod set after construction is used.
        /// </summary>
        public cikkkijelolPopup()
        {
            dbclient = new torzsadatok();
            error = String.Empty;
            listakod = 0;
            termekid = 0;
            InitializeComponent();
            Loaded += new RoutedEventHandler(OnLoaded);

        }

        public void SetTitle(string ti)
        {
            txtTitle.Text = ti;
        }

        void OnLoaded(Object sender, RoutedEventArgs e)
        {
          
            // Runs here rather than in the constructor, so the caller's listakod and title are
            // already in place.
            GetAllPartnerKijelolDisplayAsyncIndit();                       
        }

        void GetAllPartnerKijelolDisplayAsyncIndit()
        {
           
            // The "all" check box becomes 0 or 1, and the order combo index is sent as the sort
            // code. Controls stay disabled and the wait cursor stays on until the handler below
            // resets them.
            short mind = Convert.ToInt16(cb_mind.IsChecked);
            short rendez = Convert.ToInt16(cb_order.SelectedIndex);
            ControlEnable(false);
            Mouse.OverrideCursor = Cursors.Wait;
            dbclient_GetAllCikkKijelolDisplayCompleted(dbclient.GetAllCikkKijelolDisplay(mind, rendez, listakod));            

        }

        /// <summary>
        /// li and cikksave receive the same list object, so edits to the marks show in both.
        /// </summary>
        void dbclient_GetAllCikkKijelolDisplayCompleted(List<CikkKijelolDisplay> Result)
        {
            Mouse.OverrideCursor = null;
            dgItems.ItemsSource = Result;
            li = Result;
            cikksave = Result;
            ControlEnable(true);
            dgitemcursorbeall();
        }

        void dgitemcursorbeall()
        {
            // Selects the row whose termekid equals the remembered one, scanning every row so the
            // last match wins. If no row matches, the selection is left unchanged. With no
            // remembered id, the first row is selected.
            if ((dgItems.ItemsSource as List<CikkKijelolDisplay>).Count > 0)
            {
                List<CikkKijelolDisplay> v = dgItems.ItemsSource as List<CikkKijelolDisplay>;
             
                    if(termekid > 0)
                    {
                        foreach (CikkKijelolDisplay dsp in v)
                        {
                            if (dsp.termekid == termekid)
                            {
                                dgItems.SelectedItem = dsp;
                                dgItems.UpdateLayout();
                                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);

                            }
                        }
                    }
                    else
                    {
                        dgItems.SelectedItem = v[0];
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                    }
            

            }
            
        }

        void ControlEnable(bool en)
        {
            cb_mind.IsEnabled = en;
            tb_src.IsEnabled = en;
            cb_order.IsEnabled = en;
            btnMind.IsEnabled = en;
            btnVissza.IsEnabled = en;
            btOK.IsEnabled = en;
            btCancel.IsEnabled = en;

        }

        /// <summary>
        /// Handles both buttons. Setting DialogResult closes the dialog on Cancel, while OK keeps
        /// it open after saving.
        /// </summary>
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            btButton = sender as Button;
        if (btButton == btCancel)
        {
            DialogResult = false;
        
        }
        if(btButton == btOK)
        {
            ControlEnable(false);           
            // li still holds the loaded row objects, including marks changed in sorted or filtered
            // views.
            dbclient_CikkKijelolJogokWriteCompleted( dbclient.CikkKijelolJogokWrite(li, listakod));
        }

        }
        void dbclient_CikkKijelolJogokWriteCompleted(Boolean Result)
        {
          // On success, the selected product is remembered so a later reload returns to it.
          if(Result)
          {
              CikkKijelolDisplay cd = dgItems.SelectedItem as CikkKijelolDisplay;
              if (cd != null) termekid = cd.termekid;
          }
          else
          {
              MessageBox.Show("Hiba a Cikk kijelöl megnyitásakor");
          }
           ControlEnable(true);
           
        }
    
      
        private void cb_mind_Click(object sender, RoutedEventArgs e)
        {

            // Remembers the current row before reloading with the new "all" setting.
            CikkKijelolDisplay dsp = dgItems.SelectedItem as CikkKijelolDisplay;
            if (dsp != null) termekid = dsp.termekid;

            GetAllPartnerKijelolDisplayAsyncIndit();
        }
        private void cb_order_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips the event when the grid or its rows do not exist yet, such as during
            // initialization.
            if (dgItems != null && dgItems.ItemsSource != null)
            {
                CikkKijelolDisplay dsp = dgItems.SelectedItem as CikkKijelolDisplay;
                short s = Convert.ToInt16(cb_order.SelectedIndex);
                switch (s)
                {
                    case 0:
                        // Sorts in memory into a new list of the same objects; the previous
                        // selection is then restored and scrolled into view.
                        dgItems.ItemsSource = (dgItems.ItemsSource as List<CikkKijelolDisplay>).OrderBy(x => x.nev  ).ToList();
                        break;
                    case 1:
                        dgItems.ItemsSource = (dgItems.ItemsSource as List<CikkKijelolDisplay>).OrderBy(x => x.termekid).ToList();
                        break;
                    case 2:
                       dgItems.ItemsSource = (dgItems.ItemsSource as List<CikkKijelolDisplay>).OrderBy(x => x.kid1).ToList();
                        break;
                    case 3:
                        dgItems.ItemsSource = (dgItems.ItemsSource as List<CikkKijelolDisplay>).OrderBy(x => x.kid2).ToList();
                        break;
                }


                dgItems.SelectedItem = dsp;
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);

                dgItems.Focus();
            }
        }

        /// <summary>
        /// When checked, keeps rows whose upper-cased name passes ContainsAnyAnd against the
        /// space-separated upper-cased search words; unchecked, it restores the full list. Either
        /// way the rows come in loaded order, not in any in-memory sort applied since.
        /// </summary>
        private void checkBoxkesestip_Click(object sender, RoutedEventArgs e)
        {
            CikkKijelolDisplay dsp = dgItems.SelectedItem as CikkKijelolDisplay;
            if (checkBoxkesestip.IsChecked.Value)
            {

                string[] finds = tb_src.Text.ToUpper().Split(' ');
                dgItems.ItemsSource = cikksave.Where(x => x.nev.ToUpper().ContainsAnyAnd(finds)).ToList();
            }
            else
            {
                dgItems.ItemsSource = cikksave;

            }
            if (dsp == null)
            {
                if ((dgItems.ItemsSource as List<CikkKijelolDisplay>).Count > 0) dsp = (dgItems.ItemsSource as List<CikkKijelolDisplay>).First();
            }
            dgItems.SelectedItem = dsp;

            // If the remembered row was filtered out, the grid does not accept it, so the first
            // remaining row is taken instead.
            if (dgItems.SelectedItem == null)
            {
                if ((dgItems.ItemsSource as List<CikkKijelolDisplay>).Count > 0) dsp = (dgItems.ItemsSource as List<CikkKijelolDisplay>).First();
            }
            if (dsp != null)
            {
                dgItems.SelectedItem = dsp;
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
            }

        }



        private void tb_src_TextChanged(object sender, TextChangedEventArgs e)
        {
           


            if (checkBoxkesestip.IsChecked.Value)
            {

                // With the filter on, typing re-filters; otherwise the text only moves the
                // selection.
                checkBoxkesestip_Click(checkBoxkesestip, null);
            }
            else
            {
                // Finds the first row whose sort column starts with the text, ignoring case. For
                // example, "AB" under name order matches "Abc". Empty text compares zero
                // characters and matches the first row.
                string keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
                short rendez = Convert.ToInt16(cb_order.SelectedIndex);
                CikkKijelolDisplay dsp = null;
                if (rendez == 0)
                {
                    dsp = (dgItems.ItemsSource as List<CikkKijelolDisplay>).Find(
                      dsp1 => string.Compare(dsp1.nev.ToUpper(), 0, keres, 0, keres.Length, true) == 0);

                }
                if(rendez == 1)
                {
                    dsp = (dgItems.ItemsSource as List<CikkKijelolDisplay>).Find(
                      dsp1 => string.Compare(dsp1.termekid.ToString(), 0, keres, 0, keres.Length, true) == 0);
                }
                 if (rendez == 2)
                {
                    dsp = (dgItems.ItemsSource as List<CikkKijelolDisplay>).Find(
                      dsp1 => string.Compare(string.IsNullOrEmpty(dsp1.kid1)?"": dsp1.kid1.ToUpper(), 0, keres, 0, keres.Length, true) == 0);
                }
                if (rendez == 3)
                {
                    dsp = (dgItems.ItemsSource as List<CikkKijelolDisplay>).Find(
                      dsp1 => string.Compare(string.IsNullOrEmpty(dsp1.kid2) ? "" : dsp1.kid2.ToUpper(), 0, keres, 0, keres.Length, true) == 0);
                }
                if (dsp != null)
                {
                    dgItems.SelectedItem = dsp;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
        }

        private void tb_name_KeyDown(object sender, KeyEventArgs e)
        {
            // PageUp and PageDown move five rows, clamped to the list. For example, with 12 rows
            // and row 9 selected, PageDown gives 14, which is clamped to 11.
            int minus = 5;
         
            int maxi = (dgItems.ItemsSource as List<CikkKijelolDisplay>).Count;
            if (maxi > 0)
            {
                int row = dgItems.SelectedIndex;
                switch (e.Key)
                {
                    case Key.Prior:
                        row -= minus;
                        if (row < 0) row = 0;
                        break;
                    case Key.Next:
                        row += minus;
                        if (row >= maxi) row = maxi - 1;
                        break;
                    case Key.Down:
                        if (row < maxi - 1) row++;
                        break;
                    case Key.Up:
                        if (row > 0) row--;
                        break;
                    default:
                        break;
                }
                // Any other key keeps the row, but still reselects and scrolls it; if nothing was
                // selected, the first row is taken.
                if (row < 0) row = 0;
                dgItems.SelectedIndex = row;
                // Indexes the bound list, so the row follows the list order currently shown.
                dgItems.SelectedItem = (dgItems.ItemsSource as List<CikkKijelolDisplay>)[row];
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
            }
          
        }

       

        private void btnMind_Click(object sender, RoutedEventArgs e)
        {

             var lv = dgItems.ItemsSource as List<CikkKijelolDisplay>;
             if (lv != null)
             {
                 // btnMind sets every row's mark to 1, and any other sender clears the marks to 0.
                 // Only rows in the current source are changed, which is the filtered subset when
                 // a filter is on.
                 int r = 0;
                 if (sender == btnMind) r = 1;
                 // Detaching and reattaching the list makes the grid rebuild its rows so the new
                 // marks show.
                 dgItems.ItemsSource = null;
                 foreach (CikkKijelolDisplay dsp in lv)
                 {
                     dsp.van = r;
                 }
                 dgItems.ItemsSource = lv;
                 dgitemcursorbeall();
             }

        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The check box's Tag carries the product id, and every row with that id takes the new
            // state. A null state counts as 0.
            int t = Convert.ToInt32((sender as CheckBox).Tag);
            foreach (CikkKijelolDisplay dsp in dgItems.ItemsSource as List<CikkKijelolDisplay>)
            {
                if (dsp.termekid == t) dsp.van = Convert.ToInt32((sender as CheckBox).IsChecked);
            }

        }

        private void cb_mind_Click_1(object sender, RoutedEventArgs e)
        {

        }
    }

}
