/*
 * Backs an about page: each time it appears, it checks for internet access and either pushes a
 * network-error page or fills in the app version and current year and binds a new view model. Two
 * tap handlers open external websites.
 */
using DrasaVel.ViewModel;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class aboutapp : ContentPage
    {
        public parentviewmodel model;
        public aboutapp()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs on each appearance rather than once at construction, so the connectivity check and
        /// label text are redone whenever the page is shown.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Any state other than full internet access counts as offline here, including
            // constrained or local-only access.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await Navigation.PushAsync(new networkerror());
            }
            else
            {
                model = new parentviewmodel();

                version.Text = VersionTracking.CurrentVersion;

                DateTime time = DateTime.Now;
                // Only the year part of the current local time is shown.
                date.Text = Convert.ToString(time.Year);

                BindingContext = model;
            }


        }

        [Obsolete]
        void GoToWeb(System.Object sender, System.EventArgs e)
        {
            // If opening the link fails, the exception message is shown in an alert instead of
            // propagating.
            try
            {
                Device.OpenUri(new Uri("http://www.counseldesk.example/"));
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        [Obsolete]
        void GoToWebCanada(System.Object sender, System.EventArgs e)
        {
            // Handles failures the same way as GoToWeb, with only the target address differing.
            try
            {
                Device.OpenUri(new Uri("http://www.brightpathstudio.example/"));

            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
    }
}
