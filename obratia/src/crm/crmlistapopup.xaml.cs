/*
 * A WPF dialog for editing the entry list in xmllista.mlista, shown in the dgItems grid. The
 * caller must set xmllista before the window loads. Adding or deleting changes the list and then
 * calls dgitems_load, which rebinds the grid and selects the row whose Sorrend equals srsz, or
 * else the first row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace obratia.crm
{
    public partial class crmlistapopup : Window
    {
        public metatipuslista xmllista;
        /// <summary>
        /// Sorrend of the row to select after the next reload; 0 means select the first row.
        /// </summary>
        private int srsz;
        public crmlistapopup()
        {
            this.srsz = 0;
            InitializeComponent();
            this.Loaded += crmlistapopup_Loaded;
        }

        private void crmlistapopup_Loaded(object sender, RoutedEventArgs e)
        {
            dgitems_load();
            tb_nev.Focus();
        }

        private void dgitems_load()
        {
            // Setting ItemsSource to null first makes the grid rebind even when the same list
            // instance is assigned again, as happens after a delete.
            dgItems.ItemsSource = null;
            dgItems.ItemsSource = xmllista.mlista;

            if (srsz != 0)
            {
                // If no entry has this Sorrend, Find returns null and the first row is selected
                // instead.
                metatipuslistaelem me = xmllista.mlista.Find(x => x.Sorrend == this.srsz);
                if (me != null)
                {
                    if (me != null)
                    {
                        dgItems.SelectedItem = me;
                        // The layout is updated first so that the selected row exists before
                        // ScrollIntoView runs.
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                    }
                    else
                    {
                        dgItems.SelectedIndex = 0;
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                    }
                }
                else
                {
                    dgItems.SelectedIndex = 0;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
            else
            {
                if (xmllista.mlista.Count() > 0)
                {
                    dgItems.SelectedIndex = 0;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is true only for btOk; setting it also closes a window shown with
            // ShowDialog.
            this.DialogResult = sender == btOk;
        }

        private void btn_tuj_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(tb_nev.Text))
            {
                metatipuslistaelem me = new metatipuslistaelem();
                me.Key = tb_nev.Text.Trim();
                me.Value = me.Key;
                me.Default = false;
                // The new entry gets the largest existing Sorrend plus one, or 1 for an empty
                // list; for example, existing values 1, 2 and 5 give 6.
                me.Sorrend = xmllista.mlista.LastOrDefault() == null ? 1 : xmllista.mlista.Max(x => x.Sorrend) + 1;
                xmllista.mlista.Add(me);
                // This replaces the list with a new one sorted by Value. srsz then lets the reload
                // find and select the new entry.
                xmllista.mlista = xmllista.mlista.OrderBy(x => x.Value).ToList();
                this.srsz = me.Sorrend;
                dgitems_load();
                tb_nev.Focus();
            }
        }

        private void btn_tdel_Click(object sender, RoutedEventArgs e)
        {
            metatipuslistaelem me = dgItems.SelectedItem as metatipuslistaelem;
            if (me != null)
            {
                xmllista.mlista.Remove(me);
                this.srsz = 0;
                dgitems_load();
            }
        }
    }
}
