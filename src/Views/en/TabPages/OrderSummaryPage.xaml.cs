using Acr.UserDialogs;
using DrasaVel.Data;
using Syncfusion.DataSource.Helper;
using Syncfusion.DataSource;
using System;
using System.Net;
using Xamarin.Essentials;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using System.Threading.Tasks;
using System.Net.Http;
using Xamarin.Forms.Internals;
using System.Security.Cryptography;
using DrasaVel.ViewModel;

namespace DrasaVel.Views.en.TabPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\en\\TabPages\\OrderSummaryPage.xaml")]
    public partial class OrderSummaryPage : ContentPage
    {
        public ordersummaryviewmodel model;
        public OrderSummaryPage()
        {
            try
            {
                InitializeComponent();
                // These panels start hidden. OnAppearing decides which ones to show once the cart
                // is known.
                popup.IsVisible = false;
                disable.IsVisible = false;
                enable.IsVisible = false;
                msgframe.IsVisible = false;
                confirmtext.IsVisible = false;
                Subscribe();
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "Ok");
            }
        }
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // When offline, the page returns before building the model. BindingContext keeps
                // whatever it had before.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                ShowLoader();
                model = new ordersummaryviewmodel();
                // The continuation runs off the UI thread, so hiding the loader has to be
                // marshalled back with BeginInvokeOnMainThread. The await means the code below
                // runs at least 250 ms after the loader appears.
                await System.Threading.Tasks.Task.Delay(250).ContinueWith(t =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();
                    });
                });
                ordercounttxtlbl.IsVisible = true;
                viewordertxtlbl.IsVisible = true;
                if (model.shoppingcartitems != null)
                {
                    var OrderDetailsList = model.shoppingcartitems.OrderDetailsList;
                    // Only the value 1 counts as confirmed. Any other value hides the warning.
                    if (model.shoppingcartitems.is_confirmed == 1)
                    {
                        msgframe.IsVisible = true;
                        confirmtext.IsVisible = true;
                        confirmtext.Text = "You cannot update or delete a confirmed order. Please complete the payment process as selected";
                    }
                    else
                    {
                        msgframe.IsVisible = false;
                        confirmtext.IsVisible = false;
                    }
                }
                if (model.shoppingcartitems != null)
                {
                    // The total is shown through a string copy, so it must be refreshed here
                    // whenever total_price is loaded.
                    model.shoppingcartitems.total_price_str = Convert.ToString(model.shoppingcartitems.total_price);
                    if (model.shoppingcartitems.OrderDetailsList != null && model.shoppingcartitems.OrderDetailsList.Count > 0)
                    {
                        for (int i = 0; i < model.shoppingcartitems.OrderDetailsList.Count; i++)
                        {
                            model.shoppingcartitems.OrderDetailsList[i].total_price_strlist = Convert.ToString(model.shoppingcartitems.OrderDetailsList[i].total_price);
                            if (model.shoppingcartitems.OrderDetailsList[i].requestlist != null && model.shoppingcartitems.OrderDetailsList[i].requestlist.Count > 0)
                            {
                                // Each pass overwrites the same field, so itemmodel ends up
                                // holding only the last entry of requestlist. That last entry is
                                // the text viewmore shows.
                                foreach (var item in model.shoppingcartitems.OrderDetailsList[i].requestlist)
                                {
                                    model.shoppingcartitems.OrderDetailsList[i].itemmodel.request_description = item;
                                }
                            }
                            if (model.shoppingcartitems.OrderDetailsList[i].ImageFileList != null && model.shoppingcartitems.OrderDetailsList[i].ImageFileList.Count > 0)
                            {
                                // As with the requests, only the last file in ImageFileList stays
                                // on itemmodel.img_file.
                                foreach (var item in model.shoppingcartitems.OrderDetailsList[i].ImageFileList)
                                {
                                    model.shoppingcartitems.OrderDetailsList[i].itemmodel.img_file = item;
                                }
                            }
                        }
                    }
                }
                int count = 0;
                if (model.shoppingcartitems != null && model.shoppingcartitems.OrderDetailsList != null)
                {
                    count = model.shoppingcartitems.OrderDetailsList.Count;
                }
                // One order uses the singular label. Zero orders show the empty panel and hide the
                // list. Any other count shows the list with the plural label.
                if (count == 1)
                {
                    model.OrdersCountText = count.ToString() + " order";
                    disable.IsVisible = false;
                    enable.IsVisible = true;
                    model.IsListDataAvailable = true;
                    grandtotaltxtlbl.IsVisible = true;
                    subtotaltxtlbl.IsVisible = true;
                    servicecontinuelbl.IsVisible = true;
                }
                else if (count == 0)
                {
                    // With no orders the subtotal is forced to "0" rather than taken from the
                    // cart.
                    model.OrdersSubTotalText = "0";
                    model.OrdersCountText = count.ToString() + " orders";
                    disable.IsVisible = true;
                    enable.IsVisible = false;
                    orderList.IsVisible = false;
                }
                else
                {
                    disable.IsVisible = false;
                    enable.IsVisible = true;
                    model.IsListDataAvailable = true;
                    model.OrdersCountText = count.ToString() + " orders";
                    grandtotaltxtlbl.IsVisible = true;
                    subtotaltxtlbl.IsVisible = true;
                    servicecontinuelbl.IsVisible = true;
                }
                // The count travels as a string through MessagingCenter. The subscriber in
                // Subscribe parses it back to size the list, so the sender and receiver must agree
                // on this message name and format.
                Xamarin.Forms.MessagingCenter.Send(count.ToString(), "OrderListHeight");

                BindingContext = model;
            }
            catch (Exception e)
            {
                // On any failure the empty-cart panel is shown in place of the list.
                HideLoader();
                disable.IsVisible = true;
                enable.IsVisible = false;

            }
        }
        void Subscribe()
        {
            try
            {
                MessagingCenter
                     .Subscribe<string>(this, "OrderListHeight", (sender) =>
                     {
                         // Each order row is given 200 units of height plus one. For example, "3"
                         // gives 3 * 200 + 1 = 601. The string has to be a whole number or
                         // Convert.ToInt32 throws, and the catch below does not cover this
                         // callback.
                         orderList.HeightRequest = Convert.ToInt32(sender) * 200 + 1;
                     });
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "Ok");
            }
        }
        public async void Deletefromcart(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }

                // The tapped Frame carries its order through the CommandParameter of its first
                // gesture recognizer. A Frame without one, or with a parameter of another type,
                // ends in the catch.
                var cartitem = (sender as Frame).GestureRecognizers[0]
                           .CommandParameter as Models.ecommerce.order_details;

                dbconnection db = new dbconnection();
                settings cms = new settings();
                cms = db.GetToken();
                order_details model = new order_details();
                model.id = cartitem.id;
                // This replaces the new instance with the bound cart item itself. The user id set
                // next is therefore written onto the item shown in the list, and the id assignment
                // above has no lasting effect.
                model = cartitem;
                if (cms != null)
                    model.user = cms.userid;

                restservice rs = new restservice();
                // A true result sends the user home. Any other result is treated as the order
                // being confirmed: the popup text is set and a fresh summary page is pushed on
                // top.
                if (await rs.deletefromcart(model) == true)
                {
                    await Navigation.PushAsync(new HomeView());
                }
                else
                {
                    poptext.Text = "You cannot delete Confirmed Order";
                    popup.IsVisible = true;
                    await Navigation.PushAsync(new OrderSummaryPage());
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
                HideLoader();
            }
        }
        public void checkout(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                    return;
                }
                dbconnection db = new dbconnection();
                Models.ecommerce.settings cms = new settings();
                if (db != null)
                {
                    cms = db.GetToken();
                    // With no stored settings row, checkout does nothing and the user stays on
                    // this page.
                    if (cms != null)
                    { 
                        // A missing or empty access token means the user is not logged in, so they
                        // are sent to choose a login method first.
                        if (cms.access_token == null || cms.access_token == "")
                        {
                            Navigation.PushAsync(new chooselogin());
                        }
                        else if (cms.is_google_user == true)
                        {
                            var modelreg = new Models.ecommerce.register();
                            restservice rs = new restservice();
                            // This profile call is made synchronously on the tap handler.
                            if (rs.Getprofiledetails().is_data_completed == 1)
                            {
                                Navigation.PushAsync(new paymentforregistereduser());
                            }
                            else
                            {
                                Navigation.PushAsync(new editprofile());
                            }
                        }
                        else
                        {
                            // Users who are logged in but not through Google go straight to
                            // payment.
                            Navigation.PushAsync(new paymentforregistereduser());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void viewmore(object sender, EventArgs e)
        {
            try
            {
                var cartitem = (sender as Frame).GestureRecognizers[0]
                           .CommandParameter as Models.ecommerce.order_details;
                // This shows the request text chosen in OnAppearing, which is the last request of
                // this order.
                poptextresquest.Text = cartitem.itemmodel.request_description;
                popuprequest.IsVisible = true;
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public async void PopUpOkButton(object sender, System.EventArgs e)
        {
            try
            {
                popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        public async void PopUpOkrequestButton(object sender, System.EventArgs e)
        {
            try
            {
                popuprequest.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        } 
        async void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
        }
        public void ShowLoader()
        {
            // The loading dialog is app-wide through UserDialogs, so every ShowLoader needs a
            // matching HideLoader. Otherwise the dialog stays over later pages.
            UserDialogs.Instance.ShowLoading("Loading..", null);
        }
        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }
    }
}
