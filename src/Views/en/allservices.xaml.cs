/*
 * Code-behind for a page that lists services. On appearing, it checks for internet access, creates
 * the view model once, binds it and shows a loading dialog for a short while. Tapping a list item
 * or a tapped Frame opens a details page for that item's id, or a network-error page when offline.
 * A data-pager handler fills the list with the current page of the view model's list, and does
 * nothing until OnAppearing has created the model.
 */
using System.Linq;
using DrasaVel.ViewModel;
using Acr.UserDialogs;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using DrasaVel.Models.ecommerce;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.DataPager;
using System;

using DrasaVel.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Page = Xamarin.Forms.Page;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class allservices
    {
        /// <summary>
        /// Built on the first appearance only and reused on later ones, so returning to the page
        /// does not rebuild the data.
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

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Returning here skips creating and binding the model, so the page stays unbound
                // while offline.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }

                if (model == null)
                {
                    ShowLoader();

                    model = new allservicesviewmodel();

                    // The loader is hidden after a fixed 250 ms delay rather than when data
                    // arrives. The continuation can run off the UI thread, so the hide is sent
                    // back to the main thread.
                    await Task.Delay(250).ContinueWith(arg =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            HideLoader();
                        });
                    });
                }
                BindingContext = model;
            }
            catch (Exception ex)
            {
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
                    var viewmodel = BindingContext;
                    // If ItemData is not an items object, selectedItem is null and reading id
                    // throws. The catch below reports it as an alert.
                    items selectedItem = e.ItemData as items;
                    Navigation.PushAsync(new servicedetails(selectedItem.id), true);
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
                    // The item is taken from the CommandParameter of the Frame's first gesture
                    // recognizer. A sender that is not a Frame, or has no such recognizer, throws
                    // and is reported by the catch.
                    items selectedItem = (items)((TapGestureRecognizer)((Frame)sender).GestureRecognizers[0]).CommandParameter;
                    await Navigation.PushAsync(new servicedetails(selectedItem.id), true);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        private async void LoadData()
        {
            ShowLoader();

            // The following code just simulates an api call
            await Task.Delay(1000);
        }

        public void ShowLoader()
        {
            UserDialogs.Instance.ShowLoading("Loading..");
        }

        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }
        public void dataPager_OnDemandLoading(object sender, OnDemandLoadingEventArgs e)
        {
            try
            {
                if (this.model != null)
                {
                    // For example, StartIndex 20 and PageSize 10 select entries 20 to 29. The last
                    // page may hold fewer entries.
                    var itemsToSkip = model.allservicesList.Skip(e.StartIndex);
                    var itemsToDisplay = itemsToSkip.Take(e.PageSize);
                    this.serviceList.ItemsSource = itemsToDisplay.AsEnumerable<items>();
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
    }
}
