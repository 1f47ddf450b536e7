using DrasaVel.Models.ecommerce;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrasaVel.Models;
using DrasaVel.ViewModel;
using DrasaVel.Data;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class servicedetails : ContentPage
    {
        /// <summary>
        /// Set in OnAppearing and used by PopUpOkButton. addbag reads the same instance back from
        /// BindingContext.
        /// </summary>
        public servicedetailsviewmodel model;
        public int id;
        public servicedetails(int serviceid)
        {
            try
            {
                InitializeComponent();
                id = serviceid;
                // Hidden until OnAppearing sets the binding context, so unbound values are not
                // shown.
                aed1.IsVisible = false;
                aed2.IsVisible = false;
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
                // When offline, the network error page is pushed and loading is skipped.
                // OnAppearing runs again when the user comes back to this page, which retries the
                // check.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                popup.IsVisible = false;
                ShowLoader();
                model = new servicedetailsviewmodel(id);

                // The loader is hidden after a fixed 250 ms, whether or not the view model has
                // finished loading. The continuation runs off the UI thread, so hiding the dialog
                // is sent back to the main thread.
                await Task.Delay(250).ContinueWith(arg => {
                  
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();

                    });

                });

                // The price labels are shown only after loading starts, and stay hidden when
                // offline.
                aed1.IsVisible = true;
                aed2.IsVisible = true;
                this.BindingContext = model;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");

            }
        }

        public async void addbag(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                items itemmodel = new items();

                var model = (this.BindingContext as servicedetailsviewmodel);
                itemmodel.inventory_id = model.itemdetails.inventory_id;
                itemmodel.id = model.itemdetails.id;
                // A fresh session id is sent with each add, and the server's reply replaces it
                // after Addtocart.
                itemmodel.session_id = Guid.NewGuid();
                itemmodel.is_reg = 0;
                dbconnection dbcon = new dbconnection();
                settings tk = new settings();
                if (tk != null)
                {
                    if (dbcon.GetCount() > 0)
                    {
                        tk = dbcon.GetToken();
                        itemmodel.user = tk.userid;
                        // The user counts as registered when either a stored username or a stored
                        // password exists.
                        if (tk.userName != null || tk.password != null)
                        {
                            itemmodel.is_reg = 1;
                        }
                        if (itemmodel.user != "")
                        {
                            restservice rt = new restservice();
                            // Replace the stored session with the server's latest one for this
                            // user. An empty result leaves the stored session alone, and text that
                            // is not in GUID format makes the Guid constructor throw, which the
                            // catch below shows as an alert.
                            String sid = rt.GetLatestSessionbyUserid(itemmodel.user);
                            if (sid != "")
                            {
                                Guid gid = new Guid();
                                gid = new Guid(sid);
                                tk.session_sid = gid;
                                dbcon.updatesession(tk);
                            }
                        }
                    }
                }
                // With no stored user id, a new random GUID string is used on every tap, so
                // separate guest adds do not share a user.
                if (itemmodel.user == null || itemmodel.user == "")
                {
                    itemmodel.user = Convert.ToString(System.Guid.NewGuid());
                }
                itemmodel.quantity = 1;
                itemmodel.is_profileid = 0;
                itemmodel.iBaseCurrency = 1;
                itemmodel.request_description = request_description.Text;
                // Empty or missing request text stops here before any REST call. The popup stays
                // open until PopUpOkButton hides it.
                if (request_description.Text == null || request_description.Text=="")
                {
                    model.itemdetails.is_errorpopupvisible = true;
                    popup.IsVisible = true;
                    return;
                }
                restservice service = new restservice();
                var res = await service.Addtocart(itemmodel);
                // The server-assigned session and user replace the locally generated values.
                itemmodel.session_id = res.session_id;
                itemmodel.user = res.user;
                orders shoppingcartitems = new orders();
                model.shoppingcartitems = res;

                model.shoppingcartitems = shoppingcartitems;
                await Navigation.PushAsync(new ordersummarypage());

            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }




        public async void PopUpOkButton(object sender, EventArgs e)
        {

            try
            {
                model.itemdetails.is_errorpopupvisible = false;
                popup.IsVisible = false;
               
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
    }
}
