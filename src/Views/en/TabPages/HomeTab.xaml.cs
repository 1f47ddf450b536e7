/*
 * Builds a Xamarin.Forms view, binds it to a new HomeTabViewModel, and exposes click-handler
 * methods, of which only the logout handler has a body: it calls DeleteAllSettings on a fresh
 * dbconnection.
 */
using System;
using DrasaVel.Data;
using DrasaVel.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en.TabPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeTab : ContentView
    {
        public HomeTab()
        {
            try
            {
                InitializeComponent();
                // Each HomeTab instance gets its own view model, assigned once the component is
                // initialized.
                BindingContext = new HomeTabViewModel();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        void DashBoard_Click(System.Object sender, System.EventArgs e)
        {
        }

        void Profile_clicked(System.Object sender, System.EventArgs e)
        {
        }

        void Requests_clicked(System.Object sender, System.EventArgs e)
        {
        }

        void Order_clicked(System.Object sender, System.EventArgs e)
        {
        }

        void Invoices_clicked(System.Object sender, System.EventArgs e)
        {
        }

        void Settings_clicked(System.Object sender, System.EventArgs e)
        {
        }

        void Logout_clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // A new connection object is created on every logout click, so no connection is
                // held by the view between clicks.
                dbconnection _dbconnection = new dbconnection();
                _dbconnection.DeleteAllSettings();
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

    }
}
