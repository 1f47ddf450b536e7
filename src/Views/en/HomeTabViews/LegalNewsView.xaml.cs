/*
 * Shows a legal-news list on a home tab and sizes it from an item count sent over MessagingCenter.
 * Tapping an item opens its detail page by id, and the load-more action opens the full news page.
 * Both navigations first check for internet access and push the network-error page instead when it
 * is absent.
 */
using DrasaVel.Models.ecommerce;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en.HomeTabViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LegalNewsView : ContentView
    {
        public LegalNewsView()
        {
            try
            {
                InitializeComponent();
                // Subscribe runs after InitializeComponent because its handler sets legalnewsList,
                // which is created from the XAML.
                Subscribe();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void Subscribe()
        {
            try
            {
                MessagingCenter.Subscribe<String>(this, "UpdateLegalNewsListHeight", (sender) =>
                {
                    int value = Convert.ToInt32(sender);
                    // Each row is given 120 units, so the message "5" sets the height to 600; text
                    // that is not a number makes Convert.ToInt32 throw.
                    legalnewsList.HeightRequest = value * 120;
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void legalnewsList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                    // Returning here keeps the detail page from also being pushed while offline.
                    return;
                }
                var catalogue_ItemModel = e.ItemData as Catalogue_ItemModel;
                Navigation.PushAsync(new legalnewsdetails(catalogue_ItemModel.id));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async void loadmore(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    await Navigation.PushAsync(new allnews());
                }
            }
            catch (Exception ex)
            {
                // Only the message is carried into the new exception, so callers see a plain
                // Exception.
                throw new System.Exception(ex.Message);
            }
        }
    }
}
