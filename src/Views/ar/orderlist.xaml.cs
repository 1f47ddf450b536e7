/*
 * Shows a list of orders. Each time the page appears it checks for internet and opens a
 * network-error page if there is none. Otherwise it builds a fresh ordersviewmodel, sets each
 * order's pending flags from its confirmation value and binds the model to the page. A loading
 * dialog is shown while the model is built and hidden shortly afterwards. Tapping an order checks
 * connectivity again and opens the details page for that order. Errors in each step are shown to
 * the user as alerts and are not rethrown.
 */
using Acr.UserDialogs;
using DrasaVel.ViewModel;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class orderlist : ContentPage
    {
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
                // This runs before anything else, so with no internet no model is built and the
                // binding context keeps whatever an earlier appearance set.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                this.ShowLoader();
                model = new ordersviewmodel();
                // The loader is hidden about 250 ms after the model constructor returns. The
                // continuation runs off the UI thread, so hiding is sent back with
                // BeginInvokeOnMainThread.
                await System.Threading.Tasks.Task.Delay(250).ContinueWith((arg) =>
                {
                    Device.BeginInvokeOnMainThread(() => { HideLoader(); });
                });

                if (model.OrdersList != null)
                foreach (var item in model.OrdersList)
                {
                    // Only is_confirmed equal to 1 counts as confirmed. Any other value, such as 0
                    // or 2, marks the order pending, and the two flags are always set opposite.
                    if(item.is_confirmed == 1)
                    {
                        item.is_notpending = true;
                        item.is_pending = false;
                    }
                    else
                    {
                        item.is_notpending = false;
                        item.is_pending = true;
                    }
                }

                // This is assigned after the flags are set, so the view binds to their final
                // values.
                BindingContext = model;
            }
            catch (Exception ex)
            {
                // This hides the loader in case the failure came after ShowLoader.
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        private async void LoadData()
        {
            try
            {
                ShowLoader();
                await System.Threading.Tasks.Task.Delay(1000);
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
                UserDialogs.Instance.ShowLoading("تحميل البيانات");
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
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void SfListView_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                    return;
                }
                var model = BindingContext;

                var item = e.ItemData as DrasaVel.Models.ecommerce.orders;

                // The details page gets only the order's order_sid, not the order object itself.
                Navigation.PushAsync(new orderdetails(item.order_sid));
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
    }
}
