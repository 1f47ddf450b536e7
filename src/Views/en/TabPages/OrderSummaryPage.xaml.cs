/*
 * Shows the signed-in user's cart as an order summary, with one list card per order line, sub and
 * grand totals, and a checkout button that is active only when there are items. The page builds
 * its whole UI in code through InitializeComponent and LoadDataTemplate, then loads a fresh
 * ordersummaryviewmodel on every OnAppearing and binds it as the BindingContext. OnAppearing sends
 * the item count over MessagingCenter, and the handler registered in Subscribe turns it into the
 * list height. Card taps pass the bound order_details item through the tap recognizer's
 * CommandParameter to viewmore (request popup) or Deletefromcart (server delete, then navigation).
 * Checkout chooses the next page from the stored token and, for Google users, from the remote
 * profile.
 */
using Acr.UserDialogs;
using DrasaVel.Data;
using Syncfusion.DataSource.Helper;
using Syncfusion.DataSource;
using System;
using System.Net;
using Xamarin.Essentials;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using System.Threading.Tasks;
using System.Net.Http;
using Xamarin.Forms.Internals;
using System.Security.Cryptography;
using DrasaVel.ViewModel;
using DrasaVel.Controls;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;

namespace DrasaVel.Views.en.TabPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\en\\TabPages\\OrderSummaryPage.xaml")]
    public partial class OrderSummaryPage : ContentPage
    {
        /// <summary>
        /// Replaced on every OnAppearing and only then assigned to BindingContext, so bindings show
        /// the newest data once the method finishes.
        /// </summary>
        public ordersummaryviewmodel model;
        /// <summary>
        /// Overlay grids and labels are created in InitializeComponent; each stays null until that
        /// method has run.
        /// </summary>
        private Grid popup;
        private Label poptext;
        private Grid popuprequest;
        private Label poptextresquest;
        private SvgCachedImage disable;
        private SvgCachedImage enable;
        private Frame msgframe;
        private Label confirmtext;
        private Label ordercounttxtlbl;
        private Label viewordertxtlbl;
        private Label subtotaltxtlbl;
        private Label grandtotaltxtlbl;
        /// <summary>
        /// Grid wrapping the "select any services" caption; it shares row 3 of the order grid with
        /// orderList.
        /// </summary>
        private Grid servicecontinuelbl;
        /// <summary>
        /// Its HeightRequest is set from the MessagingCenter handler, not by the list itself.
        /// </summary>
        private SfListView orderList;
        /// <summary>
        /// The UI fields are created inside InitializeComponent, so the visibility resets below
        /// must come after it or they would dereference null.
        /// </summary>
        public OrderSummaryPage()
        {
            try
            {
                InitializeComponent();
                popup.IsVisible = false;
                disable.IsVisible = false;
                enable.IsVisible = false;
                msgframe.IsVisible = false;
                confirmtext.IsVisible = false;
                // Registers once per page instance, so each pushed copy of this page has its own
                // height handler.
                Subscribe();
            }
            catch (Exception e)
            {
                // Not awaited, because a constructor cannot await; the alert is queued and
                // construction ends.
                DisplayAlert("Error", e.Message, "Ok");
            }
        }
        /// <summary>
        /// With no internet the network error page is pushed and nothing is loaded or bound. Any
        /// exception later in the method hides the loader and shows only the disabled checkout
        /// image, leaving the old BindingContext in place.
        /// </summary>
        protected async override void OnAppearing()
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
                // Creating the view model is where the cart data comes from; the code below reads
                // model.shoppingcartitems right after it.
                model = new ordersummaryviewmodel();
                // Awaiting the ContinueWith waits only until HideLoader has been posted to the
                // main thread, so the loader may close just after the labels below change.
                await System.Threading.Tasks.Task.Delay(250).ContinueWith(t =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();
                    });
                });
                ordercounttxtlbl.IsVisible = true;
                viewordertxtlbl.IsVisible = true;
                if (model.shoppingcartitems != null)
                {
                    // A value of 1 shows the yellow banner with the locked-order message; any
                    // other value hides it.
                    if (model.shoppingcartitems.is_confirmed == 1)
                    {
                        msgframe.IsVisible = true;
                        confirmtext.IsVisible = true;
                        confirmtext.Text = "You cannot update or delete a confirmed order. Please complete the payment process as selected";
                    }
                    else
                    {
                        msgframe.IsVisible = false;
                        confirmtext.IsVisible = false;
                    }
                }
                if (model.shoppingcartitems != null)
                {
                    // The string copies feed the bindings shoppingcartitems.total_price_str and
                    // total_price_strlist, which show the prices after an "AED" prefix.
                    model.shoppingcartitems.total_price_str = Convert.ToString(model.shoppingcartitems.total_price);
                    if (model.shoppingcartitems.OrderDetailsList != null && model.shoppingcartitems.OrderDetailsList.Count > 0)
                    {
                        for (int i = 0; i < model.shoppingcartitems.OrderDetailsList.Count; i++)
                        {
                            model.shoppingcartitems.OrderDetailsList[i].total_price_strlist = Convert.ToString(model.shoppingcartitems.OrderDetailsList[i].total_price);
                            if (model.shoppingcartitems.OrderDetailsList[i].requestlist != null && model.shoppingcartitems.OrderDetailsList[i].requestlist.Count > 0)
                            {
                                // Each entry overwrites the same field, so after the loop
                                // itemmodel holds the last request description and, below, the
                                // last image file of the list.
                                foreach (var item in model.shoppingcartitems.OrderDetailsList[i].requestlist)
                                {
                                    model.shoppingcartitems.OrderDetailsList[i].itemmodel.request_description = item;
                                }
                            }
                            if (model.shoppingcartitems.OrderDetailsList[i].ImageFileList != null && model.shoppingcartitems.OrderDetailsList[i].ImageFileList.Count > 0)
                            {
                                foreach (var item in model.shoppingcartitems.OrderDetailsList[i].ImageFileList)
                                {
                                    model.shoppingcartitems.OrderDetailsList[i].itemmodel.img_file = item;
                                }
                            }
                        }
                    }
                }
                // Stays 0 when the cart or its detail list is null, which takes the empty-cart
                // branch.
                int count = 0;
                if (model.shoppingcartitems != null && model.shoppingcartitems.OrderDetailsList != null)
                {
                    count = model.shoppingcartitems.OrderDetailsList.Count;
                }
                // The three branches differ only in wording and visibility: count 1 gives "1
                // order", count 0 gives "0 orders", and count 3 gives "3 orders". Every non-zero
                // count shows the active checkout image and the list.
                if (count == 1)
                {
                    model.OrdersCountText = count.ToString() + " order";
                    disable.IsVisible = false;
                    enable.IsVisible = true;
                    model.IsListDataAvailable = true;
                    grandtotaltxtlbl.IsVisible = true;
                    subtotaltxtlbl.IsVisible = true;
                    servicecontinuelbl.IsVisible = true;
                }
                else if (count == 0)
                {
                    // The empty branch shows the disabled checkout image, which has no tap
                    // handler, and hides the list through IsListDataAvailable.
                    model.OrdersSubTotalText = "0";
                    model.OrdersCountText = count.ToString() + " orders";
                    disable.IsVisible = true;
                    enable.IsVisible = false;
                    model.IsListDataAvailable = false;
                }
                else
                {
                    disable.IsVisible = false;
                    enable.IsVisible = true;
                    model.IsListDataAvailable = true;
                    model.OrdersCountText = count.ToString() + " orders";
                    grandtotaltxtlbl.IsVisible = true;
                    subtotaltxtlbl.IsVisible = true;
                    servicecontinuelbl.IsVisible = true;
                }
                // Every page subscribed to "OrderListHeight" receives this, including earlier
                // instances still on the navigation stack.
                Xamarin.Forms.MessagingCenter.Send(count.ToString(), "OrderListHeight");

                // Set last, so all the string fields and flags computed above are already in the
                // model when bindings first read them.
                BindingContext = model;
            }
            catch (Exception e)
            {
                HideLoader();
                disable.IsVisible = true;
                enable.IsVisible = false;

            }
        }
        /// <summary>
        /// The message body is the order count as text. The handler turns it into a pixel height,
        /// so the list grows with the number of cards.
        /// </summary>
        void Subscribe()
        {
            try
            {
                MessagingCenter
                     .Subscribe<string>(this, "OrderListHeight", (sender) =>
                     {
                         // Each order gets 200 units plus one, so 3 orders give 3 * 200 + 1 = 601.
                         // A non-numeric string would make Convert.ToInt32 throw inside the
                         // handler, outside this try block.
                         orderList.HeightRequest = Convert.ToInt32(sender) * 200 + 1;
                     });
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "Ok");
            }
        }
        /// <summary>
        /// Wired to the Remove frame in each list card. The sender must be a Frame whose first
        /// gesture recognizer is the TapGestureRecognizer carrying the bound order_details item.
        /// </summary>
        public async void Deletefromcart(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }

                // Reads the item from the CommandParameter that LoadDataTemplate binds with ".";
                // adding another recognizer ahead of the tap would break this cast.
                var cartitem = ((TapGestureRecognizer)(sender as Frame).GestureRecognizers[0])
                           .CommandParameter as Models.ecommerce.order_details;

                // The stored token supplies the user id sent with the delete; with no token the
                // item goes out with its existing user value.
                dbconnection db = new dbconnection();
                settings token = db.GetToken();
                order_details model = new order_details();
                model.id = cartitem.id;
                model = cartitem;
                if (token != null)
                    model.user = token.userid;

                restservice rs = new restservice();
                // A true result sends the user home. Any other result is treated as the order
                // being confirmed: a fresh summary page is pushed on top with the popup shown.
                if (await rs.deletefromcart(model) == true)
                {
                    await Navigation.PushAsync(new HomeView());
                }
                else
                {
                    // The new page's fields exist because its constructor ran InitializeComponent,
                    // so its popup text and visibility can be set before it is pushed; its
                    // OnAppearing then reloads the cart.
                    var page = new OrderSummaryPage();
                    page.poptext.Text = "You cannot delete Confirmed Order";
                    page.popup.IsVisible = true;
                    await Navigation.PushAsync(page);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
                HideLoader();
            }
        }
        /// <summary>
        /// Tap handler of the active checkout image. Navigation calls here are not awaited, so the
        /// method returns before each page is shown, and a null database token leads to no
        /// navigation.
        /// </summary>
        public void checkout(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                    return;
                }
                dbconnection db = new dbconnection();
                Models.ecommerce.settings token = new settings();
                if (db != null)
                {
                    token = db.GetToken();
                    if (token != null)
                    { 
                        // A missing or empty access token means the user is not logged in, so the
                        // login choice page is opened instead of payment.
                        if (token.access_token == null || token.access_token == "")
                        {
                            Navigation.PushAsync(new chooselogin());
                        }
                        else if (token.is_google_user == true)
                        {
                            restservice rs = new restservice();
                            // Google users go to payment only when the remote profile reports
                            // is_data_completed equal to 1; otherwise they are sent to complete
                            // their profile first.
                            if (rs.Getprofiledetails().is_data_completed == 1)
                            {
                                Navigation.PushAsync(new paymentforregistereduser());
                            }
                            else
                            {
                                Navigation.PushAsync(new editprofile());
                            }
                        }
                        else
                        {
                            // Non-Google users with a token go straight to the payment page.
                            Navigation.PushAsync(new paymentforregistereduser());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Opens the request popup over the page with the description that OnAppearing copied into
        /// itemmodel.request_description, using the same CommandParameter lookup as Deletefromcart.
        /// </summary>
        public void viewmore(object sender, EventArgs e)
        {
            try
            {
                var cartitem = ((TapGestureRecognizer)(sender as Frame).GestureRecognizers[0])
                           .CommandParameter as Models.ecommerce.order_details;
                poptextresquest.Text = cartitem.itemmodel.request_description;
                popuprequest.IsVisible = true;
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Only hides the warning overlay. The catch shows an alert if that fails.
        /// </summary>
        public async void PopUpOkButton(object sender, System.EventArgs e)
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
        /// Hides the request description overlay opened by viewmore.
        /// </summary>
        public async void PopUpOkrequestButton(object sender, System.EventArgs e)
        {
            try
            {
                popuprequest.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        } 
        /// <summary>
        /// Shows the loader and waits one second; it does not hide the loader itself.
        /// </summary>
        async void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
        }
        /// <summary>
        /// The UserDialogs loader is global to the app, so HideLoader closes it no matter which
        /// page showed it.
        /// </summary>
        public void ShowLoader()
        {
            UserDialogs.Instance.ShowLoading("Loading..", null);
        }
        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Builds the page in code: a three-row main grid holding the header, the confirmation
        /// banner and the order area, plus two overlay grids. The overlays span all three rows and
        /// are added last, so they draw above the rest when visible. Text bindings use paths on
        /// ordersummaryviewmodel, resolved once OnAppearing sets the BindingContext. The order area
        /// uses 15-unit side columns as margins, puts the list and the services caption in the same
        /// auto row, and shares row 6 between the enable and disable images, of which only enable
        /// has a tap handler. orderList must exist before LoadDataTemplate runs.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header
            var header = new CustomHeaderDark();
            Grid.SetRow(header, 0);
            header.SetValue(CustomHeaderDark.TitleTextProperty, "ORDERS");
            mainGrid.Children.Add(header);

            // Confirmation banner
            confirmtext = new Label
            {
                LineHeight = 1.5,
                MaxLines = 3,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Text = "PLEASE CONFIRM YOUR INFORMATION BELOW . !",
                Style = (Style)Application.Current.Resources["LightText"],
                TextColor = (Color)Application.Current.Resources["YellowBoxTextColor"],
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(confirmtext, 0);
            Grid.SetColumn(confirmtext, 0);

            var confirmGrid = new Grid { VerticalOptions = LayoutOptions.Center };
            confirmGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            confirmGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            confirmGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 20 });
            confirmGrid.Children.Add(confirmtext);

            msgframe = new Frame
            {
                HasShadow = false,
                BorderColor = Color.Red,
                BackgroundColor = (Color)Application.Current.Resources["YellowBoxColor"],
                CornerRadius = 4,
                Padding = new Thickness(5),
                Content = confirmGrid
            };
            Grid.SetRow(msgframe, 1);
            mainGrid.Children.Add(msgframe);

            // Order details
            var orderGrid = new Grid { RowSpacing = 6, ColumnSpacing = 0 };
            Grid.SetRow(orderGrid, 2);
            orderGrid.RowDefinitions.Add(new RowDefinition { Height = 20 });
            orderGrid.RowDefinitions.Add(new RowDefinition { Height = 20 });
            orderGrid.RowDefinitions.Add(new RowDefinition { Height = 20 });
            orderGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            orderGrid.RowDefinitions.Add(new RowDefinition { Height = 15 });
            orderGrid.RowDefinitions.Add(new RowDefinition { Height = 15 });
            orderGrid.RowDefinitions.Add(new RowDefinition { Height = 60 });
            orderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 15 });
            orderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            orderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 15 });

            viewordertxtlbl = new Label
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Text = "VIEW YOUR ORDER DETAILS",
                TextColor = Color.Black,
                Style = (Style)Application.Current.Resources["RegularText"],
                FontSize = 14
            };
            Grid.SetRow(viewordertxtlbl, 0);
            Grid.SetColumn(viewordertxtlbl, 1);
            orderGrid.Children.Add(viewordertxtlbl);

            ordercounttxtlbl = new Label
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                Style = (Style)Application.Current.Resources["RegularText"],
                FontSize = 13
            };
            Grid.SetRow(ordercounttxtlbl, 1);
            Grid.SetColumn(ordercounttxtlbl, 1);
            ordercounttxtlbl.SetBinding(Label.TextProperty, new Binding("OrdersCountText"));
            orderGrid.Children.Add(ordercounttxtlbl);

            var subTotalCaption = new Span
            {
                Text = "Order Sub Total: ",
                FontSize = 11,
                Style = (Style)Application.Current.Resources["SpanRegularText"]
            };
            var subTotalValue = new Span
            {
                FontSize = 13,
                Style = (Style)Application.Current.Resources["SpanRegularText"]
            };
            subTotalValue.SetBinding(Span.TextProperty, new Binding("shoppingcartitems.total_price_str", stringFormat: "AED {0}"));
            var subTotalText = new FormattedString();
            subTotalText.Spans.Add(subTotalCaption);
            subTotalText.Spans.Add(subTotalValue);

            subtotaltxtlbl = new Label
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                Style = (Style)Application.Current.Resources["RegularText"],
                FormattedText = subTotalText
            };
            Grid.SetRow(subtotaltxtlbl, 2);
            Grid.SetColumn(subtotaltxtlbl, 1);
            orderGrid.Children.Add(subtotaltxtlbl);

            var serviceContinueText = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = "SELECT ANY SERVICES TO CONTINUE",
                TextColor = Color.Black,
                Style = (Style)Application.Current.Resources["RegularText"],
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Start
            };

            servicecontinuelbl = new Grid
            {
                IsVisible = false,
                HeightRequest = 60,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(servicecontinuelbl, 3);
            Grid.SetColumn(servicecontinuelbl, 1);
            servicecontinuelbl.Children.Add(serviceContinueText);
            orderGrid.Children.Add(servicecontinuelbl);

            orderList = new SfListView
            {
                SelectionBackgroundColor = Color.Transparent,
                ItemSize = 170
            };
            orderList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsListDataAvailable"));
            Grid.SetRow(orderList, 3);
            Grid.SetColumn(orderList, 1);
            orderList.SetBinding(SfListView.ItemsSourceProperty, new Binding("shoppingcartitems.OrderDetailsList"));
            LoadDataTemplate();
            orderGrid.Children.Add(orderList);

            var grandTotalCaption = new Span
            {
                Text = "Grand Total: ",
                FontSize = 11,
                Style = (Style)Application.Current.Resources["SpanRegularText"]
            };
            var grandTotalValue = new Span
            {
                FontSize = 13,
                Style = (Style)Application.Current.Resources["SpanRegularText"]
            };
            grandTotalValue.SetBinding(Span.TextProperty, new Binding("shoppingcartitems.grand_total", stringFormat: "AED {0}"));
            var grandTotalText = new FormattedString();
            grandTotalText.Spans.Add(grandTotalCaption);
            grandTotalText.Spans.Add(grandTotalValue);

            grandtotaltxtlbl = new Label
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                Style = (Style)Application.Current.Resources["RegularText"],
                FormattedText = grandTotalText
            };
            Grid.SetRow(grandtotaltxtlbl, 5);
            Grid.SetColumn(grandtotaltxtlbl, 1);
            orderGrid.Children.Add(grandtotaltxtlbl);

            disable = new SvgCachedImage
            {
                IsVisible = false,
                Margin = new Thickness(-20, 0),
                Aspect = Aspect.AspectFit,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://DrasaVel.SvgImages.payment_button_disable-01.svg")
            };
            Grid.SetRow(disable, 6);
            Grid.SetColumn(disable, 1);
            orderGrid.Children.Add(disable);

            enable = new SvgCachedImage
            {
                IsVisible = false,
                Margin = new Thickness(-20, 0),
                Aspect = Aspect.AspectFit,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://DrasaVel.SvgImages.payment_button_active-01.svg")
            };
            Grid.SetRow(enable, 6);
            Grid.SetColumn(enable, 1);
            var checkoutTap = new TapGestureRecognizer();
            checkoutTap.Tapped += checkout;
            enable.GestureRecognizers.Add(checkoutTap);
            orderGrid.Children.Add(enable);

            mainGrid.Children.Add(orderGrid);

            // Warning pop-up
            popup = new Grid
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(popup, 0);
            Grid.SetRowSpan(popup, 3);
            popup.Children.Add(new BoxView
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Opacity = 0.8
            });

            var popupContent = new Grid { BackgroundColor = Color.White };
            popupContent.RowDefinitions.Add(new RowDefinition { Height = 100 });
            popupContent.RowDefinitions.Add(new RowDefinition { Height = 30 });
            popupContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            popupContent.RowDefinitions.Add(new RowDefinition { Height = 50 });

            var warningIcon = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                HeightRequest = 90,
                WidthRequest = 90,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://DrasaVel.SvgImages.exclamatory_icon-01.svg")
            };
            Grid.SetRow(warningIcon, 0);
            popupContent.Children.Add(warningIcon);

            var warningTitle = new Label
            {
                Text = "WARNING",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["BoldText"],
                FontSize = 20,
                TextColor = (Color)Application.Current.Resources["Theme_Color"],
                Margin = new Thickness(20, 0, 5, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(warningTitle, 1);
            popupContent.Children.Add(warningTitle);

            poptext = new Label
            {
                Text = "warning.",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["RegularText"],
                FontSize = 15,
                TextColor = (Color)Application.Current.Resources["Theme_Color"],
                Margin = new Thickness(20, 0, 5, 5),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(poptext, 2);
            popupContent.Children.Add(poptext);

            var popupOkFrame = new Frame
            {
                BackgroundColor = (Color)Application.Current.Resources["Theme_Color"],
                CornerRadius = 5,
                HasShadow = false,
                Padding = new Thickness(0),
                Margin = new Thickness(20, 5),
                Content = new Label
                {
                    Text = "OK",
                    TextColor = Color.White,
                    Style = (Style)Application.Current.Resources["RegularText"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                }
            };
            Grid.SetRow(popupOkFrame, 3);
            var popupOkTap = new TapGestureRecognizer();
            popupOkTap.Tapped += PopUpOkButton;
            popupOkFrame.GestureRecognizers.Add(popupOkTap);
            popupContent.Children.Add(popupOkFrame);

            var popupFrame = new Frame
            {
                BorderColor = (Color)Application.Current.Resources["Theme_Color"],
                BackgroundColor = (Color)Application.Current.Resources["Theme_Color"],
                CornerRadius = 5,
                Padding = new Thickness(3),
                HasShadow = true,
                Margin = new Thickness(20, 5),
                HeightRequest = 270,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Content = popupContent
            };
            popup.Children.Add(popupFrame);
            mainGrid.Children.Add(popup);

            // Request pop-up
            popuprequest = new Grid
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(popuprequest, 0);
            Grid.SetRowSpan(popuprequest, 3);
            popuprequest.Children.Add(new BoxView
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Opacity = 0.8
            });

            var requestContent = new Grid { BackgroundColor = Color.White };
            requestContent.RowDefinitions.Add(new RowDefinition { Height = 80 });
            requestContent.RowDefinitions.Add(new RowDefinition { Height = 20 });
            requestContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            requestContent.RowDefinitions.Add(new RowDefinition { Height = 40 });

            var requestIcon = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                HeightRequest = 90,
                WidthRequest = 90,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://DrasaVel.SvgImages.hands_down-01.svg")
            };
            Grid.SetRow(requestIcon, 0);
            requestContent.Children.Add(requestIcon);

            var requestTitle = new Label
            {
                Text = "Request Description",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["BoldText"],
                FontSize = 14,
                TextColor = (Color)Application.Current.Resources["Theme_Color"],
                Margin = new Thickness(20, 0, 5, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(requestTitle, 1);
            requestContent.Children.Add(requestTitle);

            poptextresquest = new Label
            {
                Text = "request.",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["RegularText"],
                FontSize = 12,
                TextColor = (Color)Application.Current.Resources["Theme_Color"],
                Margin = new Thickness(20, 0, 5, 5),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(poptextresquest, 2);
            requestContent.Children.Add(poptextresquest);

            var requestOkFrame = new Frame
            {
                BackgroundColor = (Color)Application.Current.Resources["Theme_Color"],
                CornerRadius = 5,
                HasShadow = false,
                Padding = new Thickness(0),
                Margin = new Thickness(20, 5),
                Content = new Label
                {
                    Text = "OK",
                    TextColor = Color.White,
                    Style = (Style)Application.Current.Resources["RegularText"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                }
            };
            Grid.SetRow(requestOkFrame, 3);
            var requestOkTap = new TapGestureRecognizer();
            requestOkTap.Tapped += PopUpOkrequestButton;
            requestOkFrame.GestureRecognizers.Add(requestOkTap);
            requestContent.Children.Add(requestOkFrame);

            var requestFrame = new Frame
            {
                BorderColor = (Color)Application.Current.Resources["Theme_Color"],
                BackgroundColor = (Color)Application.Current.Resources["Theme_Color"],
                CornerRadius = 5,
                Padding = new Thickness(3),
                HasShadow = true,
                Margin = new Thickness(20, 5),
                HeightRequest = 270,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Content = requestContent
            };
            popuprequest.Children.Add(requestFrame);
            mainGrid.Children.Add(popuprequest);

            Content = mainGrid;
        }

        /// <summary>
        /// Assigns the per-item card template to orderList. Each card's bindings resolve against
        /// one order_details item, and its two buttons pass that item to viewmore and
        /// Deletefromcart.
        /// </summary>
        public void LoadDataTemplate()
        {

            // The factory runs once for each card the list creates, so every card gets its own
            // controls and tap recognizers.
            DataTemplate serviceTemplate = new DataTemplate(() =>
            {
                // Column 0 is a fixed 100-unit slot for the image; column 1 stacks name, service
                // code, price, request, the description button and Remove in rows 0 to 5.
                Grid Item = new Grid()
                {

                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 2,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = 15 },
                        new RowDefinition { Height = 18 },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition{Height =30 }
                    },

                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = 100},
                        new ColumnDefinition { Width = GridLength.Auto}
                    }
                };
                // The rounded frame is the card's root view; the grid is set as its content at the
                // end.
                Frame frame = new Frame
                {
                    BorderColor = (Color)Application.Current.Resources["Theme_Color"],
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    CornerRadius = 10,
                    Padding = new Thickness(5),
                    Margin = new Thickness(0, 5)

                };

                Item.SetValue(Grid.RowSpacingProperty, 2.0);
                Item.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                Item.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);

                //row 0 ,col 0  svg
                SvgCachedImage itemimg = new SvgCachedImage();
                // Bound to the image file that OnAppearing copied into itemmodel, so cards loaded
                // with an empty image list show no picture.
                Binding itemimgbind = new Binding();
                itemimgbind.Path = "itemmodel.img_file";
                itemimg.SetBinding(CachedImage.SourceProperty, itemimgbind);

                Grid.SetRow(itemimg, 0);
                // Spanning all six rows keeps the 80-unit image centred against the whole text
                // column.
                Grid.SetRowSpan(itemimg, 6);
                     itemimg.HeightRequest = 80;
                     itemimg.WidthRequest = 80;
                     itemimg.HorizontalOptions =LayoutOptions.Center;
                     itemimg.VerticalOptions = LayoutOptions.Center;
                     Item.Children.Add(itemimg);

                //row 0 ,col 1  name
                Label itemname = new Label();

                Binding itemnamebind = new Binding();
                itemnamebind.Path = "itemmodel.product_name_en";
                itemname.SetBinding(Label.TextProperty, itemnamebind);
                itemname.Style = (Style)Application.Current.Resources["MediumText"];
                itemname.TextColor = (Color)Application.Current.Resources["Theme_Color"];
                itemname.FontSize = 16;
                itemname.LineBreakMode = LineBreakMode.TailTruncation;
                itemname.HorizontalOptions= LayoutOptions.Start;
                itemname.VerticalOptions = LayoutOptions.Center;
                itemname.HorizontalTextAlignment = TextAlignment.Start;
                Grid.SetRow(itemname, 0);
                Grid.SetColumn(itemname, 1);
                Item.Children.Add(itemname);

                Label itemtype = new Label();
                itemtype.HorizontalOptions= LayoutOptions.Fill;
                itemtype.HorizontalTextAlignment = TextAlignment.Start;
                itemtype.VerticalOptions = LayoutOptions.Fill;
                itemtype.VerticalTextAlignment = TextAlignment.Center;

                itemtype.Style= (Style)Application.Current.Resources["BoldText"];
                itemtype.FontSize = 12;
                itemtype.TextColor= (Color)Application.Current.Resources["Theme_Color"];
                Span itemtypecode = new Span();
                // sku_code is read from the order_details item itself, while the name and request
                // paths go through itemmodel.
                itemtypecode.SetBinding(Span.TextProperty, "sku_code");
                itemtype.FormattedText = new FormattedString()
                {
                    Spans =
                    {
                        new Span(){Text="Service Code: "},
                        itemtypecode
                    },
                };
                Grid.SetRow(itemtype, 1);
                Grid.SetColumn(itemtype, 1);
                Item.Children.Add(itemtype);

                Label itemamt = new Label();
                itemamt.HorizontalOptions = LayoutOptions.Start;
                itemamt.HorizontalTextAlignment = TextAlignment.Start;
                itemamt.VerticalOptions = LayoutOptions.Fill;
                itemamt.VerticalTextAlignment = TextAlignment.Center;
                itemamt.Style = (Style)Application.Current.Resources["BoldText"];
                itemamt.FontSize = 14;
                itemamt.TextColor = (Color)Application.Current.Resources["Theme_Color"];
                Span itemamtprice = new Span();
                // Binds the string copy filled in OnAppearing, not the numeric total_price.
                itemamtprice.SetBinding(Span.TextProperty, "total_price_strlist");
                itemamt.FormattedText = new FormattedString()
                {
                    Spans =
                    {
                        new Span(){Text="Price: AED "},
                        itemamtprice
                    },
                };
                Grid.SetRow(itemamt, 2);
                Grid.SetColumn(itemamt, 1);
                Item.Children.Add(itemamt);

                Span itemservdesc = new Span() { Style = (Style)Application.Current.Resources["SpanRegularText"] };
                // MaxLines 1 with tail truncation shows only the start of the request; the full
                // text is shown through viewmore.
                itemservdesc.SetBinding(Span.TextProperty, "itemmodel.request_description");
                Label itemservamt = new Label()
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Fill,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Start,
                    FontSize = 12,
                    TextColor = (Color)Application.Current.Resources["Theme_Color"],
                    FormattedText = new FormattedString()
                    {
                        Spans =
                        {
                            new Span(){Text="Request: ",Style=(Style)Application.Current.Resources["SpanBoldText"]},
                            itemservdesc
                        }
                    }
                };
                Grid.SetRow(itemservamt, 3);
                Grid.SetColumn(itemservamt, 1);
                Item.Children.Add(itemservamt);

                Frame Itemviewmore = new Frame()
                {
                    HeightRequest = 100,
                    WidthRequest = 200,
                    BackgroundColor = (Color)Application.Current.Resources["Theme_Color"],
                    Content = new Label()
                    {
                        Text = "View Request Description",
                        TextColor = Color.White,
                        FontSize = 13,
                        Style = (Style)Application.Current.Resources["RegularText"],
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    },
                    CornerRadius = 5,
                    HasShadow = false,
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Fill
                };

                TapGestureRecognizer viewMoreTap = new TapGestureRecognizer();
                viewMoreTap.Tapped += viewmore;
                // The "." path passes the whole order_details item as CommandParameter, which
                // viewmore reads back from GestureRecognizers[0].
                viewMoreTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                Itemviewmore.GestureRecognizers.Add(viewMoreTap);

                Grid.SetRow(Itemviewmore, 4);
                Grid.SetColumn(Itemviewmore, 1);
                Item.Children.Add(Itemviewmore);

                Frame RemoveView = new Frame()
                {
                    HeightRequest = 30,
                    WidthRequest = 100,
                    Padding = new Thickness(0),
                    CornerRadius = 5,
                    HasShadow = false,
                    BackgroundColor= (Color)Application.Current.Resources["Theme_Color"],
                    Content = new Label()
                    {
                        Text="Remove",
                        TextColor=Color.White,
                        FontSize= 13,
                        Style = (Style)Application.Current.Resources["RegularText"],
                        HorizontalOptions=LayoutOptions.Center,
                        VerticalOptions=LayoutOptions.Center
                    },
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };

                TapGestureRecognizer removeTap = new TapGestureRecognizer();
                removeTap.Tapped += Deletefromcart;
                // Same "." binding, so Deletefromcart receives the full item it sends to the
                // server.
                removeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                RemoveView.GestureRecognizers.Add(removeTap);
                RemoveView.SetValue(Grid.ColumnProperty, 1);
                RemoveView.SetValue(Grid.RowProperty, 5);
                Item.Children.Add(RemoveView);
                frame.Content = Item;
                return frame;
            });

            // Set after the template is built; the list then uses it for every item bound through
            // shoppingcartitems.OrderDetailsList.
            orderList.ItemTemplate = serviceTemplate;

        }
    }
}
