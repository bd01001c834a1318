/*
 * Shows the saved searches of one CRM type in a combo box and, on request, puts a crm_fogrid for
 * the chosen search into datagridstackpanael. crmtipusid must be set before Loaded fires, because
 * binding the combo box reads it. keresesid holds the id of the search last created or edited in a
 * dialog, so rebinding can select it again. aktguid holds the id returned by the new-object dialog
 * and is passed to the grid. SizeChanged keeps the grid the same size as its panel.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace obratia.crm
{
    public partial class crmquickview : UserControl
    {
        private torzsadatok dbc = new torzsadatok();
        public short crmtipusid = 0;
        int keresesid = 0;
        Guid aktguid;
        public crmquickview()
        {
            InitializeComponent();
            this.Loaded += crmquickview_Loaded;
            this.SizeChanged += crmquickview_SizeChanged;
        }
        private void crmquickview_Loaded(object sender, RoutedEventArgs e)
        {
            Mentettlekerdezesek_bind();
        }
        /// <summary>
        /// Selects the remembered keresesid if one is set, otherwise the first item; an empty list
        /// leaves nothing selected, so btn_lista_Click then returns early.
        /// </summary>
        private void Mentettlekerdezesek_bind()
        {
            cbmmentettl.ItemsSource = dbc.GetAllCrmMentettkeresesek(crmtipusid);
            cbmmentettl.DisplayMemberPath = "keresesnev";
            cbmmentettl.SelectedValuePath = "keresesid";
            if ((cbmmentettl.ItemsSource as List<crmmentettkeresesek>).Count() > 0)
            {
                if (keresesid != 0)
                    cbmmentettl.SelectedValue = keresesid;
                else
                    cbmmentettl.SelectedIndex = 0;
            }
        }
        private void btn_meta_Click(object sender, RoutedEventArgs e)
        {
            var a = new crmmetaszerkeszt_object();
            a.Owner = Application.Current.MainWindow;
            a.crmtipusid = crmtipusid;
            a.ShowDialog();
        }
        private void btn_uj_Click(object sender, RoutedEventArgs e)
        {
            var a = new crmobject_newormodi();
            a.Owner = Application.Current.MainWindow;
            a.crmtipusid = crmtipusid;
            a.ShowDialog();
            if (a.DialogResult == true)
            {
                // Rebuilds the grid at once, passing the id of the object just created.
                this.aktguid = a.self;
                btn_lista_Click(null, null);
            }
        }
        private void btn_lista_Click(object sender, RoutedEventArgs e)
        {
            crmmentettkeresesek mentettkeres = cbmmentettl.SelectedItem as crmmentettkeresesek;
            if (mentettkeres == null)
                return;
            // Only one grid is kept in the panel; the SizeChanged handler relies on it being
            // Children[0].
            datagridstackpanael.Children.Clear();
            crm_fogrid a = new crm_fogrid();
            a.crmtipusid = crmtipusid;
            a.szint = 0;
            a.fo = true;
            a.keresesid = mentettkeres.keresesid;
            a.crmid = this.aktguid;
            datagridstackpanael.Children.Add(a);
            // Copies the panel's current actual size onto the grid; later resizes are handled in
            // crmquickview_SizeChanged.
            a.Height = datagridstackpanael.ActualHeight;
            a.Width = datagridstackpanael.ActualWidth;
        }
        private void crmquickview_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (datagridstackpanael.Children.Count > 0)
            {
                crm_fogrid a = datagridstackpanael.Children[0] as crm_fogrid;
                a.Height = datagridstackpanael.ActualHeight;
                a.Width = datagridstackpanael.ActualWidth;
            }
        }

        private void btn_ujlista_Click(object sender, RoutedEventArgs e)
        {
            crmlista_newormodi a = new crmlista_newormodi();
            a.Owner = Application.Current.MainWindow;
            a.crmtipusid = crmtipusid;
            a.ShowDialog();
            if (a.DialogResult == true)
            {
                // Remembered so that the rebind below selects the search that was just saved.
                this.keresesid = a.self;
                Mentettlekerdezesek_bind();
            }
        }

        private void btn_modilista_Click(object sender, RoutedEventArgs e)
        {
            crmmentettkeresesek mentettkeres = cbmmentettl.SelectedItem as crmmentettkeresesek;
            if (mentettkeres == null)
                return;
            crmlista_newormodi a = new crmlista_newormodi();
            a.Owner = Application.Current.MainWindow;
            a.crmtipusid = crmtipusid;
            // Opens the dialog on the selected search's id; the dialog returns the id to select
            // after the rebind.
            a.self = mentettkeres.keresesid;
            a.ShowDialog();
            if (a.DialogResult == true)
            {
                this.keresesid = a.self;
                Mentettlekerdezesek_bind();
            }

        }
    }
}
