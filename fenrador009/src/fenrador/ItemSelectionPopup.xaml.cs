/*
 * A dialog that lists every product record in a grid sorted by code, preselects the row that
 * matches currentProductCode and puts focus in a numeric price box once the window loads. The
 * caller sets id, ConnectionString and currentProductCode after construction and before the window
 * loads, because OnLoaded reads them. OK and Cancel only set DialogResult to true or false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using obratia;
using System.Data;
using System.Data.SqlClient;
using TextBox;


namespace fenrador
{
    public partial class ItemSelectionPopup : Window
    {
        /// <summary>
        /// When nonzero, the grid is disabled, so the preselected product cannot be changed.
        /// </summary>
        public int id;
        public string ConnectionString;
        public string currentProductCode;

        public ItemSelectionPopup()
        {
            this.id                 = 0;
            this.ConnectionString   = string.Empty;
            this.currentProductCode = string.Empty;

            InitializeComponent();
            // Shows up to six decimals and drops trailing zeros, so 12.5 displays as "12,5" in the
            // Hungarian format the box uses.
            PriceTextBox.Mask = "0.######";

            this.Loaded += OnLoaded;

        }
        private void OnLoaded(object sender, EventArgs e)
        {
            // The context lives only for the load, and the rows are copied into new ProductDisplay
            // objects, so the grid holds none of its entities.
            using (webkalmarEntities ent = new webkalmarEntities(this.ConnectionString))
            {
                torzsadatolt(ent);
            }

            PriceTextBox._textbox.Focus();
        }

        private void torzsadatolt(webkalmarEntities ent)
        {
            dgItems.ItemsSource = null;
            List<ProductPlugin.ProductDisplay> lista = new List<ProductPlugin.ProductDisplay>();
            foreach (obratia.ProductMaster item in ent.kvtdtorzs.OrderBy(p => p.kvtdtorzskod).ToList())
            {
                ProductPlugin.ProductDisplay m       = new ProductPlugin.ProductDisplay();
                m.kvtdtorzsegysegar = item.kvtdtorzsegysegar;
                m.kvtdtorzsid       = item.kvtdtorzsid;
                m.kvtdtorzskervkezd = item.kvtdtorzskervkezd;
                m.kvtdtorzskod      = item.kvtdtorzskod;
                m.kvtdtorzsmegyseg  = item.kvtdtorzsmegyseg;
                m.kvtdtorzsnev      = item.kvtdtorzsnev;
                m.kvtdtorzstipus    = item.kvtdtorzstipus;
                lista.Add(m);
            }
            dgItems.ItemsSource = lista;
            if (((dgItems.ItemsSource) as List<ProductPlugin.ProductDisplay>).Count > 0)
            {
                // The first row whose code equals currentProductCode is selected, and with no
                // match the first row is selected. UpdateLayout runs first so that ScrollIntoView
                // can find the row.
                ProductPlugin.ProductDisplay aktitem = (((dgItems.ItemsSource) as List<ProductPlugin.ProductDisplay>).Where(x => x.kvtdtorzskod == currentProductCode).FirstOrDefault());
                if (aktitem != null)
                {
                    dgItems.SelectedItem = aktitem;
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
            dgItems.IsEnabled = id == 0;
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
