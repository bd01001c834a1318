/*
 * A WPF dialog lets the user reorder and tick entries in two lists of EtikettListaAdat items, plus
 * an optional third, then turns each list into semicolon-separated id strings. The caller sets
 * ListaSorrend, ListaSorrendt and optionally ListaSorrendv before the window loads, and OnLoaded
 * binds each one sorted by oid. Six up/down buttons share one handler that swaps oid values
 * between neighbours and re-sorts the list, while the checkbox handlers copy each tick into the
 * item's b flag. On OK, Controlbol builds the sorrend/oszlopok field triples, which the caller
 * reads once DialogResult is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;

namespace obratia
{
    /// <summary>
    /// plistaadatPopup.xaml interakciós logikája
    /// </summary>
    public partial class plistaadatPopup : Window {
       #region globalváltozók
        
        public torzsadatok dbclient;
        private string error; 
        /// <summary>
        /// Must be set before the window loads, because OnLoaded sorts it without a null check.
        /// </summary>
        public List<EtikettListaAdat> ListaSorrend=null;
		/// <summary>
		/// Filled by Controlbol with every id in display order, joined by ";"; oszlopok gets only
		/// the ticked ids.
		/// </summary>
		public string sorrend = string.Empty;
        public string oszlopok = string.Empty;
		public List<EtikettListaAdat> ListaSorrendt = null;
		public string sorrendt = string.Empty;
        public string oszlopokt = string.Empty;
		/// <summary>
		/// Optional third list; when it is null, its list box, buttons and label are hidden and its
		/// strings stay empty.
		/// </summary>
		public List<EtikettListaAdat> ListaSorrendv = null;
		public string sorrendv = string.Empty;
        public string oszlopokv = string.Empty;
		#endregion

        #region konstruktor
        public plistaadatPopup()
        {
            dbclient = new torzsadatok();
            this.error=string.Empty;
            InitializeComponent();
            // Binding waits for Loaded so the caller can assign the list fields after
            // construction.
            this.Loaded += OnLoaded;
        }
        #endregion
        #region gombok

        private void OnLoaded(object sender, RoutedEventArgs e)
		{
            // ToList gives a sorted copy, but the items are shared references, so later oid and b
            // changes alter the caller's objects too.
            clbSorr.ItemsSource = ListaSorrend.OrderBy(x => x.oid).ToList();
            clbSorr.SelectedIndex = 0;
            clbSorr.Focus();
            clbSorrt.ItemsSource = ListaSorrendt.OrderBy(x => x.oid).ToList();
            clbSorrt.SelectedIndex = 0;
            if (ListaSorrendv != null)
			{
                clbSorrv.ItemsSource = ListaSorrendv.OrderBy(x => x.oid).ToList();
                clbSorrv.SelectedIndex = 0;
            }
            else
			{
                clbSorrv.Visibility = System.Windows.Visibility.Collapsed;
                btFelv.Visibility = System.Windows.Visibility.Collapsed;
                btLev.Visibility = System.Windows.Visibility.Collapsed;
                vtext.Visibility = System.Windows.Visibility.Collapsed;
            }
		}
       
		/// <summary>
		/// Example: items with ids 3, 1, 2 in that order, with only 1 ticked, give sorrend "3;1;2"
		/// and oszlopok "1".
		/// </summary>
		private void Controlbol()
		{
            sorrend = string.Empty;
            oszlopok = string.Empty;
			foreach (EtikettListaAdat elem in clbSorr.ItemsSource as List<EtikettListaAdat>)
			{
                sorrend += elem.id.ToString() + ";";
				if (elem.b) oszlopok += elem.id.ToString() + ";";
			}

            // Drops the trailing ";"; this needs at least one item, because an empty list would
            // pass -1 to Substring.
            sorrend = sorrend.Substring(0, sorrend.Length - 1);
            // Guarded because no ticked item leaves oszlopok empty; one ticked id gives at least
            // "5;", length 2.
            if (oszlopok.Length > 1) oszlopok = oszlopok.Substring(0, oszlopok.Length - 1);

            sorrendt = string.Empty;
            oszlopokt = string.Empty;
			foreach (EtikettListaAdat elem in clbSorrt.ItemsSource as List<EtikettListaAdat>)
			{
                sorrendt += elem.id.ToString() + ";";
				if (elem.b) oszlopokt += elem.id.ToString() + ";";
			}

            sorrendt = sorrendt.Substring(0, sorrendt.Length - 1);
            if (oszlopokt.Length > 1) oszlopokt = oszlopokt.Substring(0, oszlopokt.Length - 1);

            sorrendv = string.Empty;
            oszlopokv = string.Empty;
			// The third list is read only when it was supplied, matching its hidden state in
			// OnLoaded.
			if (ListaSorrendv != null)
			{
				foreach (EtikettListaAdat elem in clbSorrv.ItemsSource as List<EtikettListaAdat>)
				{
                    sorrendv += elem.id.ToString() + ";";
					if (elem.b) oszlopokv += elem.id.ToString() + ";";
				}

                sorrendv = sorrendv.Substring(0, sorrendv.Length - 1);
                if (oszlopokv.Length > 1) oszlopokv = oszlopokv.Substring(0, oszlopokv.Length - 1);
            }
        } 

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // The strings are built only on OK; Cancel leaves the public fields as they were.
            Controlbol();
            this.DialogResult = true;
        }

        /// <summary>
        /// One handler for all six move buttons, where sender picks the list and the direction. It
        /// assumes each oid equals the item's position, so neighbours differ by one.
        /// </summary>
        private void btFel_Click(object sender, RoutedEventArgs e)
		{
            EtikettListaAdat UjHelyre=null;
            int cim = 0;
			if (sender == btFel || sender==btLe) UjHelyre = clbSorr.SelectedItem as EtikettListaAdat;
			if (sender == btFelt || sender == btLet) UjHelyre = clbSorrt.SelectedItem as EtikettListaAdat;
			if (sender == btFelv || sender == btLev) UjHelyre = clbSorrv.SelectedItem as EtikettListaAdat;

			if (UjHelyre != null)
            {
				if (sender == btFel || sender == btLe) cim = clbSorr.SelectedIndex;
				if (sender == btFelt || sender == btLet) cim = clbSorrt.SelectedIndex;
				if (sender == btFelv || sender == btLev) cim = clbSorrv.SelectedIndex;
				int osszehasonlit = UjHelyre.oid;
                if (sender == btFel)
				{
                    // The first item cannot move up. Example: an item with oid 4 at index 2
                    // targets 3, the item holding 3 is bumped to 4, and the selected item takes 3.
                    if (cim != 0)
					{
                        osszehasonlit--;
						foreach (EtikettListaAdat elem in clbSorr.ItemsSource as List<EtikettListaAdat>)
						{
                            if (elem.oid == osszehasonlit) elem.oid++;
                        }
                        UjHelyre.oid = osszehasonlit;
                    }
                }
                if (sender == btLe)
				{
                    // The last item cannot move down; otherwise the item holding oid+1 is bumped
                    // back by one.
                    if (cim != clbSorr.Items.Count - 1)
					{
                        osszehasonlit++;
						foreach (EtikettListaAdat elem in clbSorr.ItemsSource as List<EtikettListaAdat>)
						{
                            if (elem.oid == osszehasonlit) elem.oid--;
                        }
                        UjHelyre.oid = osszehasonlit;
                    }
                }

				if (sender == btFelt)
				{
					if (cim != 0)
					{
						osszehasonlit--;
						foreach (EtikettListaAdat elem in clbSorrt.ItemsSource as List<EtikettListaAdat>)
						{
							if (elem.oid == osszehasonlit) elem.oid++;
						}
						UjHelyre.oid = osszehasonlit;
					}
				}
				if (sender == btLet)
				{
					if (cim != clbSorrt.Items.Count - 1)
					{
						osszehasonlit++;
						foreach (EtikettListaAdat elem in clbSorrt.ItemsSource as List<EtikettListaAdat>)
						{
							if (elem.oid == osszehasonlit) elem.oid--;
						}
						UjHelyre.oid = osszehasonlit;
					}
				}

				if (sender == btFelv)
				{
					if (cim != 0)
					{
						osszehasonlit--;
						foreach (EtikettListaAdat elem in clbSorrv.ItemsSource as List<EtikettListaAdat>)
						{
							if (elem.oid == osszehasonlit) elem.oid++;
						}
						UjHelyre.oid = osszehasonlit;
					}
				}
				if (sender == btLev)
				{
					if (cim != clbSorrv.Items.Count - 1)
					{
						osszehasonlit++;
						foreach (EtikettListaAdat elem in clbSorrv.ItemsSource as List<EtikettListaAdat>)
						{
							if (elem.oid == osszehasonlit) elem.oid--;
						}
						UjHelyre.oid = osszehasonlit;
					}
				}

				if (sender == btFel || sender == btLe)
				{
					// A plain List does not notify the view, so the re-sorted list is reassigned
					// as ItemsSource to show the new order.
					clbSorr.ItemsSource = (clbSorr.ItemsSource as List<EtikettListaAdat>).OrderBy(x => x.oid).ToList();
					// Reselecting the moved item lets repeated clicks keep moving the same entry.
					clbSorr.SelectedItem = UjHelyre;
					clbSorr.Focus();
				}
				if (sender == btFelt || sender == btLet)
				{
					clbSorrt.ItemsSource = (clbSorrt.ItemsSource as List<EtikettListaAdat>).OrderBy(x => x.oid).ToList();
					clbSorrt.SelectedItem = UjHelyre;
				}
				if (sender == btFelv || sender == btLev)
				{
					clbSorrv.ItemsSource = (clbSorrv.ItemsSource as List<EtikettListaAdat>).OrderBy(x => x.oid).ToList();
					clbSorrv.SelectedItem = UjHelyre;
				}
			}
		}

		private void CheckBox_Click(object sender, RoutedEventArgs e)
		{
            // The checkbox's Content is the item's id as text; it is parsed back to find the
            // matching item, and non-numeric content would make Convert throw.
            int cim = Convert.ToInt32((sender as CheckBox).Content.ToString().Trim());
			foreach (EtikettListaAdat elem in clbSorr.ItemsSource as List<EtikettListaAdat>)
			{
				// IsChecked is a nullable bool; Convert.ToBoolean maps null to false.
				if (elem.id == cim) elem.b = Convert.ToBoolean((sender as CheckBox).IsChecked);
			}
		}

		private void CheckBoxt_Click(object sender, RoutedEventArgs e)
		{
			int cim = Convert.ToInt32((sender as CheckBox).Content.ToString().Trim());
			foreach (EtikettListaAdat elem in clbSorrt.ItemsSource as List<EtikettListaAdat>)
			{
				if (elem.id == cim) elem.b = Convert.ToBoolean((sender as CheckBox).IsChecked);
			}
		}

		private void CheckBoxv_Click(object sender, RoutedEventArgs e)
		{
			int cim = Convert.ToInt32((sender as CheckBox).Content.ToString().Trim());
			foreach (EtikettListaAdat elem in clbSorrv.ItemsSource as List<EtikettListaAdat>)
			{
				if (elem.id == cim) elem.b = Convert.ToBoolean((sender as CheckBox).IsChecked);
			}
		}


		private void btCancel_Click(object sender, RoutedEventArgs e)  
        {
            // Setting DialogResult closes the dialog, and the caller sees false.
            this.DialogResult = false; 
        }
        #endregion
    }
}
