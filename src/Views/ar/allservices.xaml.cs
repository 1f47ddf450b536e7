/*
 * Shows a paged list of services and opens a detail page for the one the user taps. The page
 * builds its view model lazily on the first appearance with internet access, keeps it in the model
 * field for later appearances, and binds it as the page's context. The data pager handler slices
 * the model's service list into the list view page by page. Both tap handlers check connectivity
 * first and send the user to the network error page when offline.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using DrasaVel.ViewModel;
using Syncfusion.SfDataGrid.XForms.DataPager;
using DrasaVel.Models.ecommerce;
using Syncfusion.ListView.XForms;
using Acr.UserDialogs;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class allservices : ContentPage
    {
        /// <summary>
        /// Stays null until OnAppearing runs with internet access; the pager handler does nothing
        /// while it is null.
        /// </summary>
        public allservicesviewmodel model;
        public allservices()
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

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    // Building the view model only when null keeps the same instance and its list
                    // when the page reappears, for example after returning from the detail page.
                    if (model == null)
                    {
                        ShowLoader();
                        model = new allservicesviewmodel();
                        // ContinueWith may run off the UI thread, so hiding the loader is
                        // marshalled back to the main thread; the hide follows a fixed 250 ms
                        // delay, not a completion signal from the view model.
                        await Task.Delay(250).ContinueWith((arg) => Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { HideLoader(); }));
                    }
                    BindingContext = model;
                }
            }
            catch (Exception ex)
            {
                // Hiding the loader here stops the loading dialog from staying on screen when view
                // model creation throws.
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void serviceList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                }
                else
                {
                    // With the "as" cast, item data of another type gives null, so reading its id
                    // throws and the catch below shows the message.
                    var selectedItem = e.ItemData as items;

                    Navigation.PushAsync(new DrasaVel.Views.ar.servicedetails(selectedItem.id));
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        public async void details(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    // Assumes the sender is a Frame whose first gesture recognizer is a
                    // TapGestureRecognizer carrying the item as CommandParameter; any other shape
                    // throws and ends in the alert.
                    var tappedEvent = (TapGestureRecognizer)(sender as Frame).GestureRecognizers[0];
                    var data = tappedEvent.CommandParameter as items;
                    await Navigation.PushAsync(new DrasaVel.Views.ar.servicedetails(data.id));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        private async void LoadData()
        {
            try
            {
                ShowLoader();
                await Task.Delay(1000);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void ShowLoader()
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("تحميل البيانات");
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void HideLoader()
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void dataPager_OnDemandLoading(object sender, OnDemandLoadingEventArgs e)
        {
            try
            {
                if (model != null)
                {
                    // For StartIndex 20 and PageSize 10 this takes items 20 to 29; a short last
                    // page simply yields fewer items.
                    var items = model.allservicesList.Skip(e.StartIndex).Take(e.PageSize);
                    // Each pager request replaces the list view's whole ItemsSource with just the
                    // current page's slice.
                    serviceList.ItemsSource = items.AsEnumerable<items>();
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
    }
}
