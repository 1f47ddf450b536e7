/*
 * About page that checks for internet access each time it appears. Without access it pushes the
 * networkerror page. With access it creates a fresh parentviewmodel as the binding context and
 * fills the version and year labels. Two handlers open external sites in the browser and show the
 * exception message if opening fails.
 */
using DrasaVel.Views.en;
using System;
using System.Net.Http;
using Xamarin.Auth;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class aboutapp : ContentPage
    {
        /// <summary>
        /// This is replaced with a new instance on every online appearance, and stays null if the
        /// page first appears offline.
        /// </summary>
        public ViewModel.parentviewmodel model;
        public aboutapp()
        {
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Only full internet access passes; local, constrained or unknown access also leads to
            // the networkerror page.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await Navigation.PushAsync(new networkerror());
            }
            else
            {
                model = new ViewModel.parentviewmodel();
                version.Text = Xamarin.Essentials.VersionTracking.CurrentVersion;
                // This is the year from the device clock, as a plain number string.
                date.Text = Convert.ToString(DateTime.Now.Year);
                BindingContext = model;
            }
        }
        [Obsolete]
        public void GoToWeb(object sender, EventArgs e)
        {
            try
            {
                Device.OpenUri(new Uri("http://www.legaladvice.example/"));
            }
            catch (Exception ex)
            {
                // DisplayAlert is not awaited, so the handler returns before the user dismisses
                // the alert.
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        [Obsolete]
        void GoToWebCanada(object sender, EventArgs e)
        {
            try
            {
                Device.OpenUri(new Uri("http://www.examplestudio.example/"));
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }


    }
}
