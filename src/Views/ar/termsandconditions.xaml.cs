/*
 * Shows the Arabic terms-and-conditions page. Each time it appears, it checks for internet access
 * and, if there is none, pushes the network-error page and stops. Otherwise it builds a new view
 * model, adds a query flag to its terms URL and binds the model to the page. The back handler
 * pushes the home page that matches the current app language. The loader helpers open and close a
 * shared loading dialog.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Syncfusion.SfListView.XForms;
using Syncfusion.SfNavigationDrawer.XForms;
using Syncfusion.SfDataGrid.XForms;
using Acr.UserDialogs;
using Syncfusion.SfCarousel.XForms;
using DrasaVel.Models;
using DrasaVel.ViewModel;
using Newtonsoft.Json.Linq;

using Newtonsoft.Json;
using FFImageLoading.Forms;
using System.Net.Http;
using Xamarin.Auth;
using DrasaVel.Views.ar;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class termsandconditions : ContentPage
    {
        public termsandconditionsviewmodel model;
        public termsandconditions()
        {
            
            InitializeComponent();
           
        }

        protected override async void OnAppearing()
        {
                base.OnAppearing();
            // The check runs before any model is built, so without internet the page keeps
            // whatever binding context it already had.
            if (Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
            {
                
                await Navigation.PushAsync(new Views.ar.networkerror());
                return;
            }

              model = new termsandconditionsviewmodel();
              // A new model is made on each appearance, so the flag is added once per model, e.g.
              // ".../terms" becomes ".../terms?mobileapp=1".
              model.termsdetails.url=model.termsdetails.url+"?mobileapp=1";
              BindingContext = model;
           
        }
        /// <summary>
        /// Pushes a new home page onto the stack instead of popping back to an earlier page.
        /// </summary>
        public void back(object sender, EventArgs e)
        {
            try
            {
                if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                {
                    Navigation.PushAsync(new Views.en.TabPages.HomeView());
                }
                else
                {
                    Navigation.PushAsync(new Views.ar.homepage());
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

       
        private async void LoadData()
        {
            try
            {
              
               ShowLoader();
               // Shows the loading dialog, then waits one second before returning.
               await Task.Delay(1000);
            }
            catch (Exception ex)
            {
                throw ex;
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
                throw ex;
            }
        }

        /// <summary>
        /// Closes the dialog that ShowLoader opened.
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
