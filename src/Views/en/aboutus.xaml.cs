/*
 * Shows the English about-us page. Each time the page appears, it checks for internet access and
 * either opens the network-error page or binds a freshly built view model whose URL gets a
 * mobile-app query flag. The back handler runs the same check, then opens the home page for the
 * current app language. The loader helpers show and hide one shared busy dialog.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class aboutus : ContentPage
    {
        /// <summary>
        /// Stays null until the page first appears with internet access, and is replaced on every
        /// later appearance.
        /// </summary>
        public ViewModel.aboutusviewmodel model;
        public aboutus()
		{
			try
			{
                InitializeComponent();
			}
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
		}

        protected async override void OnAppearing()
        {

            base.OnAppearing();
            // Checked on every appearance, so losing the connection later still leads to the
            // network-error page.
            if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
            {
                await Navigation.PushAsync(new networkerror());
            }
            else
            {
                model = new ViewModel.aboutusviewmodel();
                // The flag is added once per new model, so building a fresh model each time keeps
                // the URL from collecting repeated suffixes.
                model.aboutusdetails.url = model.aboutusdetails.url + "?mobileapp=1";
                BindingContext = model;
            }
        }
        public void back(object sender, EventArgs e)
        {
            try
            {
                if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                }
                else
                {
                    // Pushes a new home page rather than popping back: English opens
                    // TabPages.HomeView, and any other language opens ar.homepage.
                    if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                    {
                        Navigation.PushAsync(new TabPages.HomeView());
                    }
                    else
                    {
                        Navigation.PushAsync(new ar.homepage());
                    }

                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        async void LoadData()
        {
            ShowLoader();
            await System.Threading.Tasks.Task.Delay(1000);
        }
        public void ShowLoader()
        {
            // Uses the shared UserDialogs instance, so each ShowLoader call needs a matching
            // HideLoader to dismiss it.
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Loading..");
        }
        public void HideLoader()
        {
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
        }
    }
}
