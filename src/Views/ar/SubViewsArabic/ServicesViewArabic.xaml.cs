/*
 * Shows a list of services and keeps its height sized to a two-per-row grid, driven by an
 * "UpdateServicesListHeight" message that carries the item count as a string. Tapping a list item
 * or a tagged frame opens the service detail page for that item's id, and the load-more handler
 * opens the full services page. Every navigation first checks connectivity and pushes a network
 * error page instead when internet access is missing.
 */
using DrasaVel.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Syncfusion.ListView.XForms;
using Syncfusion.SfCarousel.XForms;
using DrasaVel.Models.ecommerce;

namespace DrasaVel.Views.ar.SubViewsArabic
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicesViewArabic : ContentView
    {
        public ServicesViewArabic()
        {
            try
            {
                InitializeComponent();


                // The subscription is tied to this view instance, so the message must be sent
                // after construction to take effect.
                Subscribe();


            }
            catch (Exception Ex)
            {

                throw Ex;
            }
        }
        private void Subscribe()
        {
            try
            {
                MessagingCenter.Subscribe<string>(this, "UpdateServicesListHeight", (sender) =>
                {
                    // Converts the count string to an int; the handler runs later, outside the
                    // surrounding try.
                    int recount = Convert.ToInt32(sender);
                    // Each row holds two items at 285 units, so an odd count needs an extra row: 5
                    // items gives 2 + 1 = 3 rows, or 855; 4 items gives 2 rows, or 570.
                    if (recount % 2 == 0)
                    {
                        serviceList.HeightRequest = ((recount / 2)) * 285;

                    }
                    else
                    {
                        serviceList.HeightRequest = ((recount / 2) + 1) * 285;
                    }
                });
            }
            catch (Exception Ex)
            {

                throw Ex;
            }
        }

        private void serviceList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                // Any access level other than full internet, including local-only, is treated as
                // offline.
                if (Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                }
                else
                {
                    items data = e.ItemData as items;
                    Navigation.PushAsync(new Views.ar.servicedetails(data.id));
                }
            }
            catch (Exception Ex)
            {

                // Rethrows as a plain Exception carrying only the original message.
                throw new Exception(Ex.Message);
            }
        }

        public async void details(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    await this.Navigation.PushAsync(new networkerror());
                }


                else
                {
                    // Expects the sender to be a Frame whose first gesture recognizer is a
                    // TapGestureRecognizer with an items CommandParameter; any other shape fails
                    // the cast.
                    items data = (((TapGestureRecognizer)((Frame)sender).GestureRecognizers[0]).CommandParameter as items);

                    await this.Navigation.PushAsync(new Views.ar.servicedetails(data.id));

                }
            }
            catch (Exception Ex)
            {

                throw new Exception(Ex.Message);
            }
        }

        private void carousel_SelectionChanged(object sender, Syncfusion.SfCarousel.XForms.SelectionChangedEventArgs e)
        {

        }

        public async void loadmore(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    await this.Navigation.PushAsync(new networkerror());
                }
                else
                {

                    await this.Navigation.PushAsync(new allservices());
                }
            }
            catch (Exception Ex)
            {

                throw new Exception(Ex.Message);
            }
        }
    }
}
