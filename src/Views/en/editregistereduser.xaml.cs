/*
 * Lets a registered user check and edit an order's shipping details before moving on to payment.
 * The constructor attaches the given order to a view model and finds where the order's country
 * sits in the view model's country list. OnAppearing checks for an internet connection. Without
 * one it opens the network error page; with one it shows a loader briefly and binds the page to
 * the view model. The edit handler copies the picked country into the order and validates the
 * fields one by one. When every check passes, it sends the shipping update and opens the payment
 * page.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Acr.UserDialogs;
using static DrasaVel.Models.restservice;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class editregistereduser : ContentPage
    {
        /// <summary>
        /// View model that becomes the page's binding context, but not until OnAppearing.
        /// </summary>
        public DrasaVel.ViewModel.editregistereduserviewmodel vmmodel;
        orders model = new orders();
        public editregistereduser(DrasaVel.Models.ecommerce.orders order)
        {
            try
            {
                InitializeComponent();
                model = order;
                vmmodel = new DrasaVel.ViewModel.editregistereduserviewmodel();
                vmmodel.registereddetails = model;
                // The loop scans the whole list, so if several countries share this id the last
                // match sets index, and with no match index keeps its prior value. Example: if
                // country_id is 5 and that country is third in the list, index becomes 2.
                int cid = vmmodel.registereddetails.country_id;
                foreach (Countries country in vmmodel.CountryList)
                {
                    if (country.country_id == cid)
                    {
                        int index = vmmodel.CountryList.IndexOf(country);
                        vmmodel.registereddetails.index = index;
                    }

                }
            }
            catch (Exception ex)
            {
                // A constructor cannot await, so this alert is started without waiting for it to
                // close.
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                ShowLoader();
                var current = Connectivity.NetworkAccess;
                // Only full internet access passes this check; limited or local-only access counts
                // as offline.
                if (current != NetworkAccess.Internet)
                {
                    // The loader is hidden first so its overlay does not stay on top of the
                    // network error page.
                    HideLoader();
                    await Navigation.PushAsync(new Views.en.networkerror());
                }
                else
                {
                    vmmodel.registereddetails = model;

                    // The continuation after the delay can run off the UI thread, which is why
                    // hiding the loader goes through BeginInvokeOnMainThread.
                    await Task.Delay(250).ContinueWith(arg =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            HideLoader();
                        });
                    });
                    // The binding context is set only when there is internet, and only after the
                    // 250 ms delay.
                    BindingContext = vmmodel;

                }
            }
            catch (Exception ex)
            {
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        
        public async void edit(object sender, EventArgs e)
        {
            try
            {
                // The as-cast gives null when nothing is picked, and then the order keeps its
                // existing country_id.
                Countries country = pickercountry.SelectedItem as Countries;
                if (country != null)
                {
                    model.country_id = country.country_id;
                }
               
                // Only the first failing check sets the message. The popup stays visible until
                // PopUpOkwarnButton hides it.
                if (model.shipping_name == null || model.shipping_name == "")
                {
                    poptextwarn.Text = "Please enter name";
                    popupwarn.IsVisible = true;

                }
                else if (model.phone_number == null || model.phone_number == "")
                {
                    poptextwarn.Text = "Please enter contact number";
                    popupwarn.IsVisible = true;
                }
                else if (model.email == null || model.email == "")
                {
                    poptextwarn.Text = "Please enter  valid email";
                    popupwarn.IsVisible = true;
                }
                else if (model.shipping_city == null || model.shipping_city == "")
                {
                    poptextwarn.Text = "Please enter city";
                    popupwarn.IsVisible = true;
                }
                else if (pickercountry.SelectedIndex == -1)
                {
                    poptextwarn.Text = "Please choose country";
                    popupwarn.IsVisible = true;
                }
                else if (model.shipping_address == null || model.shipping_address == "")
                {
                    poptextwarn.Text = "Please enter address";
                    popupwarn.IsVisible = true;
                }
                else
                {
                    restservice service = new restservice();
                    // Navigation waits for the update to finish, so a failed update goes to the
                    // catch block and the payment page is not opened.
                    await service.UpdateShippingAddress(model);

                    await Navigation.PushAsync(new Views.en.paymentforregistereduser());
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        public async void PopUpOkwarnButton(object sender, EventArgs e)
        {
            try
            {
                popupwarn.IsVisible = false;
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
                throw ex;
            }
        }

        public void ShowLoader()
        {
            try
            {
                // Shows a modal loading indicator that stays up until HideLoader is called.
                UserDialogs.Instance.ShowLoading("Loading..");
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        public void HideLoader()
        {
            try
            {
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
