/*
 * Runs a page for editing the shipping details of a guest order before payment. The constructor
 * keeps the given order and creates a view model. OnAppearing checks connectivity, hands the order
 * to the view model, finds the order's country in the view model's country list and stores its
 * position as index, then binds the page to the view model. The edit handler copies the picked
 * country into the order, checks the required fields, sends the update through restservice and
 * moves on to the payment page.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DrasaVel.CustomRenderer;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class editguestuser : ContentPage
    {
        public editguestuserviewmodel vmmodel;
        public ObservableCollection<Countries> CountryList { get; set; }
        orders model = new orders();
        public editguestuser(orders order)
        {
            try
            {
                InitializeComponent();
                // The page's own edit and validation work on this order, which is also what is
                // handed to the view model when the page appears.
                model = order;
                vmmodel = new editguestuserviewmodel();
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// The method is async void, so its own catch is the only place its failures are handled;
        /// it hides the loader and shows the message.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                ShowLoader();
                // Without internet the page hides the loader shown above, pushes the network error
                // page and stops, so no binding context is set.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    HideLoader();
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                

                vmmodel.guestdetails = model;

                int countryId = vmmodel.guestdetails.country_id;
                // Every entry is checked without stopping, so if several countries share the id
                // the last match sets index. For example, country_id 5 at position 3 gives index
                // 3. With no match, index keeps its earlier value.
                foreach (var item in vmmodel.CountryList)
                {
                    if (item.country_id == countryId)
                    {
                        int index = vmmodel.CountryList.IndexOf(item);
                        vmmodel.guestdetails.index = index;
                    }
                }

                
                // The continuation may run off the UI thread, so hiding the loader is queued on
                // the main thread; the await ends once it is queued, not once it runs.
                await Task.Delay(250).ContinueWith(task =>
                {
                    Device.BeginInvokeOnMainThread(() => {

                        HideLoader();
                    });
                });
               
                this.BindingContext = vmmodel;

            }
            catch (Exception ex)
            {
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public async void edit(object sender,EventArgs e)
        {
            try
            { 
                
                // With no selection, or an item that is not a Countries, the order keeps its
                // previous country_id.
                Countries country = picker.SelectedItem as Countries;
                if (country != null)
                {
                    model.country_id = country.country_id;
                }
				
                // The checks run in a fixed order (name, phone, email, city, country, address) and
                // only the first failing one is shown in the warning popup. Whitespace-only text
                // passes.
                if(model.shipping_name == null || model.shipping_name == "")
                {
                    poptextwarn.Text = "Please enter name";
                    popupwarn.IsVisible = true;
                    return;
                }
                if (model.phone_number == null || model.phone_number == "")
                {
                    poptextwarn.Text = "Please enter contact number";
                    popupwarn.IsVisible = true;
                    return;
                }
                if (model.email == null || model.email == "")
                {
                
                    poptextwarn.Text = "Please enter  valid email";
                    popupwarn.IsVisible = true;
                    return;
                }
                if (model.shipping_city == null || model.shipping_city == "")
                {
                    poptextwarn.Text = "Please enter city";
                    popupwarn.IsVisible = true;
                    return;
                }
                // A SelectedIndex of -1 means no country is picked.
                if (picker.SelectedIndex == -1)
                {
                    poptextwarn.Text = "Please choose country";
                    popupwarn.IsVisible = true;
                    return;
                }
                if (model.shipping_address == null || model.shipping_address == "")
                {
                    poptextwarn.Text = "Please enter address";
                    popupwarn.IsVisible = true;
                    return;
                }
                // The payment page is opened only after the update call finishes; if it throws,
                // the catch shows the error and the page stays.
                restservice rest = new restservice();
				await rest.UpdateShippingAddress(model);
				await Navigation.PushAsync(new paymentmethodforguest(model));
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
                // Closing the warning returns the user to the form to fill in the field it named.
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
                // The loader shown here is not hidden in this method.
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
                // The loading dialog comes from the shared UserDialogs instance, so HideLoader
                // closes whatever this call opened.
                UserDialogs.Instance.ShowLoading("Loading..");
            }
            catch (Exception ex)
            {
                throw ex;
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
                throw ex;
            }
        }

    }
}
