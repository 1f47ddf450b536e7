/*
 * Shows a right-to-left order summary page for the current cart. From it the user can read an
 * item's full request text, delete an item, or go on to payment. InitializeComponent builds the
 * whole view in code and stores the controls in the fields, so the constructor calls it before
 * hiding elements and subscribing to the list-height message. Each time the page appears, it
 * checks the network and creates a fresh ordersummaryviewmodel. It then fills in display strings
 * and per-item fields from shoppingcartitems, sets visibility by item count, and binds the model.
 * Item taps pass their order_details to Deletefromcart or viewmore, and the enabled payment image
 * runs checkout.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Syncfusion.ListView.XForms;
using DrasaVel.ViewModel;
using DrasaVel.Models.ecommerce;
using DrasaVel.Models;
using DrasaVel.Data;
using Xamarin.Essentials;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using DrasaVel.Controls;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ordersummarypage : ContentPage
    {
        /// <summary>
        /// A new instance is created on every OnAppearing and becomes the BindingContext, so the
        /// page bindings and the item template read from whichever instance was created last.
        /// </summary>
        public ordersummaryviewmodel model;
        /// <summary>
        /// These control fields are assigned only inside InitializeComponent, so any use before it
        /// runs would hit null.
        /// </summary>
        private Frame msgframe;
        private Label confirmtext;
        private Label viewordertxtlbl;
        private Label ordercounttxtlbl;
        private Label subtotaltxtlbl;
        private Grid servicecontinuelbl;
        private SfListView orderList;
        private Label grandtotaltxtlbl;
        private SvgCachedImage disable;
        private SvgCachedImage enable;
        private Grid popup;
        private Label poptext;
        private Grid popuprequest;
        private Label poptextresquest;
        public ordersummarypage()
        {
            try
            {
                // Must run first, because the visibility lines after it and Subscribe use controls
                // that it creates.
                InitializeComponent();
                popup.IsVisible = false;
                disable.IsVisible = false;
                enable.IsVisible = false;
                msgframe.IsVisible = false;
                confirmtext.IsVisible = false;
                // Registers the OrderListHeight handler once per page instance, before OnAppearing
                // sends the message.
                Subscribe();
            }
            catch (System.Exception ex)
            {
                // DisplayAlert is not awaited here, since a constructor cannot await.
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Without internet the page only pushes the network error page, leaving the model,
                // visibility and BindingContext as they were.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    ShowLoader();
                    // Summary data is taken from a new view model on each appearance, so returning
                    // to this page shows the cart again rather than a cached copy.
                    model = new ordersummaryviewmodel();

                    // The continuation runs off the UI thread, so hiding the loader is posted back
                    // to the main thread. The await completes once that work is queued, not when
                    // the loader is actually hidden.
                    await Task.Delay(250).ContinueWith(arg =>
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
                        var list = model.shoppingcartitems.OrderDetailsList;

                        // An is_confirmed value of 1 shows the yellow message frame with a fixed
                        // confirmed-order text. Any other value hides the frame.
                        if (model.shoppingcartitems.is_confirmed == 1)
                        {
                            msgframe.IsVisible = true;
                            confirmtext.IsVisible = true;
                            confirmtext.Text = "لايمكنكم تعديل او حذف طلب مؤكد. يرجى إكمال عملية الدفع حسب الطريقة التي تم اختيارها مع الطلب";
                        }
                        else
                        {
                            msgframe.IsVisible = false;
                            confirmtext.IsVisible = false;
                        }
                    }


                    if (model.shoppingcartitems != null)
                    {
                        // Copies the numeric total into the string property that the subtotal span
                        // binds to, formatted as "{0}" followed by the currency text.
                        model.shoppingcartitems.total_price_str = Convert.ToString(model.shoppingcartitems.total_price);

                        if (model.shoppingcartitems.OrderDetailsList != null && model.shoppingcartitems.OrderDetailsList.Count > 0)
                        {
                            for (int i = 0; i < model.shoppingcartitems.OrderDetailsList.Count; i++)
                            {
                                // Each item's price is copied to total_price_strlist, which is the
                                // property the template's price span binds to.
                                model.shoppingcartitems.OrderDetailsList[i].total_price_strlist = Convert.ToString(model.shoppingcartitems.OrderDetailsList[i].total_price);

                                // Every entry overwrites request_description, so after the loop it
                                // holds the last one. For example, a requestlist of ["a", "b"]
                                // leaves "b", which the template shows and viewmore reads.
                                if (model.shoppingcartitems.OrderDetailsList[i].requestlist != null && model.shoppingcartitems.OrderDetailsList[i].requestlist.Count > 0)
                                {
                                    foreach (var item in model.shoppingcartitems.OrderDetailsList[i].requestlist)
                                    {
                                        model.shoppingcartitems.OrderDetailsList[i].itemmodel.request_description = item;
                                    }

                                }

                                // Images follow the same rule: img_file ends as the last entry of
                                // ImageFileList, and that is the source bound to the item's
                                // picture.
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

                    // Stays 0 when there is no cart or no list, which drives the empty-cart branch
                    // below.
                    int listcount = 0;
                    if (model.shoppingcartitems != null && model.shoppingcartitems.OrderDetailsList != null)
                    {
                        listcount = model.shoppingcartitems.OrderDetailsList.Count;
                    }

                    // A count of 1 and a count above 1 set the same visibility and flags; only the
                    // text differs by the number it prints.
                    if (listcount == 1)
                    {
                        model.OrdersCountText = listcount.ToString() + " الطلبات ";
                        disable.IsVisible = false;
                        enable.IsVisible = true;
                        model.IsListDataAvailable = true;
                        grandtotaltxtlbl.IsVisible = true;
                        subtotaltxtlbl.IsVisible = true;
                        servicecontinuelbl.IsVisible = true;
                    }
                    else if (listcount == 0)
                    {
                        // With no items, the subtotal text is set to "0" and the disabled payment
                        // image is shown. The checkout tap is attached only to the enabled image,
                        // so checkout cannot start from here.
                        model.OrdersSubTotalText = "0";
                        model.OrdersCountText = listcount.ToString() + " الطلبات ";
                        disable.IsVisible = true;
                        enable.IsVisible = false;
                        model.IsListDataAvailable = false;

                    }
                    else
                    {
                        disable.IsVisible = false;
                        enable.IsVisible = true;
                        model.IsListDataAvailable = true;
                        model.OrdersCountText = listcount.ToString() + " الطلبات ";
                        grandtotaltxtlbl.IsVisible = true;
                        subtotaltxtlbl.IsVisible = true;
                        servicecontinuelbl.IsVisible = true;
                    }


                    // Broadcasts the count as a string. Every subscribed instance of this page
                    // resizes its list, because MessagingCenter delivers to all subscribers of
                    // this message name.
                    MessagingCenter.Send<string>(listcount.ToString(), "OrderListHeight");
                    // The bindings read the model here, after the strings and flags above have
                    // been set.
                    BindingContext = model;
                }


            }
            catch (Exception)
            {
                // On any failure, the loader is hidden and the disabled payment image is left
                // showing, so checkout cannot be tapped.
                HideLoader();
                disable.IsVisible = true;
                enable.IsVisible = false;
            }

        }

        void Subscribe()
        {
            try
            {

                MessagingCenter.Subscribe<string>(this, "OrderListHeight", (sender) =>
                {
                    // The height is 300 per item plus 1. For example, sender "2" gives 2 * 300 + 1
                    // = 601.
                    orderList.HeightRequest = Convert.ToInt32(sender) * 300 + 1;
                });
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Wired through the template's delete tap, so sender is the delete frame and its
        /// CommandParameter is bound to the item's order_details.
        /// </summary>
        public async void Deletefromcart(object sender, EventArgs e)
        {
            try
            {

                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    var frame = (Frame)sender;
                    // Index 0 is used because the template adds exactly one recognizer to each
                    // delete frame.
                    var tapgesture = (TapGestureRecognizer)frame.GestureRecognizers[0];
                    order_details orderdetails = (order_details)tapgesture.CommandParameter;

                    dbconnection conn = new dbconnection();

                    settings token = new settings();
                    // The stored settings row supplies the user id sent with the delete request.
                    // With a null row, no user is set.
                    token = conn.GetToken();

                    order_details detailsitem = new order_details();
                    detailsitem.id = orderdetails.id;
                    // This assignment replaces the newly created instance, so detailsitem is the
                    // bound list item itself and the user id below is written onto it.
                    detailsitem = orderdetails;
                    if (token != null)
                    {
                        detailsitem.user = token.userid;
                    }

                    restservice service = new restservice();
                    // The boolean result alone chooses between the two navigation paths below.
                    bool res = await service.deletefromcart(detailsitem);

                    // A successful delete leaves this page for the home page. A failed delete is
                    // reported as a confirmed order on a fresh summary page that is pushed.
                    if (res == true)
                    {
                        await Navigation.PushAsync(new homepage());
                    }

                    else
                    {
                        // The new page's constructor has already built its controls, so poptext
                        // and popup exist here. Its own OnAppearing then reloads the cart when it
                        // is pushed.
                        var page = new ordersummarypage();
                        page.poptext.Text = "لايمكنكم تعديل او حذف طلب مؤكد";
                        page.popup.IsVisible = true;
                        await Navigation.PushAsync(page);
                    }
                }
            }
            catch (Exception ex)
            {

                // Hides any loading dialog that another step may have left open before the error
                // is shown.
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Runs from the enabled payment image. None of the PushAsync calls here are awaited.
        /// </summary>
        public void checkout(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                   
                    Navigation.PushAsync(new networkerror(), true);
                }
                else
                {
                    dbconnection conn = new dbconnection();
                    settings dboutput = new settings();


                    if (conn != null)
                    {
                        dboutput = conn.GetToken();


                        if (dboutput != null)
                        {
                            // An empty or missing access token sends the user to chooselogin. A
                            // null settings row leads to no navigation at all.
                            if (dboutput.access_token == null || dboutput.access_token == "")
                            {
                                Navigation.PushAsync(new chooselogin());
                            }
                            else
                            {
                                // Only users with is_google_user set go through the profile check.
                                // When is_data_completed is 1 they go to payment, and otherwise to
                                // editprofile. All other signed-in users go straight to payment.
                                if (dboutput.is_google_user)
                                {
                                    register profileinfo = new register();

                                    restservice service = new restservice();
                                    var res = service.Getprofiledetails();

                                    if (res.is_data_completed == 1)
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
                                    Navigation.PushAsync(new paymentforregistereduser());

                                }


                            }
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

                // Closes the alert overlay that Deletefromcart opens on the pushed page when a
                // delete fails.
                popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void viewmore(object sender, EventArgs e)
        {
            try
            {
                // Same recognizer-0 lookup as in Deletefromcart, this time on the details frame,
                // whose CommandParameter is also the bound item.
                var frame = (Frame)sender;

                var tapgesture = (TapGestureRecognizer)frame.GestureRecognizers[0];

                order_details orderdetails = (order_details)tapgesture.CommandParameter;

                // Shows the request_description that OnAppearing set from the last requestlist
                // entry.
                poptextresquest.Text = orderdetails.itemmodel.request_description;
                popuprequest.IsVisible = true;

            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Shows the loading dialog and waits one second. It does not hide the dialog itself.
        /// </summary>
        async void LoadData()
        {


            ShowLoader();


            await Task.Delay(1000);
        }

        public void ShowLoader()
        {
            // UserDialogs shows a single shared loading dialog, and HideLoader closes it.
            UserDialogs.Instance.ShowLoading("Loading..");
        }

        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }

        public async void PopUpOkrequestButton(object sender, EventArgs e)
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

        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            FlowDirection = FlowDirection.RightToLeft;

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var header = new CustomHeaderDarkArabic();
            Grid.SetRow(header, 0);
            header.SetValue(CustomHeaderDarkArabic.TitleTextProperty, "طلب");
            rootGrid.Children.Add(header);

            msgframe = new Frame
            {
                BorderColor = Color.Red,
                HasShadow = false,
                BackgroundColor = (Color)StaticResource("YellowBoxColor"),
                CornerRadius = 4f,
                Padding = new Thickness(5)
            };
            Grid.SetRow(msgframe, 1);
            var messageGrid = new Grid { VerticalOptions = LayoutOptions.Center };
            messageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            messageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            messageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 20 });
            confirmtext = new Label
            {
                LineHeight = 0.8,
                MaxLines = 3,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Text = "يرجى ادخال المعلومات ادناه بصورة صحيحة ومن ثم اختيار طريقة الدفع لاتمام الطلب!",
                Style = (Style)StaticResource("RegularArabicText"),
                TextColor = (Color)StaticResource("YellowBoxTextColor"),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(confirmtext, 0);
            Grid.SetColumn(confirmtext, 0);
            messageGrid.Children.Add(confirmtext);
            msgframe.Content = messageGrid;
            rootGrid.Children.Add(msgframe);

            var contentGrid = new Grid { RowSpacing = 6, ColumnSpacing = 0 };
            Grid.SetRow(contentGrid, 2);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = 20 });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = 25 });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = 25 });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = 60 });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 15 });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 15 });

            viewordertxtlbl = new Label
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Text = "عرض تفاصيل الطلب الخاص بك",
                TextColor = Color.Black,
                Style = (Style)StaticResource("RegularArabicText"),
                FontSize = 14
            };
            Grid.SetRow(viewordertxtlbl, 0);
            Grid.SetColumn(viewordertxtlbl, 1);
            contentGrid.Children.Add(viewordertxtlbl);

            ordercounttxtlbl = new Label
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                Style = (Style)StaticResource("RegularArabicText"),
                FontSize = 13
            };
            Grid.SetRow(ordercounttxtlbl, 1);
            Grid.SetColumn(ordercounttxtlbl, 1);
            ordercounttxtlbl.SetBinding(Label.TextProperty, "OrdersCountText");
            contentGrid.Children.Add(ordercounttxtlbl);

            subtotaltxtlbl = new Label
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                Style = (Style)StaticResource("RegularText")
            };
            Grid.SetRow(subtotaltxtlbl, 2);
            Grid.SetColumn(subtotaltxtlbl, 1);
            var subtotalText = new FormattedString();
            subtotalText.Spans.Add(new Span
            {
                Text = "المجموع: ",
                FontSize = 11,
                Style = (Style)StaticResource("RegularArabicText")
            });
            var subtotalValue = new Span
            {
                FontSize = 13,
                Style = (Style)StaticResource("RegularArabicText")
            };
            subtotalValue.SetBinding(Span.TextProperty, new Binding("shoppingcartitems.total_price_str", stringFormat: "{0} درهم إماراتي"));
            subtotalText.Spans.Add(subtotalValue);
            subtotaltxtlbl.FormattedText = subtotalText;
            contentGrid.Children.Add(subtotaltxtlbl);

            servicecontinuelbl = new Grid
            {
                IsVisible = false,
                HeightRequest = 60,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(servicecontinuelbl, 3);
            Grid.SetColumn(servicecontinuelbl, 1);
            var serviceContinueText = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = "حدد أي خدمات لمتابعة",
                TextColor = Color.Black,
                Style = (Style)StaticResource("RegularArabicText"),
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Start
            };
            servicecontinuelbl.Children.Add(serviceContinueText);
            contentGrid.Children.Add(servicecontinuelbl);

            orderList = new SfListView
            {
                SelectionBackgroundColor = Color.Transparent,
                ItemSize = 190
            };
            orderList.SetBinding(VisualElement.IsVisibleProperty, "IsListDataAvailable");
            Grid.SetRow(orderList, 3);
            Grid.SetColumn(orderList, 1);
            orderList.SetBinding(SfListView.ItemsSourceProperty, "shoppingcartitems.OrderDetailsList");
            orderList.ItemTemplate = CreateOrderItemTemplate();
            contentGrid.Children.Add(orderList);

            grandtotaltxtlbl = new Label
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                Style = (Style)StaticResource("RegularText")
            };
            Grid.SetRow(grandtotaltxtlbl, 5);
            Grid.SetColumn(grandtotaltxtlbl, 1);
            var grandTotalText = new FormattedString();
            grandTotalText.Spans.Add(new Span
            {
                Text = "المبلغ الإجمالي: ",
                FontSize = 11,
                Style = (Style)StaticResource("RegularArabicText")
            });
            var grandTotalValue = new Span
            {
                FontSize = 13,
                Style = (Style)StaticResource("SpanRegularText")
            };
            grandTotalValue.SetBinding(Span.TextProperty, new Binding("shoppingcartitems.grand_total", stringFormat: " {0}"));
            grandTotalText.Spans.Add(grandTotalValue);
            grandTotalText.Spans.Add(new Span
            {
                Text = " درهم إماراتي",
                FontSize = 11,
                Style = (Style)StaticResource("RegularArabicText"),
                FontAttributes = FontAttributes.Bold
            });
            grandtotaltxtlbl.FormattedText = grandTotalText;
            contentGrid.Children.Add(grandtotaltxtlbl);

            disable = new SvgCachedImage
            {
                IsVisible = false,
                Margin = new Thickness(-20, 0),
                Aspect = Aspect.AspectFit,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Source = SvgResource("resource://DrasaVel.SvgImages.payment_button_disable-ar-01.svg")
            };
            Grid.SetRow(disable, 6);
            Grid.SetColumn(disable, 1);
            contentGrid.Children.Add(disable);

            enable = new SvgCachedImage
            {
                IsVisible = false,
                Margin = new Thickness(-10, 0),
                Aspect = Aspect.AspectFit,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Source = SvgResource("resource://DrasaVel.SvgImages.payment-ar-button-01.svg")
            };
            Grid.SetRow(enable, 6);
            Grid.SetColumn(enable, 1);
            var checkoutTap = new TapGestureRecognizer();
            checkoutTap.Tapped += checkout;
            enable.GestureRecognizers.Add(checkoutTap);
            contentGrid.Children.Add(enable);

            rootGrid.Children.Add(contentGrid);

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
            var popupFrame = new Frame
            {
                BorderColor = (Color)StaticResource("Theme_Color"),
                BackgroundColor = (Color)StaticResource("Theme_Color"),
                CornerRadius = 5f,
                Padding = new Thickness(3),
                HasShadow = true,
                Margin = new Thickness(20, 5),
                HeightRequest = 270,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };
            var popupGrid = new Grid { BackgroundColor = Color.White };
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = 100 });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            var popupIcon = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                HeightRequest = 90,
                WidthRequest = 90,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = SvgResource("resource://DrasaVel.SvgImages.exclamatory_icon-01.svg")
            };
            Grid.SetRow(popupIcon, 0);
            var popupIconTap = new TapGestureRecognizer();
            popupIconTap.SetBinding(TapGestureRecognizer.CommandProperty, "LoginIconCommand");
            popupIcon.GestureRecognizers.Add(popupIconTap);
            popupGrid.Children.Add(popupIcon);
            var popupTitle = new Label
            {
                Text = "تنبيه",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)StaticResource("RegularArabicText"),
                FontSize = 20,
                TextColor = (Color)StaticResource("Theme_Color"),
                Margin = new Thickness(20, 0, 5, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(popupTitle, 1);
            popupGrid.Children.Add(popupTitle);
            poptext = new Label
            {
                Text = "تنبيه",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)StaticResource("RegularArabicText"),
                FontSize = 15,
                TextColor = (Color)StaticResource("Theme_Color"),
                Margin = new Thickness(20, 0, 5, 5),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(poptext, 2);
            popupGrid.Children.Add(poptext);
            var popupOkFrame = new Frame
            {
                BackgroundColor = (Color)StaticResource("Theme_Color"),
                CornerRadius = 5f,
                HasShadow = false,
                Padding = new Thickness(0),
                Margin = new Thickness(20, 5)
            };
            Grid.SetRow(popupOkFrame, 3);
            var popupOkTap = new TapGestureRecognizer();
            popupOkTap.Tapped += PopUpOkButton;
            popupOkFrame.GestureRecognizers.Add(popupOkTap);
            popupOkFrame.Content = new Label
            {
                Text = "موافق",
                TextColor = Color.White,
                Style = (Style)StaticResource("RegularArabicText"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            popupGrid.Children.Add(popupOkFrame);
            popupFrame.Content = popupGrid;
            popup.Children.Add(popupFrame);
            rootGrid.Children.Add(popup);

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
            var requestFrame = new Frame
            {
                BorderColor = (Color)StaticResource("Theme_Color"),
                BackgroundColor = (Color)StaticResource("Theme_Color"),
                CornerRadius = 5f,
                Padding = new Thickness(3),
                HasShadow = true,
                Margin = new Thickness(20, 5),
                HeightRequest = 270,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };
            var requestGrid = new Grid { BackgroundColor = Color.White };
            requestGrid.RowDefinitions.Add(new RowDefinition { Height = 80 });
            requestGrid.RowDefinitions.Add(new RowDefinition { Height = 20 });
            requestGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            requestGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });
            var requestIcon = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                HeightRequest = 90,
                WidthRequest = 90,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = SvgResource("resource://DrasaVel.SvgImages.hands_down-01.svg")
            };
            Grid.SetRow(requestIcon, 0);
            var requestIconTap = new TapGestureRecognizer();
            requestIconTap.SetBinding(TapGestureRecognizer.CommandProperty, "LoginIconCommand");
            requestIcon.GestureRecognizers.Add(requestIconTap);
            requestGrid.Children.Add(requestIcon);
            var requestTitle = new Label
            {
                Text = "طلب",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)StaticResource("RegularArabicText"),
                FontSize = 14,
                TextColor = (Color)StaticResource("Theme_Color"),
                Margin = new Thickness(20, 0, 5, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(requestTitle, 1);
            requestGrid.Children.Add(requestTitle);
            poptextresquest = new Label
            {
                Text = "تنبيه",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)StaticResource("RegularArabicText"),
                FontSize = 10,
                TextColor = (Color)StaticResource("Theme_Color"),
                Margin = new Thickness(20, 0, 5, 5),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(poptextresquest, 2);
            requestGrid.Children.Add(poptextresquest);
            var requestOkFrame = new Frame
            {
                BackgroundColor = (Color)StaticResource("Theme_Color"),
                CornerRadius = 5f,
                HasShadow = false,
                Padding = new Thickness(0),
                Margin = new Thickness(20, 5)
            };
            Grid.SetRow(requestOkFrame, 3);
            var requestOkTap = new TapGestureRecognizer();
            requestOkTap.Tapped += PopUpOkrequestButton;
            requestOkFrame.GestureRecognizers.Add(requestOkTap);
            requestOkFrame.Content = new Label
            {
                Text = "موافق",
                TextColor = Color.White,
                Style = (Style)StaticResource("RegularArabicText"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            requestGrid.Children.Add(requestOkFrame);
            requestFrame.Content = requestGrid;
            popuprequest.Children.Add(requestFrame);
            rootGrid.Children.Add(popuprequest);

            Content = rootGrid;
        }

        /// <summary>
        /// Reads straight from the application resource dictionary and skips the page's own
        /// resources.
        /// </summary>
        private static object StaticResource(string key)
        {
            return Application.Current.Resources[key];
        }

        private static ImageSource SvgResource(string uri)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(uri);
        }

        private object GetResource(string key)
        {
            // Looks in the page's resources first, then falls back to the application dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Each item row carries an image, name, SKU code, price, request text, and two tappable
        /// frames. Both frames pass the item's order_details through a CommandParameter bound to
        /// ".", and the handlers read it back from the recognizer.
        /// </summary>
        private DataTemplate CreateOrderItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var themeColor = (Color)GetResource("Theme_Color");
                var regularArabicText = (Style)GetResource("RegularArabicText");

                var itemGrid = new Grid
                {
                    StyleId = "Item",
                    RowSpacing = 2,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Defines six rows for the right-hand column. The image in column 0, which is 100
                // wide, spans all of them.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var productImage = new SvgCachedImage
                {
                    HeightRequest = 80,
                    WidthRequest = 80,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(productImage, 0);
                Grid.SetRowSpan(productImage, 6);
                // Binds to img_file, which OnAppearing set to the last entry of ImageFileList.
                productImage.SetBinding(CachedImage.SourceProperty, "itemmodel.img_file");
                itemGrid.Children.Add(productImage);

                var productNameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Style = regularArabicText,
                    TextColor = themeColor,
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetRow(productNameLabel, 0);
                Grid.SetColumn(productNameLabel, 1);
                productNameLabel.SetBinding(Label.TextProperty, "itemmodel.product_name_ar");
                itemGrid.Children.Add(productNameLabel);

                var skuCodeSpan = new Span();
                // Binds to the item's own sku_code, not to its itemmodel.
                skuCodeSpan.SetBinding(Span.TextProperty, "sku_code");
                var skuCodeText = new FormattedString();
                skuCodeText.Spans.Add(new Span { Text = "رمز الخدمة: " });
                skuCodeText.Spans.Add(skuCodeSpan);
                var skuCodeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Fill,
                    VerticalTextAlignment = TextAlignment.Center,
                    Style = regularArabicText,
                    FontSize = 12,
                    TextColor = themeColor,
                    FormattedText = skuCodeText
                };
                Grid.SetRow(skuCodeLabel, 1);
                Grid.SetColumn(skuCodeLabel, 1);
                itemGrid.Children.Add(skuCodeLabel);

                var priceSpan = new Span();
                // Binds to the string copy of the price that OnAppearing fills in for each item.
                priceSpan.SetBinding(Span.TextProperty, "total_price_strlist");
                var priceText = new FormattedString();
                priceText.Spans.Add(new Span { Text = "تكلفة الخدمة: " });
                priceText.Spans.Add(priceSpan);
                priceText.Spans.Add(new Span { Text = " درهم إماراتي" });
                var priceLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Style = regularArabicText,
                    FontSize = 12,
                    TextColor = themeColor,
                    FormattedText = priceText
                };
                Grid.SetRow(priceLabel, 2);
                Grid.SetColumn(priceLabel, 1);
                itemGrid.Children.Add(priceLabel);

                var descriptionSpan = new Span { Style = (Style)GetResource("SpanArabicRegularText") };
                // With MaxLines 1 and tail truncation, only the start of the request fits in the
                // row. The details frame opens the full text in a popup.
                descriptionSpan.SetBinding(Span.TextProperty, "itemmodel.request_description");
                var requestText = new FormattedString();
                requestText.Spans.Add(new Span { Text = "طلب: ", Style = regularArabicText });
                requestText.Spans.Add(descriptionSpan);
                var requestLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Fill,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Start,
                    FontSize = 12,
                    TextColor = themeColor,
                    FormattedText = requestText
                };
                Grid.SetRow(requestLabel, 3);
                Grid.SetColumn(requestLabel, 1);
                itemGrid.Children.Add(requestLabel);

                var detailsTap = new TapGestureRecognizer();
                detailsTap.Tapped += viewmore;
                // Binding "." passes the whole order_details item, which viewmore casts back from
                // CommandParameter.
                detailsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                var detailsFrame = new Frame
                {
                    BackgroundColor = themeColor,
                    CornerRadius = 5,
                    HeightRequest = 25,
                    WidthRequest = 100,
                    HasShadow = false,
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Content = new Label
                    {
                        Text = "تفاصيل الطلب",
                        TextColor = Color.White,
                        FontSize = 10,
                        Style = regularArabicText,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    }
                };
                // This must stay the frame's only recognizer, because viewmore reads
                // GestureRecognizers[0].
                detailsFrame.GestureRecognizers.Add(detailsTap);
                Grid.SetRow(detailsFrame, 4);
                Grid.SetColumn(detailsFrame, 1);
                itemGrid.Children.Add(detailsFrame);

                var deleteTap = new TapGestureRecognizer();
                deleteTap.Tapped += Deletefromcart;
                // The delete tap passes the same order_details item on to Deletefromcart.
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                var deleteFrame = new Frame
                {
                    BackgroundColor = themeColor,
                    CornerRadius = 5,
                    HeightRequest = 25,
                    WidthRequest = 100,
                    HasShadow = false,
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Content = new Label
                    {
                        Text = "حذف",
                        TextColor = Color.White,
                        FontSize = 10,
                        Style = regularArabicText,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    }
                };
                // This must stay the frame's only recognizer, because Deletefromcart also reads
                // GestureRecognizers[0].
                deleteFrame.GestureRecognizers.Add(deleteTap);
                Grid.SetRow(deleteFrame, 5);
                Grid.SetColumn(deleteFrame, 1);
                itemGrid.Children.Add(deleteFrame);

                // Wraps the row in a themed rounded border. The list's ItemSize of 190 sets each
                // row's height inside the list.
                return new Frame
                {
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    CornerRadius = 10,
                    Padding = new Thickness(5),
                    Margin = new Thickness(0, 5),
                    BorderColor = themeColor,
                    Content = itemGrid
                };
            });
        }
    }

}
