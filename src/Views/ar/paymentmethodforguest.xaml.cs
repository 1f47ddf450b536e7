/*
 * Runs the Arabic payment step of guest checkout: the page takes an order, shows its line items
 * and totals, and submits the order for card payment. Each time the page appears, it hands the
 * order to a checkout view model, makes that view model the binding context and clears the payment
 * checkbox. Ticking the checkbox has the view model recalculate the order with payment method 6
 * and stores the result in the model field. placeorder then sends that field and opens the
 * payment-link page when the server returns a link. A shared popup reports a missing selection or
 * zero totals, and a loader dialog covers the server calls.
 */
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;
using Syncfusion.ListView.XForms;
using System.Threading.Tasks;
using Acr.UserDialogs;


namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class paymentmethodforguest : ContentPage
    {
        
        /// <summary>
        /// Filled with a single entry each time OnAppearing runs.
        /// </summary>
        public List<string> paymentmethodsList { get; set; }
        /// <summary>
        /// Holds the order passed to the constructor until CheckBox_StateChanged replaces it with
        /// the recalculated order; placeorder submits whatever it holds.
        /// </summary>
        orders model = new orders();
        /// <summary>
        /// Remembers the payment method code so it can be written back onto the order the
        /// calculation call returns.
        /// </summary>
        int paymentmethod;
        /// <summary>
        /// One view model per page instance; it is the binding context and the source of the totals
        /// and shipping fields read below.
        /// </summary>
        checkoutforguestviewmodel vmguestmodel = new checkoutforguestviewmodel();

       
        /// <summary>
        /// Builds the page around the given order and sets the starting UI state: popup hidden and
        /// the active pay button shown. The catch cannot await DisplayAlert because a constructor
        /// cannot be async.
        /// </summary>
        public paymentmethodforguest( orders order)
        {
            try
            {
                InitializeComponent();
                // The row layout is built in code by the DataTemplate property at the end of this
                // class.
                orderdetailList.ItemTemplate = DataTemplate;
                this.popup.IsVisible = false;
                this.paynowinactive.IsVisible = false;
                this.paynowactive.IsVisible = true;
                model = order;


            }
            catch (Exception ex)
            {

                DisplayAlert("Error", ex.Message, "Ok");
            }
        } 
        /// <summary>
        /// Runs every time the page comes into view, including returns from pages pushed by this
        /// one. Because it clears the checkbox each time, the user must tick it again, which
        /// repeats the order calculation before placeorder will submit.
        /// </summary>
        protected  override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                //check internet connection
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // Returns before ShowLoader, so no loader is left open behind the
                    // network-error page.
                    await Navigation.PushAsync(new Views.ar.networkerror());
                    return;
                }
                ShowLoader();
                // After a recalculation, model is the returned order, so on a later appearance the
                // view model gets that order back rather than the one passed to the constructor.
                vmguestmodel.calculationlistforguest = model;
                string[] paymentmethodsarray = { "Credit Card" };
                this.checkBox.IsChecked = false;
                paymentmethodsList = new List<string>(paymentmethodsarray);
                if (vmguestmodel.shoppingcartitems!=null)
                {
                    // A confirmed cart swaps in a warning text and a red frame border; the other
                    // controls stay as they are.
                    if (vmguestmodel.shoppingcartitems.is_confirmed==1)
                    {
                        this.confirmtext.Text = "لايمكنكم تعديل او حذف طلب مؤكد. يرجى إكمال عملية الدفع حسب الطريقة التي تم اختيارها مع الطلب";
                        this.shippingFrame.BorderColor = Color.Red;
                    }
                }
                // The continuation runs off the UI thread, so the hide is sent to the main thread.
                // BeginInvokeOnMainThread only queues it, so the await does not wait for the
                // loader to close.
                await Task.Delay(250).ContinueWith(_ =>  Device.BeginInvokeOnMainThread(() =>
                  {
                      this.HideLoader();
                  }));

                BindingContext = (vmguestmodel);
              // Gives each order row 100 units of height plus 1; for example, 3 items give a list
              // height of 301.
              orderdetailList.HeightRequest = (vmguestmodel.shoppingcartitems.OrderDetailsList.Count * 100)+1;
            }
            catch (Exception e)
            {
                await DisplayAlert("Error", e.Message, "Ok");
            }
        }



        
        /// <summary>
        /// Submits the order after three checks, each of which shows the same select-payment-method
        /// popup and stops: the checkbox must be ticked, the view model must exist, and neither the
        /// grand total nor the subtotal may be zero. Because OnAppearing clears the box, model is
        /// normally the order recalculated when the box was last ticked.
        /// </summary>
        public async void placeorder(Object sender, EventArgs e)
        {
            try
            {
                // network connection check
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new Views.ar.networkerror());
                    return;
                }
                if (checkBox.IsChecked == false)
                {
                    this.poptext.Text = "اختيار طريقة الدفع";
                    this.popup.IsVisible = true;
                    return;
                }
                if (vmguestmodel == null)
                {
                    this.poptext.Text = "اختيار طريقة الدفع";
                    this.popup.IsVisible = true;
                    return;
                }
                if (vmguestmodel.calculationlistforguest.grand_total == 0.00M || vmguestmodel.calculationlistforguest.total_price ==0.00M)
                {
                    this.poptext.Text = "اختيار طريقة الدفع";
                    this.popup.IsVisible = true;
                    return;
                }
                ShowLoader();
                // Shows the inactive pay button in place of the active one while the request runs.
                // Every path below switches them back, except the one that goes on to the
                // payment-link page.
                this.paynowinactive.IsVisible = true;
                this.paynowactive.IsVisible = false;



                DrasaVel.Data.dbconnection db = new DrasaVel.Data.dbconnection();
                DrasaVel.Models.ecommerce.settings token = new DrasaVel.Models.ecommerce.settings();
                // If a token is stored in the local database, its userid is copied onto the order;
                // with no token, model.user stays as it was.
                token = db.GetToken();
                if (token != null)
                {
                    model.user = token.userid;
                }
                orders orderresult = new orders();
                orderresult = await vmguestmodel.placeyourorder(model);

                await Task.Delay(250).ContinueWith(_ => Device.BeginInvokeOnMainThread(() =>
                {
                    this.HideLoader();
                }));
                // The card-payment page opens only when the server returns a payment link.
                // Otherwise the page stays where it is after the loader closes, with the pay button back.
                if (!string.IsNullOrEmpty(orderresult.returnUrl))
                {
                   
                    // The whole returned order, link included, is passed to the payment page.
                    await Navigation.PushAsync(new Views.ar.ngeniuspaymentlink(orderresult));

                }
                else
                {
                    this.paynowinactive.IsVisible = false;
                    this.paynowactive.IsVisible = true;
                }

            }
            catch (Exception ex)
            {
                // Restores the loader and both buttons to their idle state before showing the
                // error, so the user can try again.
                this.HideLoader();
                this.paynowinactive.IsVisible = false;
                this.paynowactive.IsVisible = true;
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Copies the view model's order ids, contact fields and shipping fields into a new order
        /// and opens the guest-details editor with it. The payment method and guest_user_id are not
        /// among the copied fields. PushAsync is not awaited, so only errors raised before it
        /// yields reach the catch.
        /// </summary>
        public void EditDetails(Object sender, EventArgs e)
        {
            orders order = new orders();

            try
            {
                order.order_id = vmguestmodel.calculationlistforguest.order_id;
                order.order_sid = vmguestmodel.calculationlistforguest.order_sid;
                order.shipping_name = vmguestmodel.calculationlistforguest.shipping_name;
                order.phone_number = vmguestmodel.calculationlistforguest.phone_number;
                order.email = vmguestmodel.calculationlistforguest.email;
                order.shipping_city = vmguestmodel.calculationlistforguest.shipping_city;
                order.shipping_address = vmguestmodel.calculationlistforguest.shipping_address;
                order.shipping_country = vmguestmodel.calculationlistforguest.shipping_country;
                order.country_id = vmguestmodel.calculationlistforguest.country_id;
                Navigation.PushAsync(new Views.ar.editguestuser(order));
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        private async void CheckBox_StateChanged(object sender, StateChangedEventArgs e)
        {
            try
            {
                // The checkbox state can be null when it is indeterminate. Unticking does nothing,
                // so model keeps the last calculated order, but placeorder will refuse it while
                // the box is clear.
                if (e.IsChecked.HasValue)
                {
                    if (e.IsChecked.Value)
                    {
                        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                        {
                            await Navigation.PushAsync(new Views.ar.networkerror());

                            return;

                        }

                        // The request order carries the view model's ids, guest id, contact and
                        // shipping fields, plus payment method code 6.
                        orders order = new orders();
                    
                        order.order_id = vmguestmodel.calculationlistforguest.order_id;
                        order.order_sid = vmguestmodel.calculationlistforguest.order_sid;
                        order.shipping_name = vmguestmodel.calculationlistforguest.shipping_name;

                        order.guest_user_id = vmguestmodel.calculationlistforguest.guest_user_id;
                        order.phone_number = vmguestmodel.calculationlistforguest.phone_number;
                        order.email = vmguestmodel.calculationlistforguest.email;
                        order.shipping_city = vmguestmodel.calculationlistforguest.shipping_city;
                        order.shipping_address = vmguestmodel.calculationlistforguest.shipping_address;
                        order.payment_method = 6;
                        paymentmethod = 6;
                        order.shipping_country = vmguestmodel.calculationlistforguest.shipping_country;
                        order.country_id = vmguestmodel.calculationlistforguest.country_id;

                         order = await vmguestmodel.createordercalculationforguest(order);
                        // The code is set again on the returned order so it is present whatever
                        // the calculation call sends back.
                        order.payment_method = paymentmethod;
                        // placeorder submits the recalculated order with its payment method.
                        model = order;
                        // The labels read from the view model's calculationlistforguest rather
                        // than from the returned order. A null text field throws at ToString, and
                        // the catch shows the error.
                        this.txtgrandtotal.Text = vmguestmodel.calculationlistforguest.grand_total.ToString();
                        this.txtsubtotal.Text = vmguestmodel.calculationlistforguest.total_price.ToString();
                        this.txtvat.Text = vmguestmodel.calculationlistforguest.tax_amount.ToString();
                        this.txtname.Text = vmguestmodel.calculationlistforguest.shipping_name.ToString();
                        this.txtaddress.Text = vmguestmodel.calculationlistforguest.shipping_address.ToString();
                        this.txtcity.Text = vmguestmodel.calculationlistforguest.shipping_city.ToString();
                        this.txtemail.Text = vmguestmodel.calculationlistforguest.email.ToString();
                        this.txtphone.Text = vmguestmodel.calculationlistforguest.phone_number.ToString();
                        this.txtcountry.Text = vmguestmodel.calculationlistforguest.shipping_country.ToString();

                    }

                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

      

        /// <summary>
        /// Closes the shared popup that placeorder opens for each failed check.
        /// </summary>
        public async void PopUpOkButton(Object sender, EventArgs e)
        {
            try
            {
                this.popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Shows the loader and waits one second but never hides it, so a caller must call
        /// HideLoader afterwards.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                this.ShowLoader();
                await Task.Delay(1000);
                
            }
            catch (Exception e)
            {
                throw e;
            }
        }
       
        /// <summary>
        /// Opens the Acr.UserDialogs loading dialog with an Arabic caption. It stays open until
        /// HideLoader runs.
        /// </summary>
        public void ShowLoader()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("تحميل البيانات");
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
        /// <summary>
        /// Returning true marks the hardware back press as handled, so it does not leave this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// used to retrieve the content of each item in the order list 
        /// </summary>
        public DataTemplate DataTemplate
        {
            get
            {
                // Each row is a grid of three rows (auto, 20, 20) and three columns (70, 20,
                // star): the image fills column 0 across all rows, column 1 stays empty as a gap,
                // and column 2 stacks the name, service code and price. Binding paths resolve
                // against each row's item.
                return new DataTemplate(() =>
                {
                    var grid = new Grid
                    {
                        ColumnSpacing = 4,
                        Margin = new Thickness(5),
                        VerticalOptions = LayoutOptions.Center,
                        RowDefinitions =
                        {
                            new RowDefinition {Height = GridLength.Auto},
                            new RowDefinition {Height = 20},
                            new RowDefinition {Height = 20}


                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition {Width = 70},
                            new ColumnDefinition {Width = 20},
                            new ColumnDefinition {Width = GridLength.Star},

                        }
                    };
                    var img = new FFImageLoading.Svg.Forms.SvgCachedImage
                    {
                        HeightRequest = 70,
                        WidthRequest = 70,
                        Aspect = Aspect.Fill,
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Center
                    };
                    img.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "itemmodel.img_file");
                    grid.Children.Add(img, 0, 0);
                    // The image spans all three rows, so the text lines sit beside it rather than
                    // under it.
                    Grid.SetRowSpan(img, 3);
                    Grid.SetColumn(img, 0);
                    var nameLabel = new Label
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 15,
                        Style = (Style)Application.Current.Resources["RegularArabicText"],

                        TextColor = (Color)Application.Current.Resources["HeaderColor"],

                        VerticalTextAlignment = TextAlignment.Center
                    };
                    nameLabel.SetBinding(Label.TextProperty, "itemmodel.product_name_ar");
                    grid.Children.Add(nameLabel, 2, 0);

                    var codeLabel = new Label
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 12,
                        Style = (Style)Application.Current.Resources["RegularArabicText"],

                        TextColor = (Color)Application.Current.Resources["HeaderColor"],

                        FormattedText = new FormattedString
                        {
                            Spans =
                            {
                                new Span {Text="رمز الخدمة: " },
                                new Span{}.initBinding("sku_code")
                            }
                        }
                    };

                    grid.Children.Add(codeLabel, 2, 1);


                    var priceLabel = new Label
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 13,
                        Style = (Style)Application.Current.Resources["RegularArabicText"],

                        TextColor = (Color)Application.Current.Resources["HeaderColor"],

                        FormattedText = new FormattedString
                        {
                            Spans =
                            {
                                new Span {Text="تكلفة الخدمة"},
                                new Span{}.initBinding("total_price"),
                                new Span {Text=" درهم إماراتي"}
                            }
                        }
                    };
                    grid.Children.Add(priceLabel, 2, 2);
                    return new ViewCell { View = grid };
                });
            }
        }
    }

    /// <summary>
    /// Gives Span a chainable binding helper so that spans can be created and bound inside
    /// collection initializers.
    /// </summary>
    static class SpanBindingExtensions
    {
        // The Span.initBinding(path) helper the row template uses: binds the span's text to path.
        public static Span initBinding(this Span span, string path)
        {
            span.SetBinding(Span.TextProperty, path);
            // Returning the same span lets creation and binding happen in one expression, as the
            // Spans initializers above need.
            return span;
        }
    }
}
