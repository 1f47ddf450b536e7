/*
 * Code-behind for a Xamarin.Forms page that greets the given user by name and, each time it
 * appears, binds to a newly created accountsetupviewmodel; both steps catch any exception and show
 * its message in an alert.
 */
using System;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrasaVel.ViewModel;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class accountsetup : ContentPage
    {
        public accountsetupviewmodel model;
        private string nameval = "";

        public accountsetup(string username)
        {
            try
            {
                InitializeComponent();
                nameval = username;
                name.Text = "Hello " + username;
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "Ok");
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Each appearance replaces the previous view model, so state held by the earlier
                // instance is dropped.
                model = new accountsetupviewmodel();
                this.BindingContext = model;

            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "Ok");
            }
        }
    }
}
