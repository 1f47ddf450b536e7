/*
 * Shows a list of service items and navigates from them to other pages. The constructor builds the
 * XAML tree and then subscribes to a MessagingCenter message whose string payload is an item
 * count, which resizes the list as rows of two items, each row 285 units tall. Each tap handler
 * checks for internet access first. Without it, the handler pushes a network error page; otherwise
 * it pushes either the details page for the tapped item's id or the page listing all services.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en.HomeTabViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicesView : ContentView
    {
        public ServicesView()
        {
            try
            {
                InitializeComponent();
                // Subscribe runs after InitializeComponent because its handler writes to
                // serviceList, which exists only once the XAML tree is built.
                Subscribe();
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        void Subscribe()
        {
            try
            {
                // The payload is the item count as a string; Convert.ToInt32 throws inside the
                // handler if it is not numeric.
                MessagingCenter.Subscribe<String>(this, "UpdateServicesListHeight", (sender) =>
                {
                    int count = Convert.ToInt32(sender);
                    // Rounds up to whole rows of two: count 5 gives 5/2 = 2, plus 1 = 3 rows, so
                    // 855; count 4 gives 2 rows, so 570; count 0 gives 0.
                    if (count % 2 == 0)
                    {
                        serviceList.HeightRequest = (count / 2) * 285;
                    }
                    else
                    {
                        serviceList.HeightRequest = (count / 2 + 1) * 285;
                    }
                });

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void serviceList_ItemTapped(System.Object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                }
                else
                {
                    var item = e.ItemData as DrasaVel.Models.ecommerce.items;
                    Navigation.PushAsync(new servicedetails(item.id));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public void carousel_SelectionChanged(System.Object sender, Syncfusion.SfCarousel.XForms.SelectionChangedEventArgs e)
        {
        }
        public async void loadmore(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    await Navigation.PushAsync(new allservices());
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public async void details(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    // Expects sender to be a Frame whose first gesture recognizer is a
                    // TapGestureRecognizer carrying the item model as its CommandParameter.
                    var recognizer = (TapGestureRecognizer)((Frame)sender).GestureRecognizers[0];
                    var item = (DrasaVel.Models.ecommerce.items)recognizer.CommandParameter;
                    await Navigation.PushAsync(new servicedetails(item.id));
                }
            }
            catch (Exception ex)
            {
                // The rethrown exception keeps only the message, not the original type or stack
                // trace.
                throw new Exception(ex.Message);
            }
        }
    }
}
