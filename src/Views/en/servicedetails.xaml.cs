/*
 * Shows the details of one service and lets the user add it to the cart. The service id passed to
 * the constructor is kept and used on each appearance, once internet access is confirmed, to build
 * a fresh view model that becomes the binding context. The add handler builds a cart item from
 * that bound model, taking the user and session from the local database when it holds records. It
 * requires a request description before posting the item to the cart service. An empty description
 * instead shows a popup, which the OK handler hides again.
 */
using DrasaVel.Controls;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using DrasaVel.Data;
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using Syncfusion.SfNavigationDrawer.XForms;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class servicedetails : ContentPage
    {
        /// <summary>
        /// Assigned in OnAppearing, so PopUpOkButton depends on the page having appeared at least
        /// once.
        /// </summary>
        public servicedetailsviewmodel model;
        /// <summary>
        /// Kept from the constructor so that each OnAppearing can rebuild the view model for the
        /// same service.
        /// </summary>
        public int id;
        public servicedetails(int serviceid)
        {

            try
            {
                InitializeComponent();
                id = serviceid;
                // The price labels stay hidden until OnAppearing has set the binding context.
                oldPriceLabel.IsVisible = false;
                priceLabel.IsVisible = false;

                popup.IsVisible = false;
            }
            catch (Exception e)
            {
                // Constructors cannot await, so the alert is started without waiting for it.
                DisplayAlert("Error", e.Message, "Ok");
            }
        }
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // Loading is skipped here; because OnAppearing runs again when the user
                    // returns, the load is retried then.
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    popup.IsVisible = false;

                    ShowLoader();
                    // A new view model is built on every appearance, so the details are reloaded
                    // each time the page is shown.
                    model = new servicedetailsviewmodel(id);
                    // BeginInvokeOnMainThread keeps the dialog call on the UI thread whichever
                    // thread runs the continuation.
                    await Task.Delay(250).ContinueWith(arg => Device.BeginInvokeOnMainThread(() => {
                        HideLoader();
                    }));
                    oldPriceLabel.IsVisible = true;
                    priceLabel.IsVisible = true;
                    BindingContext = model;
                }
            }
            catch (Exception e)
            {
                HideLoader();
                await DisplayAlert("Error", e.Message, "Ok");
            }
        }
        public async void addbag(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    items itemmodel = new items();
                    // This local shadows the field and reads the binding context, which is only
                    // set after a successful OnAppearing.
                    servicedetailsviewmodel model = this.BindingContext as servicedetailsviewmodel;
                    itemmodel.inventory_id = model.itemdetails.inventory_id;
                    itemmodel.id = model.itemdetails.id;
                    itemmodel.session_id = Guid.NewGuid();
                    itemmodel.is_reg = 0;

                    dbconnection connection = new dbconnection();
                    settings token = new settings();
                    // The stored user and session are read only when the local database reports at
                    // least one record.
                    if (token != null && connection.GetCount() > 0)
                    {
                        token = connection.GetToken();
                        itemmodel.user = token.userid;
                        if (token.userName != null || token.password != null)
                        {
                            itemmodel.is_reg = 1;
                        }
                        if (itemmodel.user != "")
                        {
                            DrasaVel.Models.restservice rest = new DrasaVel.Models.restservice();
                            var latestsessionid = rest.GetLatestSessionbyUserid(itemmodel.user);
                            if (latestsessionid != "")
                            {
                                // new Guid throws a FormatException on a non-GUID string; the
                                // catch below shows its message.
                                token.session_sid = new Guid(latestsessionid);
                                connection.updatesession(token);
                            }
                        }
                    }
                    // Without a stored user, a random GUID string becomes the user id.
                    if (itemmodel.user == null || itemmodel.user == "")
                    {
                        itemmodel.user = System.Convert.ToString(System.Guid.NewGuid());
                    }


                    itemmodel.quantity = 1;
                    itemmodel.is_profileid = 0;
                    itemmodel.iBaseCurrency = 1;
                    itemmodel.request_description = request_description.Text;
                    // With no description, nothing is sent to the server and only the error popup
                    // is shown.
                    if (request_description.Text == null || request_description.Text == "")
                    {
                        model.itemdetails.is_errorpopupvisible = true;
                        popup.IsVisible = true;
                    }
                    else
                    {
                        DrasaVel.Models.restservice rest = new DrasaVel.Models.restservice();
                        orders orders = await rest.Addtocart(itemmodel);
                        // The session and user returned by the server replace the values generated
                        // above.
                        itemmodel.session_id = orders.session_id;
                        itemmodel.user = orders.user;
                        model.shoppingcartitems = orders;
                        await Navigation.PushAsync(new TabPages.OrderSummaryPage());
                    }
                }
            }
            catch (Exception Ex)
            {
                await DisplayAlert("Error", Ex.Message, "Ok");
            }
        }
        public async void PopUpOkButton(object sender, EventArgs e)
        {
            try
            {
                model.itemdetails.is_errorpopupvisible = false;
                popup.IsVisible = false;

            }
            catch (Exception Ex)
            {
                await DisplayAlert("Error", Ex.Message, "Ok");
            }
        }
        private async void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
        }

        public void ShowLoader()
        {
            UserDialogs.Instance.ShowLoading("Loading..", null);
        }

        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }
    }
}
