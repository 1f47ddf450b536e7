/*
 * Code-behind for a contact confirmation page. Each time the page appears it creates and binds a
 * fresh view model, and its home handler pushes the home page for the current app language. Each
 * step shows exceptions in an alert instead of throwing.
 */
using System;
using DrasaVel.ViewModel;
using DrasaVel.Views.en.TabPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class contactussuccesspage : ContentPage
	{
        public contactsuccesviewmodel model;
		public contactussuccesspage ()
		{
			try
			{	
                InitializeComponent();
			}
			catch (Exception Ex)
			{
			    DisplayAlert("Error", Ex.Message, "Ok");
			}
		}
		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();
                // A new model replaces the previous one on every appearance, so no state carries
                // over between visits.
                model = new contactsuccesviewmodel();
                BindingContext = model;
			}
			catch (Exception Ex)
			{
			    DisplayAlert("Error", Ex.Message, "Ok");
			}
		}

        public void home(object sender, EventArgs e)
        {
            try
            {
                // Any language other than English goes to the ar home page.
                if(App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                {
                    Navigation.PushAsync(new HomeView());
                }else
                Navigation.PushAsync(new ar.homepage());
            }
            catch (Exception Ex)
            {
                DisplayAlert("Error", Ex.Message, "Ok");
            }
        }

    }
}
