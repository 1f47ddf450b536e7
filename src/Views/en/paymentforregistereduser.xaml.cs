/*
 * A checkout payment page for a signed-in user. On each appearance it takes the cart order from a
 * new checkout view model, copies shipping details from that view model's calculation onto it and
 * binds the view model to the page. Ticking the checkbox or tapping a payment item sends a reduced
 * copy of that order with payment method 6 for recalculation. It then refreshes the total labels,
 * or, when the result has an error flag, signs in again with stored credentials and retries.
 * Placing the order sends the page's order and opens the card payment page when a return URL comes
 * back. The fields vrmodel, model and paymentmethod are shared by all handlers, so OnAppearing
 * must have run before they read them.
 */
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using FFImageLoading.Svg.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class paymentforregistereduser : ContentPage
    {
        /// <summary>
        /// Set in OnAppearing to a list with the single entry "Credit Card"; the list tap handler
        /// compares the tapped item against that exact text.
        /// </summary>
        public List<string> paymentmethodsList { get; set; }
        /// <summary>
        /// The view model whose cart order and calculation results every handler reads. OnAppearing
        /// replaces it on each appearance and makes it the page's BindingContext.
        /// </summary>
        checkoutforregisteredusersviewmodel vrmodel = new checkoutforregisteredusersviewmodel();
        /// <summary>
        /// The cart order for this page. It supplies the ids and shipping fields for recalculation
        /// requests, and placeorder sends it as the order itself.
        /// </summary>
        DrasaVel.Models.ecommerce.orders model = new DrasaVel.Models.ecommerce.orders();
        /// <summary>
        /// Only 6 is ever assigned here. placeorder copies it into model.payment_method just before
        /// sending.
        /// </summary>
        private int paymentmethod = 6;
        /// <summary>
        /// Sets the initial view state and the row template. Any exception is rethrown to the
        /// caller.
        /// </summary>
        public paymentforregistereduser()
        {
            try
            {
                InitializeComponent();
                // The message popup starts hidden and the active pay button starts shown, so
                // placeorder can be tapped right away.
                popup.IsVisible = false;
                paynowinactive.IsVisible = false; paynowactive.IsVisible = true;
                // Each row of the order lines list is built in code by PaymentItemTemplate rather
                // than from XAML.
                orderdetailList.ItemTemplate = new DataTemplate(new PaymentItemTemplate().LoadDataTemplate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Runs on every appearance, including a return from the edit page, so the order and
        /// shipping details are reloaded each time.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // Without internet nothing is loaded, and model keeps whatever it held before.
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    ShowLoader();
                    // A fresh view model is created each time, and its cart order becomes the
                    // page's model for later requests.
                    vrmodel = new DrasaVel.ViewModel.checkoutforregisteredusersviewmodel();
                    model = vrmodel.shoppingcartitems;
                    DrasaVel.Data.dbconnection db = new DrasaVel.Data.dbconnection();
                    DrasaVel.Models.ecommerce.settings settings = new DrasaVel.Models.ecommerce.settings();
                    settings = db.GetToken();
                    // The user id is taken from the stored token row. With no row, the loaded user
                    // value stays.
                    if (settings != null) { model.user = settings.userid; }
                    // Shipping details come from the view model's calculation results, so later
                    // recalculation and place-order requests carry them.
                    model.shipping_name = vrmodel.calculationlistforloggeduser.shipping_name;
                    model.phone_number = vrmodel.calculationlistforloggeduser.phone_number;
                    model.email = vrmodel.calculationlistforloggeduser.email;
                    model.shipping_city = vrmodel.calculationlistforloggeduser.shipping_city;
                    model.shipping_address = vrmodel.calculationlistforloggeduser.shipping_address;
                    model.shipping_country = vrmodel.calculationlistforloggeduser.shipping_country;
                    model.country_id = vrmodel.calculationlistforloggeduser.country_id;
                    // The checkbox is reset on each appearance, so the user must tick it again
                    // (and so trigger a recalculation) before placeorder gets past its first
                    // check. Its handler ignores the unchecked state this sets.
                    checkBox.IsChecked = false;
                    List<string> paymentmethodsList = new List<string> { "Credit Card" };
                    this.paymentmethodsList = paymentmethodsList;
                    // An order with is_confirmed equal to 1 gets the warning text and a red border
                    // on the shipping frame.
                    if (vrmodel.shoppingcartitems != null && vrmodel.shoppingcartitems.is_confirmed == 1)
                    {
                        confirmtext.Text = "You cannot update or delete a confirmed order. Please complete the payment process as selected";
                        shippingFrame.BorderColor = Color.Red;
                    }
                    // The continuation runs on a pool thread, so hiding the loader is posted back
                    // to the main thread. The wait is a fixed 250 ms.
                    await Task.Delay(250).ContinueWith(t =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            HideLoader();
                        });
                    });
                    // The view model is bound only after the loader is hidden.
                    this.BindingContext = vrmodel;
                    // Each row is given 100 units, plus one. For example, 3 order lines give a
                    // height of 301.
                    orderdetailList.HeightRequest = (vrmodel.shoppingcartitems.OrderDetailsList.Count * 100) + 1;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Recalculates the order when an item of the payment list is tapped. Its flow matches
        /// CheckBox_StateChanged except for the text test on the tapped item.
        /// </summary>
        public async void ListView_paymentTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                DrasaVel.Models.restservice restservice = new DrasaVel.Models.restservice();
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    // The tapped item is turned into its text and compared with "Credit Card".
                    string value = Convert.ToString(e.Item);
                    // A new order carrying only ids, user, payment method and shipping fields is
                    // sent, not the page's full model.
                    DrasaVel.Models.ecommerce.orders order = new DrasaVel.Models.ecommerce.orders();
                    order.order_id = model.order_id;
                    order.order_sid = model.order_sid;
                    DrasaVel.Data.dbconnection db = new DrasaVel.Data.dbconnection();
                    DrasaVel.Models.ecommerce.settings settings = new DrasaVel.Models.ecommerce.settings();
                    settings = db.GetToken();
                    if (settings != null) { order.user = settings.userid; }
                    // paymentmethod is set only on a text match, while the request carries method
                    // 6 for any tapped item.
                    if (value == "Credit Card") { order.payment_method = 6; paymentmethod = 6; }
                    order.payment_method = 6;
                    order.shipping_name = model.shipping_name;
                    order.phone_number = model.phone_number;
                    order.email = model.email;
                    order.shipping_city = model.shipping_city;
                    order.shipping_address = model.shipping_address;
                    order.country_id = model.country_id;
                    order.shipping_country = model.shipping_country;
                    // The returned order replaces the request; its errorflag decides between
                    // re-authenticating and refreshing the totals.
                    order = await vrmodel.createordercalculationforloggeduser(order);
                    if (order.errorflag == 1)
                    {
                        string lang = "en";
                        // The stored credentials are checked first; the login page is pushed only
                        // when there are none or the silent re-login gives no token.
                        if (db != null)
                        {
                            // The latest stored settings row supplies the remember flag and the
                            // saved user name and password.
                            settings = db.GetLatest();
                            var remember = settings.remember;
                            var username = settings.userName;
                            var pass = settings.password;
                            // With no stored user name or password, the login page is pushed on
                            // the main page's navigation. The lang check leads to the same page in
                            // both branches.
                            if (settings.userName == null || settings.userName == "" || settings.password == null || settings.password == "")
                            {
                                if (lang == "en") { await Application.Current.MainPage.Navigation.PushAsync(new loginpage()); }
                                else { await Application.Current.MainPage.Navigation.PushAsync(new loginpage()); }
                            }
                            else
                            {
                                // A new token is fetched with the stored credentials. This is a
                                // direct, non-awaited call.
                                settings = DrasaVel.Models.restservice.GetToken(username, pass);
                                if (settings != null)
                                {
                                    // The remember flag from the stored row is put on the new
                                    // token row before saving, so it is kept across the refresh.
                                    settings.remember = remember;
                                    db.AddorupdateToken(settings);
                                    // Retried once with the saved token. The total labels are
                                    // written only in the else branch below, not after this retry.
                                    order = await vrmodel.createordercalculationforloggeduser(order);
                                }
                                else
                                {
                                    await Navigation.PushAsync(new loginpage());
                                }
                            }
                        }
                    }
                    else
                    {
                        // The labels read the view model's calculation results, not fields of the
                        // returned order.
                        txtgrandtotal.Text = vrmodel.calculationlistforloggeduser.grand_total.ToString();
                        txtsubtotal.Text = vrmodel.calculationlistforloggeduser.total_price.ToString();
                        txtvat.Text = vrmodel.calculationlistforloggeduser.tax_amount.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the network calls, is shown as an alert; this
                // handler never shows the loader.
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Places the order after three checks that all show the same popup message: the checkbox
        /// is ticked, calculation results exist and neither total is zero.
        /// </summary>
        public async void placeorder(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    if (checkBox.IsChecked == false)
                    {
                        poptext.Text = "You have to choose payment method before place your order";
                        popup.IsVisible = true;
                    }
                    else if (vrmodel.calculationlistforloggeduser == null)
                    {
                        poptext.Text = "You have to choose payment method before place your order";
                        popup.IsVisible = true;
                    }
                    else if (vrmodel.calculationlistforloggeduser.grand_total == 0 || vrmodel.calculationlistforloggeduser.total_price == 0)
                    {
                        poptext.Text = "You have to choose payment method before place your order";
                        popup.IsVisible = true;
                    }
                    else
                    {
                        ShowLoader();
                        // Swaps the active pay button for the inactive one while the order is
                        // sent. Only a failure below swaps them back.
                        paynowinactive.IsVisible = true; paynowactive.IsVisible = false;

                        DrasaVel.Data.dbconnection db = new DrasaVel.Data.dbconnection();
                        DrasaVel.Models.ecommerce.settings settings = new DrasaVel.Models.ecommerce.settings();
                        settings = db.GetToken();
                        // The user id is refreshed from the token row just before sending, in case
                        // a re-login replaced it.
                        if (settings != null) { model.user = settings.userid; }
                        // The method last set by the checkbox or list handler goes into the order
                        // being placed.
                        model.payment_method = paymentmethod;
                        DrasaVel.Models.ecommerce.orders orderresult = new DrasaVel.Models.ecommerce.orders();
                        // The page's model is sent. The result's returnUrl decides whether the
                        // card payment page is opened, and the whole result order is passed to
                        // that page.
                        orderresult = await vrmodel.placeyourorder(model);
                        await Task.Delay(250).ContinueWith(t =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                HideLoader();
                            });
                        });
                        // Navigation to card payment happens only when returnUrl is neither null nor
                        // empty; otherwise the pay button is back.
                        if (!string.IsNullOrEmpty(orderresult.returnUrl)) { await Navigation.PushAsync(new ngeniuspaymentlink(orderresult)); }
                        else { paynowinactive.IsVisible = false; paynowactive.IsVisible = true; }

                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the loader is hidden and the active pay button is shown again, so the
                // user can retry.
                HideLoader();
                paynowinactive.IsVisible = false; paynowactive.IsVisible = true;
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Opens the edit page with a new order that takes its ids from the page's model and its
        /// shipping details from the calculation results. The local model hides the field, so
        /// this.model is used for the ids.
        /// </summary>
        public void editdetails(object sender, EventArgs e)
        {
            DrasaVel.Models.ecommerce.orders model = new DrasaVel.Models.ecommerce.orders();
            try
            {
                model.order_id = this.model.order_id;
                model.order_sid = this.model.order_sid;
                model.shipping_name = vrmodel.calculationlistforloggeduser.shipping_name;
                model.phone_number = vrmodel.calculationlistforloggeduser.phone_number;
                model.email = vrmodel.calculationlistforloggeduser.email;
                model.shipping_city = vrmodel.calculationlistforloggeduser.shipping_city;
                model.shipping_address = vrmodel.calculationlistforloggeduser.shipping_address;
                model.shipping_country = vrmodel.calculationlistforloggeduser.shipping_country;
                model.country_id = vrmodel.calculationlistforloggeduser.country_id;
                // PushAsync is not awaited, so the handler returns before navigation finishes.
                Navigation.PushAsync(new editregistereduser(model));

            }
            catch (Exception ex)
            { DisplayAlert("Error", ex.Message, "Ok"); }
        }
        /// <summary>
        /// Acts only when the box becomes checked; unchecking, including the reset in OnAppearing,
        /// does nothing.
        /// </summary>
        private async void CheckBox_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            try
            {
                if (e.IsChecked == true)
                {
                    DrasaVel.Models.restservice restservice = new DrasaVel.Models.restservice();
                    if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                    {
                        await Navigation.PushAsync(new networkerror());
                    }
                    else
                    {
                        DrasaVel.Models.ecommerce.orders order = new DrasaVel.Models.ecommerce.orders();
                        order.order_id = model.order_id;
                        order.order_sid = model.order_sid;
                        DrasaVel.Data.dbconnection db = new DrasaVel.Data.dbconnection();
                        DrasaVel.Models.ecommerce.settings settings = new DrasaVel.Models.ecommerce.settings();
                        settings = db.GetToken();
                        if (settings != null) { order.user = settings.userid; }
                        // Here the method is set to 6 with no condition, unlike the list tap
                        // handler.
                        order.payment_method = 6; paymentmethod = 6;
                        order.payment_method = 6;
                        order.shipping_name = model.shipping_name;
                        order.phone_number = model.phone_number;
                        order.email = model.email;
                        order.shipping_city = model.shipping_city;
                        order.shipping_address = model.shipping_address;
                        order.country_id = model.country_id;
                        order.shipping_country = model.shipping_country;
                        order = await vrmodel.createordercalculationforloggeduser(order);
                        if (order.errorflag == 1)
                        {
                            // From here the error path matches the list tap handler: a
                            // stored-credential re-login and one retry, or the login page when
                            // none is stored or no token comes back.
                            string lang = "en";
                            if (db != null)
                            {
                                settings = db.GetLatest();
                                var remember = settings.remember;
                                var username = settings.userName;
                                var pass = settings.password;
                                if (settings.userName == null || settings.userName == "" || settings.password == null || settings.password == "")
                                {
                                    if (lang == "en") { await Application.Current.MainPage.Navigation.PushAsync(new loginpage()); }
                                    else { await Application.Current.MainPage.Navigation.PushAsync(new loginpage()); }
                                }
                                else
                                {
                                    settings = DrasaVel.Models.restservice.GetToken(username, pass);
                                    if (settings != null)
                                    {
                                        settings.remember = remember;
                                        db.AddorupdateToken(settings);
                                        order = await vrmodel.createordercalculationforloggeduser(order);
                                    }
                                    else
                                    {
                                        await Navigation.PushAsync(new loginpage());
                                    }
                                }
                            }
                        }
                        else
                        {
                            // On success the three total labels show grand total, subtotal and tax
                            // from the view model's calculation.
                            txtgrandtotal.Text = vrmodel.calculationlistforloggeduser.grand_total.ToString();
                            txtsubtotal.Text = vrmodel.calculationlistforloggeduser.total_price.ToString();
                            txtvat.Text = vrmodel.calculationlistforloggeduser.tax_amount.ToString();
                        }

                    }

                }


            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Closes the message popup that placeorder opens.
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
            }
        }
        /// <summary>
        /// Shows the loader and waits one second; it never hides the loader itself.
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
        /// Shows the app-wide "Loading.." dialog. Exceptions are rethrown to the caller.
        /// </summary>
        public void ShowLoader()
        {
            try
            {
                // The loader is a global dialog. Every ShowLoader on this page is matched by a
                // HideLoader only on the paths that finish without an exception, and in
                // placeorder also when placing the order fails.
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Loading..", null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Hides the app-wide loading dialog, whichever page showed it.
        /// </summary>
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

        /// <summary>
        /// Builds the view for one order line. Its bindings resolve against each row's item.
        /// </summary>
        private sealed class PaymentItemTemplate
        {
            /// <summary>
            /// Passed to DataTemplate as its factory, so it runs once for each cell created and
            /// returns a new ViewCell every time.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                var grid = new Grid
                {
                    ColumnSpacing = 4,
                    Margin = new Thickness(5),
                    VerticalOptions = LayoutOptions.Center
                };
                // Three rows: an auto-sized name row and two 20-unit rows. Three columns: a
                // 70-unit image column, a 20-unit empty gap column and the rest for text.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var image = new SvgCachedImage
                {
                    HeightRequest = 70,
                    WidthRequest = 70,
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Center
                };
                // The image spans all three rows in the first column, beside the three text rows.
                Grid.SetRow(image, 0);
                Grid.SetRowSpan(image, 3);
                Grid.SetColumn(image, 0);
                // The source binds to itemmodel.img_file on the row item, through CachedImage's
                // property that SvgCachedImage inherits.
                image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("itemmodel.img_file"));
                grid.Children.Add(image);

                var nameLabel = new Label
                {
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 2);
                // The format string adds the prefix. For example, a name of "Cleaning" shows as
                // "Service Name:  Cleaning", with two spaces.
                nameLabel.SetBinding(Label.TextProperty, new Binding("itemmodel.product_name_en", stringFormat: "Service Name:  {0}"));
                // Dynamic resources let the style and text colour follow the app's current
                // resource values.
                nameLabel.SetDynamicResource(VisualElement.StyleProperty, "RegularText");
                nameLabel.SetDynamicResource(Label.TextColorProperty, "HeaderColor");
                grid.Children.Add(nameLabel);

                var codeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 12
                };
                Grid.SetRow(codeLabel, 1);
                Grid.SetColumn(codeLabel, 2);
                codeLabel.SetDynamicResource(VisualElement.StyleProperty, "BoldText");
                codeLabel.SetDynamicResource(Label.TextColorProperty, "HeaderColor");
                // The fixed prefix span and the bound span are joined in one label. The bound span
                // takes its value from the row item.
                var codeText = new FormattedString();
                codeText.Spans.Add(new Span { Text = "Service Code: " });
                var codeSpan = new Span();
                // sku_code is read from the row item itself, not from itemmodel as the name and
                // image are.
                codeSpan.SetBinding(Span.TextProperty, new Binding("sku_code"));
                codeText.Spans.Add(codeSpan);
                codeLabel.FormattedText = codeText;
                grid.Children.Add(codeLabel);

                var chargeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 13
                };
                Grid.SetRow(chargeLabel, 2);
                Grid.SetColumn(chargeLabel, 2);
                chargeLabel.SetDynamicResource(VisualElement.StyleProperty, "BoldText");
                chargeLabel.SetDynamicResource(Label.TextColorProperty, "HeaderColor");
                var chargeText = new FormattedString();
                chargeText.Spans.Add(new Span { Text = "Service charge: AED " });
                var chargeSpan = new Span();
                // For example, a total_price of 150 shows as "Service charge: AED 150".
                chargeSpan.SetBinding(Span.TextProperty, new Binding("total_price"));
                chargeText.Spans.Add(chargeSpan);
                chargeLabel.FormattedText = chargeText;
                grid.Children.Add(chargeLabel);

                // The grid becomes the cell's whole content.
                cell.View = grid;
                return cell;
            }
        }
    }
}
