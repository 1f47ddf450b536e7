/*
 * Confirmation page that binds a fresh view model each time it appears and sends the user home,
 * choosing the home page that matches the current app language.
 */
using DrasaVel.ViewModel;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class contactussuccesspage : ContentPage
	{
        public contactsuccesviewmodel model;
		public contactussuccesspage ()
		{
            try
            {
                InitializeComponent ();
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
		}
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // A new view model is built on every appearance, so nothing bound earlier carries
                // over when the page is shown again.
                model = new contactsuccesviewmodel();
                this.BindingContext = model;
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        
        public void home(object sender, EventArgs e)
        {
            try
            {
                // Any language other than English opens the home page from this namespace; either
                // page is pushed onto the navigation stack.
                if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                    Navigation.PushAsync(new Views.en.TabPages.HomeView());
                else
                Navigation.PushAsync(new homepage());
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
    }
}
