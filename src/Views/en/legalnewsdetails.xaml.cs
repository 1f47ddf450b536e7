/*
 * Shows the details of one news item. The constructor only stores the item id and hides the
 * calendar icon. Each time the page appears, it either opens the network error page when there is
 * no internet, or builds a view model for the id. It then splits the item's "Date" field into
 * display strings, hides the loader after a short delay and binds the model to the page. Errors
 * are shown as alerts.
 */
using DrasaVel.ViewModel;
using Syncfusion.DataSource.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfNavigationDrawer.XForms;
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DrasaVel.Models;
using Xamarin.Forms;
using Xamarin.Auth;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class legalnewsdetails : ContentPage
    {
        /// <summary>
        /// Replaced on every appearance and used as the page's binding context.
        /// </summary>
        public newsdetailsviewmodel model;
        /// <summary>
        /// News id from the constructor, passed to the view model each time the page appears.
        /// </summary>
        public int id;

        

        /// <summary>
        /// No data is loaded here, so the page is filled only once it appears; the calendar icon
        /// stays hidden until a model is bound.
        /// </summary>
        public legalnewsdetails(int newsid)
        {
            try
            {
                InitializeComponent();
                id = newsid;
                calendericon.IsVisible = false;  
            }
            catch (Exception err)
            {
                // A constructor cannot await, so the alert is started without waiting for it.
                DisplayAlert("Error", err.Message, "Ok");
            }

        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                
                //Triggered before the newsdetails page appears.

                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // Without internet the model and binding are left untouched.
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    ShowLoader();
                    model = new newsdetailsviewmodel(id);
                    if (model.newsdetails != null && model.newsdetails.FieldList != null)
                    {
                        if (model.newsdetails.FieldList != null && model.newsdetails.FieldList.Count > 0)
                        {
                            for (int i = 0; i < model.newsdetails.FieldList.Count; i++)
                            {
                                // The match is exact and case-sensitive; if several fields match,
                                // the last one's values remain.
                                if (model.newsdetails.FieldList[i].field_title == "Date")
                                {
                                    // The date is read whatever the device culture; a bad value
                                    // throws and the catch below then shows the message as an
                                    // alert.
                                    DateTime defaultdate = DateTime.Parse(model.newsdetails.FieldList[i].default_value, System.Globalization.CultureInfo.InvariantCulture);
                                        // The full string pads the day and month but the separate
                                        // parts do not; a day of 5 gives "05" here but "5" in
                                        // defaultdate.
                                        model.newsdetails.defaultdatefullstring = defaultdate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                        model.newsdetails.defaultdate = Convert.ToString(defaultdate.Day);
                                        model.newsdetails.defaultmonth = Convert.ToString(defaultdate.Month);
                                        model.newsdetails.defaultyear = Convert.ToString(defaultdate.Year);

                                    
                                }
                            }
                        }
                    }
                    // The continuation runs off the UI thread, so hiding the loader is sent back
                    // to the main thread.
                    await Task.Delay(250).ContinueWith((Task) =>
                    {

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            HideLoader();
                        });
                    });
                    calendericon.IsVisible = true;  
                    this.BindingContext = this.model;
                }
            }
            catch (Exception err)
            {
                // The failure may come after ShowLoader, so the overlay is closed before the
                // alert.
                HideLoader();
                await DisplayAlert("Error", err.Message, "Ok");
            }
        }
        private async void LoadData()
        {
            //To display user loading screen.
            ShowLoader();
            await Task.Delay(1000); //For 1000 milliseconds.

        }

        /// <summary>
        /// Uses the shared Acr.UserDialogs instance, so HideLoader closes the same overlay.
        /// </summary>
        public void ShowLoader()
        {
            //Display Loader.

            UserDialogs.Instance.ShowLoading("Loading..", null);


        }

        public void HideLoader()
        {
            //To hide the display loader.

            UserDialogs.Instance.HideLoading();

        }
    }
}
