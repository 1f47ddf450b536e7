/*
 * Shows a signed-in user's cart order and shipping details, recalculates the totals when a payment
 * option is chosen, and submits the order to get a payment page. OnAppearing builds the shared
 * `model` from a fresh view model's cart, its calculation data and the stored user id. The
 * checkbox and list-tap handlers send a reduced copy of `model` to
 * createordercalculationforloggeduser. They then either refresh the total labels or, when
 * errorflag is 1, try a silent re-login and call it again. placeorder checks the checkbox and the
 * totals, sends `model` with `paymentmethod` to placeyourorder, and opens ngeniuspaymentlink when
 * a returnUrl comes back.
 */
using Acr.UserDialogs;
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using DrasaVel.Views.en;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class paymentforregistereduser : ContentPage
    {
        /// <summary>
        /// Rebuilt on every appearance from a one-element array, so it holds exactly "Credit Card",
        /// the same text ListView_paymentTapped compares the tapped item against.
        /// </summary>
        public List<string> paymentmethodsList { get; set; }

        /// <summary>
        /// Replaced with a new instance in OnAppearing, so the handlers always work against the
        /// instance created at the latest appearance; the total labels are filled from its
        /// calculationlistforloggeduser right after each calculation call returns.
        /// </summary>
        checkoutforregisteredusersviewmodel vrmodel = new checkoutforregisteredusersviewmodel();
        /// <summary>
        /// After OnAppearing this holds the cart order read from vrmodel.shoppingcartitems, with
        /// user and shipping fields filled in; the handlers copy its ids and shipping fields, and
        /// placeorder sends it as the order itself.
        /// </summary>
        orders model = new orders();
        /// <summary>
        /// Starts at 6, and each assignment in this class also sets 6, so placeorder sends 6 as
        /// payment_method in every path.
        /// </summary>
        int paymentmethod = 6;

        /// <summary>
        /// Builds the order list's rows in code through PaymentItemTemplate and starts with the
        /// popup hidden and the active pay button showing. The two pay buttons are always toggled
        /// as a pair, so exactly one is visible. The alert is not awaited because a constructor
        /// cannot await.
        /// </summary>
        public paymentforregistereduser()
        {
            try
            {
                InitializeComponent();
                orderdetailList.ItemTemplate = new DataTemplate(new PaymentItemTemplate().LoadDataTemplate);
                popup.IsVisible = false;
                paynowinactive.IsVisible = false;
                paynowactive.IsVisible = true;
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Runs on every appearance, including a return from editregistereduser, so edited shipping
        /// details are read again from a new view model. When offline it opens the network error
        /// page and returns before the loader is shown, so no HideLoader is needed on that path.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }

                ShowLoader();
                // A new view model each time; `model` is then taken from its cart items, so
                // changes made by earlier handlers are not carried over.
                vrmodel = new checkoutforregisteredusersviewmodel();
                model = vrmodel.shoppingcartitems;
                dbconnection db = new dbconnection();
                settings token = new settings();
                token = db.GetToken();

                // With no stored token, model.user keeps whatever value the cart order already
                // had.
                if (token != null)
                {
                    model.user = token.userid;
                }

                // Shipping fields come from the calculation data, not the cart order; placeorder
                // later sends them as part of `model`.
                model.shipping_name = vrmodel.calculationlistforloggeduser.shipping_name;
                model.phone_number = vrmodel.calculationlistforloggeduser.phone_number;
                model.email = vrmodel.calculationlistforloggeduser.email;
                model.shipping_city = vrmodel.calculationlistforloggeduser.shipping_city;
                model.shipping_address = vrmodel.calculationlistforloggeduser.shipping_address;
                model.shipping_country = vrmodel.calculationlistforloggeduser.shipping_country;
                model.country_id = vrmodel.calculationlistforloggeduser.country_id;

                string[] payments = new string[1] {
                    "Credit Card"
                };
                // Reset on each appearance, so the user must tick the box again before placeorder
                // passes its first guard. If this raises StateChanged, CheckBox_StateChanged does
                // nothing for an unchecked state.
                checkBox.IsChecked = false;
                paymentmethodsList = new List<string>(payments);

                // A confirmed cart (is_confirmed == 1) gets an Arabic notice and a red border on
                // the shipping frame. Nothing else on the page changes for this case.
                if ((vrmodel.shoppingcartitems != null) && (vrmodel.shoppingcartitems.is_confirmed == 1))
                {
                    confirmtext.Text = "لايمكنكم تعديل او حذف طلب مؤكد. يرجى إكمال عملية الدفع حسب الطريقة التي تم اختيارها مع الطلب";
                    shippingFrame.BorderColor = Color.Red;
                }


                // The continuation runs on a thread-pool thread, so the loader is hidden through
                // BeginInvokeOnMainThread. The await ends once the hide has been queued, about 250
                // ms after the call.
                await Task.Delay(250).ContinueWith(arg => Device.BeginInvokeOnMainThread(() =>
                {
                    HideLoader();
                }));
                this.BindingContext = vrmodel;
                // Each row gets a fixed 100 units of height plus 1. For example, 3 order details
                // give 3 * 100 + 1 = 301.
                orderdetailList.HeightRequest = (vrmodel.shoppingcartitems.OrderDetailsList.Count * 100) + 1;
            }
            catch (Exception ex)
            {
                // Hides the loader that may have been shown before the failure, then reports the
                // exception message.
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        //Select payment type method 
        public async void ListView_paymentTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                restservice res = new restservice();

                // Check internet is available
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }

                // The list is filled with strings, so the tapped item converts back to the same
                // text the comparison below checks.
                var method = Convert.ToString(e.Item);
                order_details order_Details = new order_details();

                // The request carries only the order ids, the user id, the payment method and the
                // shipping fields copied from `model`.
                orders order = new orders();
                order.order_id = model.order_id;
                order.order_sid = model.order_sid;
                dbconnection db = new dbconnection();
                settings token = new settings();
                token = db.GetToken();

                if (token != null)
                {
                    order.user = token.userid;
                }


                if (method == "Credit Card")
                {
                    order.payment_method = 6;
                    paymentmethod = 6;
                }

                // Set again after the comparison, so a tap on any item sends 6.
                order.payment_method = 6;
                order.shipping_name = model.shipping_name;
                order.phone_number = model.phone_number;
                order.email = model.email;
                order.shipping_city = model.shipping_city;
                order.shipping_address = model.shipping_address;
                order.country_id = model.country_id;
                order.shipping_country = model.shipping_country;

                // The returned order replaces the request object; its errorflag decides between
                // the re-login path and the label refresh.
                order = await vrmodel.createordercalculationforloggeduser(order);

                // errorflag 1 is treated as an expired session. Stored credentials are tried for
                // a silent re-login; the login page is pushed only when that cannot be done.
                if (order.errorflag == 1)
                {
                    string lang = "ar";

                    if (db != null)
                    {
                        // Reads the latest stored settings record to get the saved user name,
                        // password and remember flag.
                        token = db.GetLatest();
                        bool remember_value = token.remember;
                        string username = token.userName;
                        string password = token.password;
                        // A null or empty user name or password makes a silent re-login
                        // impossible, so the login page is pushed on the application's main page
                        // navigation.
                        if (token.userName == null || token.userName == "" || token.password == null || token.password == "")
                        {
                            if (lang == "en")
                            {
                                await Application.Current.MainPage.Navigation.PushAsync(new Views.en.loginpage());
                            }
                            else
                            {
                                await Application.Current.MainPage.Navigation.PushAsync(new loginpage());
                            }
                        }
                        else
                        {
                            // Exchanges the stored credentials for a new token. The old remember
                            // flag is copied onto it before saving, so the user's stored choice
                            // survives the update. The calculation is then requested once more
                            // with the same order object.
                            token = restservice.GetToken(username, password);
                            if (token != null)
                            {
                                token.remember = remember_value;
                                db.AddorupdateToken(token);
                                order = await vrmodel.createordercalculationforloggeduser(order);
                            }
                            else
                            {
                                // A failed credential exchange pushes the login page on this
                                // page's own navigation stack.
                                await Navigation.PushAsync(new loginpage());
                            }
                        }
                    }

                }
                else
                {
                    // The labels are filled from the view model's calculation data, not from the
                    // returned order.
                    txtgrandtotal.Text = vrmodel.calculationlistforloggeduser.grand_total.ToString();
                    txtsubtotal.Text = vrmodel.calculationlistforloggeduser.total_price.ToString();
                    txtvat.Text = vrmodel.calculationlistforloggeduser.tax_amount.ToString();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Validates, submits the order and hands the result to the payment page. Each guard shows
        /// the same popup and returns before the loader or the button swap, so nothing needs to be
        /// undone on those paths.
        /// </summary>
        public async void placeorder(object sender, EventArgs e)
        {
            try
            {
                // Check internet is available
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    if (checkBox.IsChecked == false)
                    {
                        poptext.Text = "اختيار طريقة الدفع";
                        popup.IsVisible = true;
                        return;
                    }

                    // Covers a page where no calculation has been loaded; the zero check below
                    // would otherwise dereference null.
                    if (vrmodel.calculationlistforloggeduser == null)
                    {
                        poptext.Text = "اختيار طريقة الدفع";
                        popup.IsVisible = true;
                        return;
                    }

                    // Blocks an order whose grand total or subtotal is zero. For example, a
                    // grand_total of 0.00 opens the popup even if total_price is non-zero. Decimal
                    // equality ignores scale, so 0 and 0.00M compare equal.
                    if (vrmodel.calculationlistforloggeduser.grand_total == 0.00M || vrmodel.calculationlistforloggeduser.total_price == 0.00M)
                    {
                        poptext.Text = "اختيار طريقة الدفع";
                        popup.IsVisible = true;
                        return;
                    }

                    ShowLoader();
                    // Shows the inactive button while the request runs, so the user cannot submit
                    // again until the result or an error restores the active one.
                    paynowinactive.IsVisible = true;
                    paynowactive.IsVisible = false;
                    dbconnection db = new dbconnection();
                    settings token = new settings();
                    token = db.GetToken();

                    if (token != null)
                    {
                        // The user id is refreshed from the stored token right before submitting,
                        // since it may have changed through a re-login in another handler.
                        model.user = token.userid;
                    }

                    model.payment_method = paymentmethod;
                    orders orderresult = new orders();
                    // Sends the whole `model`, including the shipping fields copied in OnAppearing
                    // and the payment method set above.
                    orderresult = await vrmodel.placeyourorder(model);

                    await Task.Delay(250).ContinueWith(arg => Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();
                    }));

                    // The provider page opens only when the server returned a non-empty returnUrl.
                    // When it is empty, the user stays here with no message and the pay button back.
                    if (!string.IsNullOrEmpty(orderresult.returnUrl))
                    {
                        // The returned order, with its returnUrl, is passed to the Arabic payment
                        // link page.
                        await Navigation.PushAsync(new Views.ar.ngeniuspaymentlink(orderresult));
                    }
                    else
                    {
                        paynowinactive.IsVisible = false;
                        paynowactive.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Restores the loader and the button pair to their idle state before showing the
                // error, so the user can try again.
                HideLoader();
                paynowinactive.IsVisible = false;
                paynowactive.IsVisible = true;
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Builds an order from the current ids and the calculation data's shipping fields and
        /// opens the edit page with it. On return, OnAppearing reloads everything from a new view
        /// model. A missing calculation list fails on the first shipping field and ends in the
        /// alert.
        /// </summary>
        public void editdetails(object sender, EventArgs e)
        {
            orders order = new orders();
            try
            {
                order.order_id = model.order_id;
                order.order_sid = model.order_sid;
                order.shipping_name = vrmodel.calculationlistforloggeduser.shipping_name;
                order.phone_number = vrmodel.calculationlistforloggeduser.phone_number;
                order.email = vrmodel.calculationlistforloggeduser.email;
                order.shipping_city = vrmodel.calculationlistforloggeduser.shipping_city;
                order.shipping_address = vrmodel.calculationlistforloggeduser.shipping_address;
                order.shipping_country = vrmodel.calculationlistforloggeduser.shipping_country;
                order.country_id = vrmodel.calculationlistforloggeduser.country_id;

                Navigation.PushAsync(new editregistereduser(order));
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Recalculates totals when the box becomes checked, with the same request, re-login and
        /// label-refresh steps as ListView_paymentTapped. placeorder requires the box to be
        /// checked.
        /// </summary>
        private async void CheckBox_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            try
            {
                // A null (indeterminate) state or an unchecked state does nothing, so unticking
                // leaves the labels showing the last calculation.
                if (e.IsChecked.HasValue)
                {
                    if (e.IsChecked.Value == true)
                    {
                        restservice res = new restservice();

                        // Check internet is available
                        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                        {
                            await Navigation.PushAsync(new networkerror());
                            return;
                        }

                        order_details order_Details = new order_details();
                        orders order = new orders();
                        order.order_id = model.order_id;
                        order.order_sid = model.order_sid;
                        dbconnection db = new dbconnection();
                        settings token = new settings();
                        token = db.GetToken();

                        if (token != null)
                        {
                            order.user = token.userid;
                        }
                        // The checkbox always selects payment method 6, and the field is updated
                        // so placeorder sends the same value.
                        order.payment_method = 6;
                        paymentmethod = 6;
                        order.payment_method = 6;
                        order.shipping_name = model.shipping_name;
                        order.phone_number = model.phone_number;
                        order.email = model.email;
                        order.shipping_city = model.shipping_city;
                        order.shipping_address = model.shipping_address;
                        order.country_id = model.country_id;
                        order.shipping_country = model.shipping_country;

                        order = await vrmodel.createordercalculationforloggeduser(order);

                        // errorflag 1 takes the same silent re-login path as the list tap handler;
                        // otherwise the three total labels are refreshed.
                        if (order.errorflag == 1)
                        {
                            string lang = "ar";

                            if (db != null)
                            {
                                token = db.GetLatest();
                                bool remember_value = token.remember;
                                string username = token.userName;
                                string password = token.password;
                                if (token.userName == null || token.userName == "" || token.password == null || token.password == "")
                                {
                                    if (lang == "en")
                                    {
                                        await Application.Current.MainPage.Navigation.PushAsync(new Views.en.loginpage());
                                    }
                                    else
                                    {
                                        await Application.Current.MainPage.Navigation.PushAsync(new loginpage());
                                    }
                                }
                                else
                                {
                                    token = restservice.GetToken(username, password);
                                    if (token != null)
                                    {
                                        token.remember = remember_value;
                                        db.AddorupdateToken(token);
                                        // Repeats the calculation with the request object returned
                                        // by the failed call, after the new token has been saved.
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
        /// Closes the popup opened by placeorder's guards; the user then fixes the input and taps
        /// pay again.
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
        /// Shows the loading dialog and then waits one second; nothing in this method hides it.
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
        /// Shows the Acr.UserDialogs loading dialog with an Arabic caption. Each caller in this
        /// class pairs it with HideLoader after its awaited work or in its catch block.
        /// </summary>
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
        /// Closes the loading dialog opened by ShowLoader.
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
        private sealed partial class PaymentItemTemplate
        {
            /// <summary>
            /// Searched in array order by FindResource; when null, lookup goes straight to the
            /// application resources.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Builds one row cell: a three-row, three-column grid with an auto-height name row and
            /// two 20-unit rows for code and price. The 70-unit first column holds the image, a
            /// 20-unit column separates it from the text, and the star column takes the rest.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var viewCell = new ViewCell();

                var grid = new Grid
                {
                    ColumnSpacing = 4.0d,
                    Margin = new Thickness(5.0d),
                    VerticalOptions = LayoutOptions.Center
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var image = new SvgCachedImage
                {
                    HeightRequest = 70.0d,
                    WidthRequest = 70.0d,
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(image, 0);
                // The image spans all three rows so it sits beside the name, code and price.
                Grid.SetRowSpan(image, 3);
                Grid.SetColumn(image, 0);
                // Bindings resolve against each row's item. The image and name read through its
                // itemmodel, while sku_code and total_price are read from the item itself.
                image.SetBinding(CachedImage.SourceProperty, new Binding("itemmodel.img_file"));
                grid.Children.Add(image);

                var nameLabel = new Label();
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 2);
                nameLabel.SetBinding(Label.TextProperty, new Binding("itemmodel.product_name_ar"));
                nameLabel.FontSize = 15;
                nameLabel.HorizontalOptions = LayoutOptions.Start;
                nameLabel.VerticalOptions = LayoutOptions.Center;
                // If a key is missing, FindResource returns null. The Style cast then gives a null
                // style, but unboxing null to Color throws, so the HeaderColor key must be found.
                nameLabel.Style = (Style)FindResource("RegularArabicText");
                nameLabel.TextColor = (Color)FindResource("HeaderColor");
                nameLabel.VerticalTextAlignment = TextAlignment.Center;
                grid.Children.Add(nameLabel);

                var codeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(codeLabel, 1);
                Grid.SetColumn(codeLabel, 2);
                codeLabel.FontSize = 12;
                codeLabel.Style = (Style)FindResource("RegularArabicText");
                codeLabel.TextColor = (Color)FindResource("HeaderColor");
                // A fixed Arabic prefix span is followed by a span bound to sku_code; only the
                // bound span changes from row to row.
                var codeText = new FormattedString();
                codeText.Spans.Add(new Span { Text = "رمز الخدمة: " });
                var codeSpan = new Span();
                codeSpan.SetBinding(Span.TextProperty, new Binding("sku_code"));
                codeText.Spans.Add(codeSpan);
                codeLabel.FormattedText = codeText;
                grid.Children.Add(codeLabel);

                var priceLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(priceLabel, 2);
                Grid.SetColumn(priceLabel, 2);
                priceLabel.FontSize = 13;
                priceLabel.Style = (Style)FindResource("RegularArabicText");
                priceLabel.TextColor = (Color)FindResource("HeaderColor");
                var priceText = new FormattedString();
                // The price line is a fixed prefix, the bound total_price and a fixed currency
                // suffix, combined in one FormattedString.
                priceText.Spans.Add(new Span { Text = "تكلفة الخدمة" });
                var priceSpan = new Span();
                priceSpan.SetBinding(Span.TextProperty, new Binding("total_price"));
                priceText.Spans.Add(priceSpan);
                priceText.Spans.Add(new Span { Text = " درهم إماراتي" });
                priceLabel.FormattedText = priceText;
                grid.Children.Add(priceLabel);

                viewCell.View = grid;
                return viewCell;
            }

            /// <summary>
            /// Returns the first match from the Resources of the VisualElement entries in
            /// parentValues, checked in array order. It then falls back to the application
            /// resources and returns null when neither has the key.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                return null;
            }
        }
    }
}
