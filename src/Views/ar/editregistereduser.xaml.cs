/*
 * Lets a user edit the shipping details of an order, check them, save them through restservice and
 * then go on to payment. The constructor puts the order into the view model and finds the picker
 * position of its country. OnAppearing checks for internet access, shows a loader briefly and
 * binds the view model. edit runs each field check in turn and sends the update only when all of
 * them pass.
 */
using System;
using System.Threading.Tasks;
using DrasaVel.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{   
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class editregistereduser : ContentPage
	{
		public editregistereduserviewmodel vmmodel;
		/// <summary>
		/// The order passed to the constructor replaces this instance, and
		/// vmmodel.registereddetails points at that same object, so edit reads and changes the
		/// order itself.
		/// </summary>
		Models.ecommerce.orders model = new Models.ecommerce.orders();
		public editregistereduser(Models.ecommerce.orders order)
		{
			try{
			InitializeComponent();
			model = order;
			vmmodel = new editregistereduserviewmodel();
			vmmodel.registereddetails = model;
			int countryid = vmmodel.registereddetails.country_id;
			// If more than one country matches, the last one sets index; with no match, index
			// keeps its old value. For example, country_id 5 found at list position 2 sets index
			// to 2.
			foreach (Models.ecommerce.Countries Country in vmmodel.CountryList)
			{
					if (Country.country_id == countryid)
					{
						vmmodel.registereddetails.index = vmmodel.CountryList.IndexOf(Country);
						
					}
				}
			}
			catch(Exception ex)
			{
				DisplayAlert("Error", ex.Message, "Ok");
			}
		}
		protected async override void OnAppearing()
		{
			try
			{
				base.OnAppearing();
				ShowLoader();
				// The loader is hidden before going to networkerror, or the loading dialog would
				// stay open over that page.
				if (Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					HideLoader();
					await Navigation.PushAsync(new networkerror());
					return;
				}
				vmmodel.registereddetails = model;
				// The continuation does not run on the UI thread, so hiding the loader is sent to
				// the main thread. BindingContext is set only after this delay.
				await Task.Delay(250).ContinueWith((arg) =>
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						HideLoader();
					});
				});
				BindingContext = vmmodel;
			}
			catch (Exception ex)
			{
				await DisplayAlert("Error", ex.Message, "Ok");
			}
		}
		public async void edit(object sender, EventArgs e)
		{
			try
			{
				// The picker changes country_id only when an item is selected.
				var country = pickercountry.SelectedItem as Models.ecommerce.Countries;
				if (country != null)
				{
					model.country_id = country.country_id;
					
				}
				// The first empty field sets the warning text, opens the popup and ends the method
				// before any request is sent.
				if (model.shipping_name == null || model.shipping_name == "" ) 
				{
					poptextwarn.Text = "يرجى ادخال الاسم";
					popupwarn.IsVisible = true;
					return; 
				}
				if (model.phone_number == null || model.phone_number == "" ) 
				{
					poptextwarn.Text = "يرجى ادخال رقم الاتصال";
					popupwarn.IsVisible = true;
					return; 
				}
				if (model.email == null || model.email == "" ) 
				{
					poptextwarn.Text = "يرجى ادخال بريد الكتروني صحيح";
					popupwarn.IsVisible = true;
					return; 
				}
				if (model.shipping_city == null || model.shipping_city == "" ) 
				{
					poptextwarn.Text = "يرجى ادخال المدينة";
					popupwarn.IsVisible = true;
					return; 
				}
				if (pickercountry.SelectedIndex == -1 ) 
				{
					poptextwarn.Text = "يرجى اختيار بلد الاقامة";
					popupwarn.IsVisible = true;
					return; 
				}
				if (model.shipping_address == null || model.shipping_address == "" ) 
				{
					poptextwarn.Text = "يرجى ادخال العنوان";
					popupwarn.IsVisible = true;
					return; 
				}
				Models.restservice service = new Models.restservice();
					// If the update throws, the catch shows the error and the page does not go on
					// to payment.
					await service.UpdateShippingAddress(model);
					await Navigation.PushAsync(new paymentforregistereduser());
				
			}
			catch(Exception ex)
			{
				await DisplayAlert("Error",ex.Message, "Ok");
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
				Acr.UserDialogs.UserDialogs.Instance.ShowLoading("تحميل البيانات");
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
				Acr.UserDialogs.UserDialogs.Instance.HideLoading();
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}
}
