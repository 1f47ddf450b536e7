/*
 * Shows a payment page that loads the order's return URL into a web view, covering the page with a
 * loading dialog while it appears and showing a progress indicator during each web navigation. The
 * order passed to the constructor is the state shared by every handler: it becomes the binding
 * context and is handed on to the payment status page on close. Without internet access, the user
 * is sent to the offline page instead.
 */
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using Newtonsoft.Json;
using System;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ngeniuspaymentlink : ContentPage
    {
        orders model = new orders();
        public ngeniuspaymentlink(orders order)
        {
            try
            {
                InitializeComponent();
                model = order;
            }
            catch (Exception e){ DisplayAlert("Error", e.Message, "Ok"); }
            
        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                ShowLoader();
                
                // The loader is already shown here, so this path hides it before the offline page.
                if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    HideLoader();
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                Webviewpay.Source = model.returnUrl;
                
                // The dialog is hidden after a fixed two-second wait, not when the web content
                // finishes loading. The continuation may run off the UI thread, so the hide is
                // sent back to the main thread.
                await System.Threading.Tasks.Task.Delay(2000).ContinueWith((arg) =>
                {
                    Device.BeginInvokeOnMainThread(()=> {
                        HideLoader();
                    });
                    
                });
                // This runs only after the two-second wait, so bindings see the order late.
                BindingContext = model;
               
            }
            catch (Exception ex) { await DisplayAlert("Error", ex.Message, "Ok"); }
        }
        /// <summary>
        /// Shows the progress indicator when a web navigation starts; OnNavigated hides it when
        /// that navigation ends.
        /// </summary>
        protected void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                progress.IsVisible = true;

            }
            catch (Exception ex) { DisplayAlert("Error", ex.Message, "Ok"); }
        }

        protected void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                progress.IsVisible = false;

            }
            catch (Exception ex) { DisplayAlert("Error", ex.Message, "Ok"); }
        }
        public void Close(object sender, EventArgs e)
        {
            restservice service = new restservice();
            try
            {
               // Hands the same order on to the status page.
               Navigation.PushAsync(new paymentstatus(model));
            }
            catch (Exception ex) { DisplayAlert("Error", ex.Message, "Ok"); }
        }
        private async void LoadData()
        {
            try{
                ShowLoader();
                await System.Threading.Tasks.Task.Delay(1000);

            }catch(Exception ex){ throw ex; }
           
        }
        /// <summary>
        /// The loading dialog is a single app-wide instance, so every ShowLoader call needs a
        /// matching HideLoader.
        /// </summary>
        public void ShowLoader()
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Loading..", null);
            }
            catch (Exception ex) { throw ex; }
        }
        public void HideLoader()
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex) { throw ex; }
        }
    }
}
