/*
 * Shows a list of orders. Each time the page appears it checks for internet access, shows a
 * loading dialog, builds a new orders view model, waits two seconds, hides the dialog, sets each
 * order's pending flags and then binds the model. Tapping an item opens that order's details page.
 * Without internet, both paths push the network error page instead.
 */
using DrasaVel.ViewModel;
using Syncfusion.ListView.XForms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System;
using Acr.UserDialogs;
using System.Threading.Tasks;
using DrasaVel.Models.ecommerce;
using Xamarin.Essentials;
using Syncfusion.SfDataGrid.XForms;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class orderlist : ContentPage
    {
        /// <summary>
        /// Replaced on every appearance, so the list is rebuilt each time the page is shown.
        /// </summary>
        public ordersviewmodel model;
        public orderlist()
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
                    ShowLoader();
                    model = new ordersviewmodel();
                    // The two-second wait is fixed rather than tied to loading. The continuation
                    // runs off the UI thread, so hiding the dialog is marshalled back to the main
                    // thread.
                    await Task.Delay(2000).ContinueWith(arg =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            HideLoader();
                        });
                    });

                    if (model.OrdersList != null)
                    foreach (orders order in model.OrdersList)
                    {
                        // A value of 1 gives is_notpending true and is_pending false. Any other
                        // value, such as 0 or 2, gives the reverse, so the two flags are always
                        // opposite.
                        if (order.is_confirmed == 1)
                        {
                            order.is_notpending = true;
                            order.is_pending = false;
                        }
                        else
                        {
                            order.is_notpending = false;
                            order.is_pending = true;

                        }


                    }

                    BindingContext = model;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void ShowLoader()
        {
            UserDialogs.Instance.ShowLoading("Loading..");
        }

        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }
        public void SfListView_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                }
                else
                {
                    // If ItemData is not an orders object, this is null, and the next line throws
                    // into the catch below, which shows an alert.
                    var tappedItemData = e.ItemData as orders;

                    Navigation.PushAsync(new orderdetails(tappedItemData.order_sid));

                }
            }


                catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

    }
}
