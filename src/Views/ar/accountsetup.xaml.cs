/*
 * Greets the user whose name is passed to the constructor, then gives the page a new view model as
 * its binding context each time it appears. Any exception during setup is shown in an alert rather
 * than thrown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrasaVel.ViewModel;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class accountsetup : ContentPage
    {
        
        public accountsetupviewmodel model;
        string nameval = "";
        public accountsetup(string username)
        {
            try
            {
                InitializeComponent();
                nameval = username;
                // The username comes before the Arabic greeting in the label text.
                name.Text = username + " مرحبًا "; 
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
                // A fresh view model replaces the old one on every appearance, so bound state from
                // an earlier visit is not kept.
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
