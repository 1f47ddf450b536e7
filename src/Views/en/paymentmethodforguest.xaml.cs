/*
 * Lets a guest review an order, choose card payment with a checkbox and submit the order. The
 * constructor keeps the order passed in, and OnAppearing gives it to the view model as
 * calculationlistforguest and binds the page to that view model. Ticking the checkbox builds a new
 * order from calculationlistforguest with payment method 6, gets it recalculated and fills the
 * total and address labels. placeorder sends that order and then opens the payment link page. The
 * shared model field ties these steps together, so the checkbox must be ticked before placing the
 * order. The paynowactive and paynowinactive pair is switched to show whether a submission is
 * running.
 */
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using FFImageLoading.Svg.Forms;

namespace DrasaVel.Views.en
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class paymentmethodforguest : ContentPage
	{
		/// <summary>
		/// Set to 6 by the checkbox handler and copied back onto model after recalculation.
		/// </summary>
		int paymentmethod;
		public List<string> paymentmethodsList { get; set; }
		/// <summary>
		/// Holds the order that placeorder submits. It starts as the constructor's order and is
		/// replaced each time the checkbox is ticked.
		/// </summary>
		orders model = new orders();
		checkoutforguestviewmodel vmguestmodel = new checkoutforguestviewmodel();
		public paymentmethodforguest ( orders order)
		{
			try
			{
				InitializeComponent();
				// Each order detail row is built in code by LoadDataTemplate.
				orderdetailList.ItemTemplate = new DataTemplate(LoadDataTemplate);
				// Starts with the validation popup hidden and the active pay button shown.
				popup.IsVisible = false;
				paynowinactive.IsVisible = false;
				paynowactive.IsVisible = true;
				this.model = order;
			}
			catch (Exception ex)
			{

				DisplayAlert("Error", ex.Message, "Ok");
				return;
			}
		}
		protected override async void OnAppearing ()
		{
			try
			{
				base.OnAppearing();

                // Without internet access the network error page is pushed and nothing else on the
                // page is set up.
                if (Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }

                ShowLoader();

                vmguestmodel.calculationlistforguest = model;
				paymentmethodsList = new List<string>() { "Credit Card" };
                // Clearing the checkbox on every appearance, for example after returning from the
                // edit page, makes the guest choose payment again so the order is recalculated.
                // The handler ignores the unchecked state.
                checkBox.IsChecked = false;
				// A confirmed cart (is_confirmed == 1) shows a warning and a red shipping frame.
				if (vmguestmodel.shoppingcartitems != null && vmguestmodel.shoppingcartitems.is_confirmed == 1)
				{
					confirmtext.Text = "You cannot update or delete a confirmed order. Please complete the payment process as selected";
					shippingFrame.BorderColor = Color.Red;
				}
				// The continuation can run off the UI thread, so HideLoader is posted to the main
				// thread.
				await Task.Delay(250).ContinueWith(arg=> { 
					 
						Device.BeginInvokeOnMainThread(() =>
						{
							
							HideLoader();
                            return;
                        });
					
				});
				
				BindingContext = vmguestmodel; 
				// Each row gets about 100 units of height. For example, 3 detail lines give 3 *
				// 100 + 1 = 301.
				orderdetailList.HeightRequest = vmguestmodel.shoppingcartitems.OrderDetailsList.Count * 100 + 1;
				
			}
			catch (Exception ex)
			{

				await DisplayAlert("Error", ex.Message, "Ok");
				return;
			}
		}
		public async void placeorder(object sender, EventArgs e)
		{
			try
			{
                if (Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }

                // The three checks below all show the same popup text and stop before anything is
                // sent.
                if (checkBox.IsChecked == false)
				{
					poptext.Text = "You have to choose payment method before place your order";
					popup.IsVisible = true;
                    return;
				}
				if (vmguestmodel == null)
				{
					poptext.Text = "You have to choose payment method before place your order";
					popup.IsVisible = true;
                    return;
				}
				// A zero grand total or subtotal in calculationlistforguest blocks submission.
				if (vmguestmodel.calculationlistforguest.grand_total == 0 || vmguestmodel.calculationlistforguest.total_price == 0)
				{
					poptext.Text = "You have to choose payment method before place your order";
					popup.IsVisible = true;
                    return;
				}
                ShowLoader();
				// Shows the inactive pay button while the order is being sent. The else branch and
				// the catch both restore the active one.
				paynowinactive.IsVisible = true;
				paynowactive.IsVisible = false;
				// A locally stored token, if present, gives the user id sent with the order.
				// Without one, model.user keeps whatever value it already had.
				DrasaVel.Data.dbconnection db = new Data.dbconnection();
				DrasaVel.Models.ecommerce.settings token = new Models.ecommerce.settings();
				token = db.GetToken();
				if (token != null)
				{
					model.user = token.userid;
				}
				orders orderresult = new orders();
				// Sends model, which after a checkbox tick is the recalculated order with its
				// payment method.
				orderresult = await vmguestmodel.placeyourorder(model);
				await Task.Delay(250).ContinueWith(arg => {

					Device.BeginInvokeOnMainThread(() =>
					{

						HideLoader();
						return;
					});

				});
				// The payment page opens only when the server returns a non-empty return URL. Any
				// other result keeps the guest on this page with the pay button back.
				if(!string.IsNullOrEmpty(orderresult.returnUrl))
				{
					await Navigation.PushAsync(new Views.en.ngeniuspaymentlink(orderresult));
					
				}
				else
				{
					paynowinactive.IsVisible = false;
					paynowactive.IsVisible = true;
				}
			}
			catch (Exception ex)
			{

				// Hides the loader and restores the active pay button on failure, so the guest can
				// try again.
				HideLoader();
				paynowinactive.IsVisible = false;
				paynowactive.IsVisible = true;
				await DisplayAlert("Error", ex.Message, "Ok");
				return;
			}
		}
		/// <summary>
		/// Copies the order ids and the contact and shipping fields from calculationlistforguest
		/// into a fresh order and opens the edit page with it.
		/// </summary>
		public void EditDetails(object sender, EventArgs e)
		{
			orders ordermodelnew = new orders();
			try
			{ 
				ordermodelnew.order_id = vmguestmodel.calculationlistforguest.order_id;
				ordermodelnew.order_sid = vmguestmodel.calculationlistforguest.order_sid;
				ordermodelnew.shipping_name = vmguestmodel.calculationlistforguest.shipping_name;
				ordermodelnew.phone_number = vmguestmodel.calculationlistforguest.phone_number;
				ordermodelnew.email = vmguestmodel.calculationlistforguest.email;
				ordermodelnew.shipping_city = vmguestmodel.calculationlistforguest.shipping_city;
				ordermodelnew.shipping_address = vmguestmodel.calculationlistforguest.shipping_address;
				ordermodelnew.shipping_country = vmguestmodel.calculationlistforguest.shipping_country;
				ordermodelnew.country_id = vmguestmodel.calculationlistforguest.country_id;
				Navigation.PushAsync(new Views.en.editguestuser(ordermodelnew));
			}
			catch (Exception ex)
			{

				DisplayAlert("Error", ex.Message, "Ok");
				return;
			}
		}
		private async void CheckBox_StateChanged(object sender, StateChangedEventArgs e)
		{
			try
			{
				// Only a definite checked state acts. An unchecked or null state leaves model as
				// it was.
				if (e.IsChecked.HasValue)
				{
					if (e.IsChecked.Value == true)
					{

						if (Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
						{
							await Navigation.PushAsync(new networkerror());
							return;
						}

						// The page field is replaced, so placeorder later submits the recalculated
						// order with its payment method.
						model = new orders();
						model.order_id = vmguestmodel.calculationlistforguest.order_id;
						model.order_sid = vmguestmodel.calculationlistforguest.order_sid;
						model.shipping_name = vmguestmodel.calculationlistforguest.shipping_name;
	                    model.guest_user_id = vmguestmodel.calculationlistforguest.guest_user_id;
						model.phone_number = vmguestmodel.calculationlistforguest.phone_number;
						model.email = vmguestmodel.calculationlistforguest.email;
						model.shipping_city = vmguestmodel.calculationlistforguest.shipping_city;
						model.shipping_address = vmguestmodel.calculationlistforguest.shipping_address;
						model.payment_method = 6;
						paymentmethod = 6;
						model.shipping_country = vmguestmodel.calculationlistforguest.shipping_country;
						model.country_id = vmguestmodel.calculationlistforguest.country_id;
						model = await vmguestmodel.createordercalculationforguest(model);
						// The payment method is set again on the returned order, so it carries 6
						// whatever the recalculation returned.
						model.payment_method = paymentmethod;
						// The labels read from calculationlistforguest rather than from the
						// returned model. A null field makes ToString throw, and the catch shows
						// that as an alert.
						txtgrandtotal.Text = vmguestmodel.calculationlistforguest.grand_total.ToString();
						txtsubtotal.Text = vmguestmodel.calculationlistforguest.total_price.ToString();
						txtvat.Text = vmguestmodel.calculationlistforguest.tax_amount.ToString();
						txtname.Text = vmguestmodel.calculationlistforguest.shipping_name.ToString();
						txtaddress.Text = vmguestmodel.calculationlistforguest.shipping_address.ToString();
						txtcity.Text = vmguestmodel.calculationlistforguest.shipping_city.ToString();
						txtemail.Text = vmguestmodel.calculationlistforguest.email.ToString();
						txtphone.Text = vmguestmodel.calculationlistforguest.phone_number.ToString();
						txtcountry.Text = vmguestmodel.calculationlistforguest.shipping_country.ToString();
					}
				}
			}
			catch (Exception ex)
			{

				await DisplayAlert("Error", ex.Message, "Ok");
				return;
			}
		}
		/// <summary>
		/// Closes the popup that placeorder opens when validation fails.
		/// </summary>
		public async void PopUpOkButton(object sender, EventArgs e)
		{
			try
			{
				popup.IsVisible = false;
			}
			catch (Exception ex)
			{

				await DisplayAlert("Error", ex.Message, "Ok");
				return;
			}
		}
		/// <summary>
		/// Shows the loader and waits one second but does not hide it. HideLoader has to be called
		/// separately.
		/// </summary>
		async void LoadData()
		{
			try
			{
				ShowLoader();
				
				await Task.Delay(1000);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Shows the global UserDialogs loading overlay. Any exception is thrown on to the caller's
		/// catch.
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
		/// Removes the overlay started by ShowLoader.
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

        /// <summary>
        /// Builds one cell per order detail. The grid has three rows: an automatic-height name row
        /// and two 20-unit rows. Its columns are a 70-unit image column, a 20-unit gap and a star
        /// column for the text.
        /// </summary>
        internal object LoadDataTemplate ()
        {
            var grid = new Grid {
                ColumnSpacing = 4D,
                Margin = new Thickness (5D),
                VerticalOptions = LayoutOptions.Center,
            };
            grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (20D) });
            grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (20D) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (70D) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (20D) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

            var img_item = new SvgCachedImage {
                HeightRequest = 70D,
                WidthRequest = 70D,
                Aspect = global::Xamarin.Forms.Aspect.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
            };
            Grid.SetRow (img_item, 0);
            // The image spans all three rows, so it sits beside the name, code and charge lines.
            Grid.SetRowSpan (img_item, 3);
            Grid.SetColumn (img_item, 0);
            // The image and name bind through the item's itemmodel, while the code and charge
            // spans bind to properties on the item itself.
            img_item.SetBinding (SvgCachedImage.SourceProperty, "itemmodel.img_file");
            grid.Children.Add (img_item);

            var nameLabel = new Label {
                FontSize = 15D,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
            };
            Grid.SetRow (nameLabel, 0);
            Grid.SetColumn (nameLabel, 2);
            nameLabel.SetBinding (Label.TextProperty, new Binding ("itemmodel.product_name_en", stringFormat: "Service Name:  {0}"));
            // Dynamic resources let style and colour changes in the app resources reach cells that
            // already exist.
            nameLabel.SetDynamicResource (VisualElement.StyleProperty, "RegularText");
            nameLabel.SetDynamicResource (Label.TextColorProperty, "HeaderColor");
            nameLabel.VerticalTextAlignment = TextAlignment.Center;
            grid.Children.Add (nameLabel);

            var codeLabel = new Label {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12D,
            };
            Grid.SetRow (codeLabel, 1);
            Grid.SetColumn (codeLabel, 2);
            codeLabel.SetDynamicResource (VisualElement.StyleProperty, "BoldText");
            codeLabel.SetDynamicResource (Label.TextColorProperty, "HeaderColor");
            // A fixed label span is followed by a bound span, so only the code value changes per
            // row.
            var formattedString = new FormattedString ();
            formattedString.Spans.Add (new Span { Text = "Service Code: " });
            var span2 = new Span ();
            span2.SetBinding (Span.TextProperty, "sku_code");
            formattedString.Spans.Add (span2);
            codeLabel.FormattedText = formattedString;
            grid.Children.Add (codeLabel);

            var chargeLabel = new Label {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 13D,
            };
            Grid.SetRow (chargeLabel, 2);
            Grid.SetColumn (chargeLabel, 2);
            chargeLabel.SetDynamicResource (VisualElement.StyleProperty, "BoldText");
            chargeLabel.SetDynamicResource (Label.TextColorProperty, "HeaderColor");
            var formattedString2 = new FormattedString ();
            formattedString2.Spans.Add (new Span { Text = "Service charge: AED " });
            var span4 = new Span ();
            span4.SetBinding (Span.TextProperty, "total_price");
            formattedString2.Spans.Add (span4);
            chargeLabel.FormattedText = formattedString2;
            grid.Children.Add (chargeLabel);

            return new ViewCell { View = grid };
        }
	}
}
