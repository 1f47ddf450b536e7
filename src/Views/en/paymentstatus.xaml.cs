namespace DrasaVel.Views.en
{
    using Acr.UserDialogs;
    using DrasaVel.Models;
    using DrasaVel.Models.ecommerce;
    using DrasaVel.ViewModel;
    using Syncfusion.XForms.Border;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Payment status page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class paymentstatus : ContentPage
    {
        public paymentstatusviewmodel vmodel;
        orders model = new orders();
        string status = "";

        public paymentstatus(orders order)
        {
            try
            {
                this.InitializeComponent();
                // The order passed in replaces the default instance; OnAppearing reads order_sid
                // and order_id from it.
                model = order;
                // Every panel starts hidden so OnAppearing can show exactly one of them for the
                // gateway status.
                cap.IsVisible = false;
                await3d.IsVisible = false;
                auth.IsVisible = false;
                fail.IsVisible = false;


            }
            catch (Exception ex) { DisplayAlert("Error", ex.Message, "Ok"); }


        }

       
        /// <summary>
        /// async void, so exceptions after the first await are caught here and shown as an alert
        /// rather than reaching the caller.
        /// </summary>
        protected override async void OnAppearing()
        {
            /*Used to assign the Itemsource for page(s) before load*/
            try
            {
                base.OnAppearing();
                /*Used to show Busy indicator*/
                ShowLoader();

                // Without internet the page hides the loader, pushes the network error page and
                // returns, leaving every status panel hidden.
                if(Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    HideLoader();
                    await this.Navigation.PushAsync(new networkerror());
                    return;
                }
                this.vmodel = new paymentstatusviewmodel();

                restservice service = new restservice();
                // The call is synchronous, so the UI thread waits for the gateway reply before any
                // panel is shown.
                status = service.GetPaymentStatus(model.order_sid);
                model.paymentgateway_status = status;

                // All five panels carry the order number, so whichever panel is shown displays it.
                order1.Text = "Order NO: " + Convert.ToString(model.order_id);
                order2.Text = "Order NO: " + Convert.ToString(model.order_id);
                order3.Text = "Order NO: " + Convert.ToString(model.order_id);
                order4.Text = "Order NO: " + Convert.ToString(model.order_id);
                order5.Text = "Order NO: " + Convert.ToString(model.order_id);


                // The comparison is exact and case-sensitive; any other value, including an empty
                // or null status, falls through to the failed panel.
                if (model.paymentgateway_status == "CAPTURED")
                {
                    cap.IsVisible = true;
                }
                else if(model.paymentgateway_status == "AWAIT_3DS")
                {
                    await3d.IsVisible = true;
                }
                else if (model.paymentgateway_status == "AUTHORISED")
                {
                    auth.IsVisible = true;
                }
                else if (model.paymentgateway_status == "STARTED")
                {
                    // start is not hidden in the constructor, so its visibility before this point
                    // depends on the page markup.
                    start.IsVisible = true;
                }
                else
                {
                    fail.IsVisible = true;
                }
                // The loader stays up at least two seconds after the panel is chosen; the
                // continuation runs off the UI thread, so hiding it is marshalled back to the main
                // thread.
                await Task.Delay(2000).ContinueWith(arg =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();
                    });
                });
                /*Page binding context*/
                this.BindingContext = this.vmodel;
            }
            catch (Exception ex) { HideLoader(); await DisplayAlert("Error", ex.Message, "Ok"); }
           
        }



        /// <summary>
        /// This method used to name the button used in header and design a routing page for button.
        /// </summary>
        /// <param name="sender">Send the sender values</param>
        /// <param name="e">Send the eventargs values</param>
        public void home(object sender, System.EventArgs e)
        {
            try
            {
                // Language 0 routes to the English pages; any other value routes to the Arabic
                // pages.
                if(App.AppCurrentLanguage == 0)
                {
                    // The push is not awaited, so navigation errors after it starts are not caught
                    // by this try block.
                    this.Navigation.PushAsync(new Views.en.TabPages.HomeView());

                }
                else
                {
                    this.Navigation.PushAsync(new Views.ar.homepage());

                }
                
            }
            catch (Exception ex) { DisplayAlert("Error", ex.Message, "Ok"); }

        }

        /// <summary>
        /// This method used to name the button used in header and design a routing page for the button
        /// </summary>
        /// <param name="sender">Send the sender values</param>
        /// <param name="e">Send the eventargs values</param>
        public void support(object sender, System.EventArgs e)
        {
            try
            {
                if(App.AppCurrentLanguage == 0)
                {
                    this.Navigation.PushAsync(new Views.en.contactus());

                }
                else
                {
                    this.Navigation.PushAsync(new ar.contactus());

                }
                
            }
            catch (Exception ex) { DisplayAlert("Error", ex.Message, "Ok"); }
        }

        /// <summary>
        /// On appearing load data
        /// </summary>
        private async void LoadData()
        {
            try
            {
                /*call busy indicator for show busy state*/
                this.ShowLoader();
                // The loader is shown here and never hidden by this method.
                await Task.Delay(1000);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// this method used to show busyindicator
        /// </summary>
        public void ShowLoader()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Loading..", null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// This method used to hide busyindicator
        /// </summary>
        public void HideLoader()
        {
            try
            {
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
