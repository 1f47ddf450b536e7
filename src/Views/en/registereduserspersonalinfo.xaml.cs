/*
 * Collects shipping details for a logged-in user's checkout and saves them on the cart's order
 * before moving to payment. When the page appears it checks connectivity, builds a fresh view
 * model and binds it. save checks the fields in a fixed order and shows the first problem in an
 * in-page popup that PopUpOkButton hides; when all fields pass, it fills the order, sends it with
 * UpdateShippingAddress and opens the payment page. countrychanged drops the earlier shipping
 * calculation and rebuilds the payment method list whenever the picker changes.
 */
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Essentials;
namespace DrasaVel.Views.en
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class registereduserspersonalinfo : ContentPage
	{
		/// <summary>
		/// Replaced on every online OnAppearing, so coming back to the page rebinds a new instance.
		/// </summary>
		public checkoutforregisteredusersviewmodel model;
		public registereduserspersonalinfo()
		{
			try
			{
				InitializeComponent();
				// Hidden at start; only save shows it, with a message.
				popup.IsVisible = false;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		protected override async void OnAppearing()
		{
			try
			{
				base.OnAppearing();
				// When offline, the networkerror page is pushed and BindingContext is left as it
				// was.
				if (Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					await Navigation.PushAsync(new networkerror());
				}
				else
				{
					ShowLoader();
					model = new checkoutforregisteredusersviewmodel();
					// Hiding is marshalled to the main thread because the continuation may run off
					// it. BindingContext is set only after the 250 ms delay completes.
					await Task.Delay(250).ContinueWith(t => Device.BeginInvokeOnMainThread(() => 
					{
						HideLoader();
					}));
					BindingContext = model;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		public async void save(object sender, EventArgs e)
		{
			try
			{
				restservice rs = new restservice();
				if (Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					await Navigation.PushAsync(new networkerror());
				}
				else
				{
					int emailvalidation = 0;
					string emailsearch = "";
					checkoutforregisteredusersviewmodel viewmodel = this.BindingContext as checkoutforregisteredusersviewmodel;
					Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
					emailsearch = txtEmail.Text;
					// A null e-mail skips the regex, leaving emailvalidation at 0; the
					// empty-field checks below catch it.
					if (emailsearch != null)
					{
						if(regex.IsMatch(emailsearch))
						{
							emailvalidation = 0;
						}
						else
						{ 
							emailvalidation = 1;
						}

					}
					string name = "";
					string phone = "";
					string city = "";
					string address = "";
					string email = "";
					int country = 0;

					name = txtFullName.Text;
					phone = txtPhone.Text;
					city = txtCity.Text;
					address = txtAddress.Text;
					email = txtEmail.Text;
					// SelectedIndex is -1 when no country is picked.
					country = pickercountry.SelectedIndex;
					// Entries that were never typed in are null rather than "", so this gate and
					// the popup branches below test both.
					if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(phone) || string.IsNullOrEmpty(city) || string.IsNullOrEmpty(address) || string.IsNullOrEmpty(email) || country == -1 || emailvalidation == 1)
					{
						// The branches run in the order name, phone, empty email, email format,
						// city, address, country, so only the first failing field is reported.
						if (txtFullName.Text == null || txtFullName.Text == "")
						{
							poptext.Text = "Please enter name";
							popup.IsVisible = true;
						}
						else if (txtPhone.Text == null || txtPhone.Text == "")
						{
							poptext.Text = "Please enter contact number";
							popup.IsVisible = true;
						}
						else if (txtEmail.Text == null || txtEmail.Text == "")
						{
							poptext.Text = "Please enter valid email";
							popup.IsVisible = true;
						}
						else if(emailvalidation == 1)
						{
							poptext.Text="Please enter valid email";
							popup.IsVisible = true;
						}
						else if (txtCity.Text == null || txtCity.Text == "")
						{
							poptext.Text = "Please enter city";
							popup.IsVisible = true;
						}
						else if (txtAddress.Text == null || txtAddress.Text == "")
						{
							poptext.Text = "Please enter address";
							popup.IsVisible = true;
						}
						else if (pickercountry.SelectedIndex == -1)
						{
							poptext.Text = "Please choose country";
							popup.IsVisible = true;
						}
					}
					else
					{

						orders orderrecord = new orders();
						// The new instance is discarded; the fields below are written to the
						// cart's order from the view model.
						orderrecord = viewmodel.shoppingcartitems;

						orderrecord.order_id = viewmodel.shoppingcartitems.order_id;
						orderrecord.order_sid = viewmodel.shoppingcartitems.order_sid;
						// order_sid ends up as the last detail's value; with an empty list it
						// keeps the cart's own value.
						foreach (order_details o in  viewmodel.shoppingcartitems.OrderDetailsList)
						{
							orderrecord.order_sid = o.order_sid;
						}


						dbconnection db = new dbconnection();
						settings token = db.GetToken();
						// The user id is set only when a token is stored locally.
						if (token != null)
						{
							orderrecord.user = token.userid;
						}
						orderrecord.shipping_name = name;
						orderrecord.phone_number = phone;
						orderrecord.email = email;
						orderrecord.shipping_city = city;
						orderrecord.shipping_address = address;
						Countries selectedCountry = pickercountry.SelectedItem as Countries;

						if (selectedCountry != null)
						{
							orderrecord.shipping_country = selectedCountry.country_en;
							orderrecord.country_id = selectedCountry.country_id;
						}
						// The earlier shipping calculation is used only when the picker has no
						// selection. countrychanged clears that calculation, so after any country
						// change this fallback no longer applies.
						if (viewmodel.calculationlistforloggeduser != null)
						{
							if (selectedCountry == null)
							{
								orderrecord.shipping_country = viewmodel.calculationlistforloggeduser.shipping_country;
								orderrecord.country_id = viewmodel.calculationlistforloggeduser.country_id;
							}
						}
						// The payment page gets no arguments and reads the shipping details back
						// from the server, so they are saved on the order first.
						await rs.UpdateShippingAddress(orderrecord);
						await Navigation.PushAsync(new paymentforregistereduser());
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception, including a failed server call, is shown as an alert and the user
				// stays on this page.
				await DisplayAlert("Error", ex.Message, "Ok");
			}
		}
		
		public void countrychanged(object sender, EventArgs e)
		{
			try
			{
				if (Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					// The handler is synchronous, so the push is not awaited.
					Navigation.PushAsync(new networkerror());
				}
				else
				{
					Countries selectedCountry = pickercountry.SelectedItem as Countries;
					checkoutforregisteredusersviewmodel viewmodel = this.BindingContext as checkoutforregisteredusersviewmodel;
					// A new country invalidates the earlier shipping calculation and payment
					// methods.
					if (viewmodel.calculationlistforloggeduser != null)
					{
						viewmodel.calculationlistforloggeduser = null;
					}
					if (viewmodel.paymentmethodsList != null)
					{
						viewmodel.paymentmethodsList.Clear();
					}
					if (selectedCountry != null)
					{
						// Only "Credit card" is offered. The list is refilled only when a country
						// is selected; otherwise it stays empty after Clear.
						string[] name = { "Credit card"};
						var TextNames = new List<string>(name);
						for (int i = 0; i < TextNames.Count(); i++)
						{
							orders paymentMethod = new orders();
							paymentMethod.payment_method_text = name[i];
							viewmodel.paymentmethodsList.Add(paymentMethod);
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
				popup.IsVisible = false;
			}
			catch (Exception ex)
			{
				await DisplayAlert("Error", ex.Message, "Ok");
			}
		}
		/// <summary>
		/// Shows the loader and waits one second. The loader stays visible until HideLoader is
		/// called.
		/// </summary>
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
		/// <summary>
		/// Wraps Acr.UserDialogs' global loading indicator. OnAppearing pairs this call with
		/// HideLoader.
		/// </summary>
		public void ShowLoader()
		{
			try
			{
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
