using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Syncfusion.ListView.XForms;
using DrasaVel.ViewModel;
using DrasaVel.Models.ecommerce;
using DrasaVel.Models;
using DrasaVel.Data;
using Xamarin.Essentials;
using FFImageLoading.Forms;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ordersummarypage : ContentPage
    {
        public ordersummaryviewmodel model;
        public ordersummarypage()
        {
            try
            {
                InitializeComponent();
                // All overlays and both continue variants start hidden. OnAppearing decides which
                // ones to show once the cart is known.
                popup.IsVisible = false;
                disable.IsVisible = false;
                enable.IsVisible = false;
                msgframe.IsVisible = false;
                confirmtext.IsVisible = false;
                // The subscription is made once per page instance, in the constructor rather than
                // in OnAppearing.
                Subscribe();
            }
            catch (System.Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Without internet access, the page sends the user to the network error screen and
                // loads no cart data.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    ShowLoader();
                    model = new ordersummaryviewmodel();

                    // The view model above is built synchronously, so this delay only keeps the
                    // loader on screen for about 250 ms before it is hidden on the main thread.
                    await Task.Delay(250).ContinueWith(arg =>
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
                        var list = model.shoppingcartitems.OrderDetailsList;

                        // A confirmed order (is_confirmed == 1) shows a notice that it cannot be
                        // edited or deleted and must be paid by the chosen method.
                        if (model.shoppingcartitems.is_confirmed == 1)
                        {
                            msgframe.IsVisible = true;
                            confirmtext.IsVisible = true;
                            confirmtext.Text = "لايمكنكم تعديل او حذف طلب مؤكد. يرجى إكمال عملية الدفع حسب الطريقة التي تم اختيارها مع الطلب";
                        }
                        else
                        {
                            msgframe.IsVisible = false;
                            confirmtext.IsVisible = false;
                        }
                    }


                    if (model.shoppingcartitems != null)
                    {
                        // The totals are turned into strings with the current culture for display
                        // binding.
                        model.shoppingcartitems.total_price_str = Convert.ToString(model.shoppingcartitems.total_price);

                        if (model.shoppingcartitems.OrderDetailsList != null && model.shoppingcartitems.OrderDetailsList.Count > 0)
                        {
                            for (int i = 0; i < model.shoppingcartitems.OrderDetailsList.Count; i++)
                            {
                                model.shoppingcartitems.OrderDetailsList[i].total_price_strlist = Convert.ToString(model.shoppingcartitems.OrderDetailsList[i].total_price);

                                if (model.shoppingcartitems.OrderDetailsList[i].requestlist != null && model.shoppingcartitems.OrderDetailsList[i].requestlist.Count > 0)
                                {
                                    foreach (var item in model.shoppingcartitems.OrderDetailsList[i].requestlist)
                                    {
                                        // Each pass overwrites request_description, so itemmodel
                                        // keeps only the last entry of requestlist. viewmore shows
                                        // this value.
                                        model.shoppingcartitems.OrderDetailsList[i].itemmodel.request_description = item;
                                    }

                                }

                                if (model.shoppingcartitems.OrderDetailsList[i].ImageFileList != null && model.shoppingcartitems.OrderDetailsList[i].ImageFileList.Count > 0)
                                {
                                    foreach (var item in model.shoppingcartitems.OrderDetailsList[i].ImageFileList)
                                    {
                                        // Each pass overwrites img_file in the same way, so only
                                        // the last image file stays on itemmodel.
                                        model.shoppingcartitems.OrderDetailsList[i].itemmodel.img_file = item;

                                    }

                                }
                            }
                        }
                    }

                    int listcount = 0;
                    // A null cart or a null detail list counts as zero orders.
                    if (model.shoppingcartitems != null && model.shoppingcartitems.OrderDetailsList != null)
                    {
                        listcount = model.shoppingcartitems.OrderDetailsList.Count;
                    }

                    // One order and several orders show the same enabled state. Only the zero case
                    // differs.
                    if (listcount == 1)
                    {
                        model.OrdersCountText = listcount.ToString() + " الطلبات ";
                        disable.IsVisible = false;
                        enable.IsVisible = true;
                        model.IsListDataAvailable = true;
                        grandtotaltxtlbl.IsVisible = true;
                        subtotaltxtlbl.IsVisible = true;
                        servicecontinuelbl.IsVisible = true;
                    }
                    else if (listcount == 0)
                    {
                        // With no orders, the subtotal is forced to "0" and the list is hidden,
                        // leaving the disabled continue control.
                        model.OrdersSubTotalText = "0";
                        model.OrdersCountText = listcount.ToString() + " الطلبات ";
                        disable.IsVisible = true;
                        enable.IsVisible = false;
                        orderList.IsVisible = false;

                    }
                    else
                    {
                        disable.IsVisible = false;
                        enable.IsVisible = true;
                        model.IsListDataAvailable = true;
                        model.OrdersCountText = listcount.ToString() + " الطلبات ";
                        grandtotaltxtlbl.IsVisible = true;
                        subtotaltxtlbl.IsVisible = true;
                        servicecontinuelbl.IsVisible = true;
                    }


                    // This sends the order count to the handler registered in Subscribe, which
                    // sizes orderList from it. It runs before BindingContext is set.
                    MessagingCenter.Send<string>(listcount.ToString(), "OrderListHeight");
                    BindingContext = model;
                }


            }
            catch (Exception)
            {
                // Any failure while loading leaves the loader closed and the continue action in
                // its disabled state.
                HideLoader();
                disable.IsVisible = true;
                enable.IsVisible = false;
            }

        }

        void Subscribe()
        {
            try
            {

                MessagingCenter.Subscribe<string>(this, "OrderListHeight", (sender) =>
                {
                    // Each order row gets 300 units of height plus 1, so three orders give a list
                    // height of 901. The count arrives as a string from the message sent in
                    // OnAppearing.
                    orderList.HeightRequest = Convert.ToInt32(sender) * 300 + 1;
                });
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public async void Deletefromcart(object sender, EventArgs e)
        {
            try
            {

                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    var frame = (Frame)sender;
                    // The tapped Frame's first gesture recognizer must be a TapGestureRecognizer
                    // whose CommandParameter is an order_details. Any other setup makes these
                    // casts throw, and the catch below shows the message.
                    var tapgesture = (TapGestureRecognizer)frame.GestureRecognizers[0];
                    order_details orderdetails = (order_details)tapgesture.CommandParameter;

                    dbconnection conn = new dbconnection();

                    settings iteminfo = new settings();
                    iteminfo = conn.GetToken();

                    order_details detailsitem = new order_details();
                    detailsitem.id = orderdetails.id;
                    // This replaces the new instance with the tapped item itself, so the user id
                    // set below is written onto the bound order_details object.
                    detailsitem = orderdetails;
                    if (iteminfo != null)
                    {
                        detailsitem.user = iteminfo.userid;
                    }

                    restservice model = new restservice();
                    bool res = await model.deletefromcart(detailsitem);

                    // A successful delete leaves this page for the home page. A failed delete is
                    // reported as a confirmed order, and a fresh summary page is pushed.
                    if (res == true)
                    {
                        await Navigation.PushAsync(new homepage());
                    }

                    else
                    {
                        poptext.Text = "لايمكنكم تعديل او حذف طلب مؤكد";
                        popup.IsVisible = true;
                        await Navigation.PushAsync(new ordersummarypage());
                    }
                }
            }
            catch (Exception ex)
            {

                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void checkout(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                   
                    Navigation.PushAsync(new networkerror(), true);
                }
                else
                {
                    dbconnection conn = new dbconnection();
                    settings dboutput = new settings();


                    if (conn != null)
                    {
                        dboutput = conn.GetToken();


                        // If no settings row is returned, tapping continue does nothing.
                        if (dboutput != null)
                        {
                            // A null or empty access token means the user is not logged in, so
                            // login comes first.
                            if (dboutput.access_token == null || dboutput.access_token == "")
                            {
                                Navigation.PushAsync(new chooselogin());
                            }
                            else
                            {
                                // Google users must have a completed profile (is_data_completed ==
                                // 1) before payment. Otherwise they go to profile editing.
                                if (dboutput.is_google_user)
                                {
                                    register profileinfo = new register();

                                    restservice model = new restservice();
                                    var res = model.Getprofiledetails();

                                    if (res.is_data_completed == 1)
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
                                    // Users who are not Google users go straight to payment.
                                    Navigation.PushAsync(new paymentforregistereduser());

                                }


                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public async void PopUpOkButton(object sender, EventArgs e)
        {
            try
            {

                // This only hides the delete-failure popup. The page stays as it is.
                popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void viewmore(object sender, EventArgs e)
        {
            try
            {
                var frame = (Frame)sender;

                var tapgesture = (TapGestureRecognizer)frame.GestureRecognizers[0];

                order_details model = (order_details)tapgesture.CommandParameter;

                // This shows the request text kept on itemmodel in the request popup.
                poptextresquest.Text = model.itemmodel.request_description;
                popuprequest.IsVisible = true;

            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        async void LoadData()
        {


            ShowLoader();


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

        public async void PopUpOkrequestButton(object sender, EventArgs e)
        {
            try
            {

                // This only hides the request-details popup.
                popuprequest.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
    }

}
