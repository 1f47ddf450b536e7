/*
 * Builds in code a right-to-left Arabic page that shows one service's name, description, prices
 * and requirements, and lets the user send a free-text request for it. The constructor builds the
 * layout and keeps the service id. OnAppearing then checks connectivity, creates the view model
 * from that id and binds it after a short loader pause. Both order buttons run addbag, which
 * builds a cart item, resolves the user and session from the local database and the REST service,
 * and shows an in-page popup instead of submitting when the request text is empty.
 */
using DrasaVel.Models.ecommerce;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrasaVel.Models;
using DrasaVel.ViewModel;
using DrasaVel.Data;
using DrasaVel.Controls;
using DrasaVel.CustomRenderer;
using FFImageLoading.Svg.Forms;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class servicedetails : ContentPage
    {
        /// <summary>
        /// Created in OnAppearing, but addbag reads the model back from BindingContext into a local
        /// of the same name.
        /// </summary>
        public servicedetailsviewmodel model;
        public int id;
        private Label oldPriceLabel;
        private Label priceLabel;
        /// <summary>
        /// Its text is both the value addbag checks for emptiness and the request_description sent
        /// with the cart item.
        /// </summary>
        private CustomEditor request_description;
        private Grid popup;
        public servicedetails(int serviceid)
        {
            try
            {
                InitializeComponent();
                id = serviceid;
                // The price labels stay hidden until OnAppearing binds the model, so the bound
                // price spans never show before data arrives.
                oldPriceLabel.IsVisible = false;
                priceLabel.IsVisible = false;
            }
            catch (Exception ex)
            {

                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Without internet the page pushes the network error page and returns, so no model
                // is created or bound.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                popup.IsVisible = false;
                ShowLoader();
                model = new servicedetailsviewmodel(id);

                // The ContinueWith callback may run off the UI thread, so HideLoader is marshalled
                // back through BeginInvokeOnMainThread.
                await Task.Delay(250).ContinueWith(arg => {
                  
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();

                    });

                });

                // The labels are shown and the binding is set only after the delay, so the bound
                // values appear together.
                oldPriceLabel.IsVisible = true;
                priceLabel.IsVisible = true;
                this.BindingContext = model;
            }
            catch (Exception ex)
            {
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");

            }
        }

        public async void addbag(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                items itemmodel = new items();

                // Depends on OnAppearing having bound a servicedetailsviewmodel whose itemdetails
                // is already filled.
                var model = (this.BindingContext as servicedetailsviewmodel);
                itemmodel.inventory_id = model.itemdetails.inventory_id;
                itemmodel.id = model.itemdetails.id;
                // Every tap starts with a new session GUID, which the server response replaces
                // later.
                itemmodel.session_id = Guid.NewGuid();
                itemmodel.is_reg = 0;
                dbconnection dbcon = new dbconnection();
                settings token = new settings();
                if (token != null)
                {
                    // A stored token is used only when the local settings table has rows;
                    // otherwise the item stays unregistered with no user.
                    if (dbcon.GetCount() > 0)
                    {
                        token = dbcon.GetToken();
                        itemmodel.user = token.userid;
                        // The item counts as registered (is_reg = 1) if either a stored user name
                        // or a stored password exists.
                        if (token.userName != null || token.password != null)
                        {
                            itemmodel.is_reg = 1;
                        }
                        if (itemmodel.user != "")
                        {
                            restservice rest = new restservice();
                            String sid = rest.GetLatestSessionbyUserid(itemmodel.user);
                            // A non-empty server session id is parsed as a Guid and saved locally.
                            // A malformed string makes the Guid constructor throw, and that error
                            // reaches the alert.
                            if (sid != "")
                            {
                                token.session_sid = new Guid(sid);
                                dbcon.updatesession(token);
                            }
                        }
                    }
                }
                // A guest, or a user with an empty id, gets a random GUID string as its user
                // value.
                if (itemmodel.user == null || itemmodel.user == "")
                {
                    itemmodel.user = Convert.ToString(System.Guid.NewGuid());
                }
                itemmodel.quantity = 1;
                itemmodel.is_profileid = 0;
                itemmodel.iBaseCurrency = 1;
                itemmodel.request_description = request_description.Text;
                // This check runs after the session lookups, so an empty request still makes those
                // calls before the popup shows. The popup is raised through both the model flag
                // and the grid's visibility.
                if (request_description.Text == null || request_description.Text=="")
                {
                    model.itemdetails.is_errorpopupvisible = true;
                    popup.IsVisible = true;
                    return;
                }
                restservice service = new restservice();
                // The server's reply supplies the session and user to use from now on. The order
                // is stored on the model before the order summary page opens.
                var res = await service.Addtocart(itemmodel);
                itemmodel.session_id = res.session_id;
                itemmodel.user = res.user;
                orders shoppingcartitems = res;
                model.shoppingcartitems = res;

                model.shoppingcartitems = shoppingcartitems;
                await Navigation.PushAsync(new ordersummarypage());

            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }




        public async void PopUpOkButton(object sender, EventArgs e)
        {

            try
            {
                // Clears both popup flags that addbag sets.
                model.itemdetails.is_errorpopupvisible = false;
                popup.IsVisible = false;
               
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
                await DisplayAlert("Error", ex.Message, "Ok");


            }
        }

        public void ShowLoader()
        {

            try
            {
                // Uses the global Acr.UserDialogs instance. Any failure is shown in an alert that
                // is not awaited.
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("تحميل البيانات");
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");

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
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Builds the layout: a header row plus a scroll whose seven rows hold the name,
        /// description, prices, an order button, the requirements, the request editor and a second
        /// order button. The popup spans both root rows and is added last, so it draws on top. This
        /// method assigns the label, editor and popup fields that the other methods use.
        /// </summary>
        private void InitializeComponent()
        {
            var regularArabicText = (Style)Xamarin.Forms.Application.Current.Resources["RegularArabicText"];
            var themeColor = (Color)Xamarin.Forms.Application.Current.Resources["Theme_Color"];
            var greyColor = new Color(0.4, 0.4, 0.4, 1);

            NavigationPage.SetHasNavigationBar(this, false);
            FlowDirection = FlowDirection.RightToLeft;
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);

            var root = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            root.RowDefinitions.Add(new RowDefinition { Height = 50 });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var header = new CustomHeaderDarkArabic();
            header.SetValue(CustomHeaderDarkArabic.TitleTextProperty, "تفاصيل الخدمة");
            Grid.SetRow(header, 0);
            root.Children.Add(header);

            var scroll = new ScrollView
            {
                Margin = new Thickness(0, 10, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(scroll, 1);

            var details = new Grid();
            details.RowDefinitions.Add(new RowDefinition { Height = 30 });
            details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            details.RowDefinitions.Add(new RowDefinition { Height = 50 });
            details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            details.RowDefinitions.Add(new RowDefinition { Height = 150 });
            details.RowDefinitions.Add(new RowDefinition { Height = 50 });

            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = regularArabicText,
                FontSize = 17,
                TextColor = themeColor,
                Margin = new Thickness(20, 0, 20, 0)
            };
            nameLabel.SetBinding(Label.TextProperty, "itemdetails.product_name_ar");
            Grid.SetRow(nameLabel, 0);
            details.Children.Add(nameLabel);

            var descriptionLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = regularArabicText,
                FontSize = 13,
                TextColor = themeColor,
                Margin = new Thickness(20, 0, 20, 5),
                LineHeight = 0.8
            };
            descriptionLabel.SetBinding(Label.TextProperty, "itemdetails.description_ar");
            Grid.SetRow(descriptionLabel, 1);
            details.Children.Add(descriptionLabel);

            var priceStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 0, 20, 0)
            };
            Grid.SetRow(priceStack, 2);

            var oldPriceSpan = new Span { TextDecorations = TextDecorations.Strikethrough };
            oldPriceSpan.SetBinding(Span.TextProperty, "itemdetails.old_price");
            var oldPriceText = new FormattedString();
            oldPriceText.Spans.Add(oldPriceSpan);
            oldPriceText.Spans.Add(new Span { Text = " درهم إماراتي", FontSize = 10 });

            oldPriceLabel = new Label
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = regularArabicText,
                FontSize = 11,
                TextColor = greyColor,
                FormattedText = oldPriceText
            };
            priceStack.Children.Add(oldPriceLabel);

            var priceSpan = new Span { FontAttributes = FontAttributes.Bold };
            priceSpan.SetBinding(Span.TextProperty, "itemdetails.price");
            var priceText = new FormattedString();
            priceText.Spans.Add(priceSpan);
            priceText.Spans.Add(new Span { Text = " درهم إماراتي", FontSize = 15 });

            priceLabel = new Label
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Style = regularArabicText,
                FontSize = 16,
                TextColor = themeColor,
                FormattedText = priceText
            };
            priceStack.Children.Add(priceLabel);
            details.Children.Add(priceStack);

            details.Children.Add(CreateOrderButton(3, themeColor, regularArabicText));

            var requirementsFrame = new Frame
            {
                BorderColor = themeColor,
                BackgroundColor = Color.LightYellow,
                CornerRadius = 10,
                Padding = new Thickness(10),
                HasShadow = false,
                Margin = new Thickness(20, 5)
            };
            Grid.SetRow(requirementsFrame, 4);

            var requirementsGrid = new Grid();
            var requirementsLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start,
                Style = regularArabicText,
                TextColor = themeColor,
                FontSize = 13,
                LineBreakMode = LineBreakMode.WordWrap
            };
            requirementsLabel.SetBinding(Label.TextProperty, "itemdetails.requirements_ar");
            requirementsGrid.Children.Add(requirementsLabel);

            var handsImage = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://DrasaVel.SvgImages.hands_down-01.svg")
            };
            var handsTap = new TapGestureRecognizer();
            handsTap.SetBinding(TapGestureRecognizer.CommandProperty, "LoginIconCommand");
            handsImage.GestureRecognizers.Add(handsTap);
            requirementsGrid.Children.Add(handsImage);

            requirementsFrame.Content = requirementsGrid;
            details.Children.Add(requirementsFrame);

            var requestFrame = new Frame
            {
                BorderColor = themeColor,
                BackgroundColor = Color.White,
                CornerRadius = 0,
                Padding = new Thickness(10),
                HasShadow = false,
                Margin = new Thickness(20, 5)
            };
            Grid.SetRow(requestFrame, 5);

            request_description = new CustomEditor
            {
                StyleId = "Arabic",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Placeholder = "يرجى إدخال كافة المعلومات المطلوبة هنا",
                PlaceholderColor = greyColor,
                FontFamily = "DroidArabicKufi.ttf#DroidArabicKufi",
                FontSize = 11
            };
            request_description.SetBinding(Editor.TextProperty, "ServiceRequestText");
            requestFrame.Content = request_description;
            details.Children.Add(requestFrame);

            details.Children.Add(CreateOrderButton(6, themeColor, regularArabicText));

            scroll.Content = details;
            root.Children.Add(scroll);

            popup = new Grid
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(popup, 0);
            Grid.SetRowSpan(popup, 2);

            popup.Children.Add(new BoxView
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Opacity = 0.8
            });

            var popupFrame = new Frame
            {
                BorderColor = themeColor,
                BackgroundColor = themeColor,
                CornerRadius = 5,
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

            var warningImage = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                HeightRequest = 90,
                WidthRequest = 90,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://DrasaVel.SvgImages.exclamatory_icon-01.svg")
            };
            var warningTap = new TapGestureRecognizer();
            warningTap.SetBinding(TapGestureRecognizer.CommandProperty, "LoginIconCommand");
            warningImage.GestureRecognizers.Add(warningTap);
            Grid.SetRow(warningImage, 0);
            popupGrid.Children.Add(warningImage);

            var popupTitle = new Label
            {
                Text = "المعلومات المطلوبة",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = regularArabicText,
                FontSize = 20,
                TextColor = themeColor,
                Margin = new Thickness(20, 0, 5, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(popupTitle, 1);
            popupGrid.Children.Add(popupTitle);

            var popupMessage = new Label
            {
                Text = "يرجى توفير المعلومات المطلوبة أدناه قبل تأكيد الطلب",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = regularArabicText,
                FontSize = 14,
                TextColor = themeColor,
                Margin = new Thickness(20, 0, 5, 5),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(popupMessage, 2);
            popupGrid.Children.Add(popupMessage);

            var okFrame = new Frame
            {
                BackgroundColor = themeColor,
                CornerRadius = 5,
                HasShadow = false,
                Padding = new Thickness(0),
                Margin = new Thickness(20, 5)
            };
            Grid.SetRow(okFrame, 3);
            var okTap = new TapGestureRecognizer();
            okTap.Tapped += PopUpOkButton;
            okFrame.GestureRecognizers.Add(okTap);
            okFrame.Content = new Label
            {
                Text = "موافق",
                TextColor = Color.White,
                Style = regularArabicText,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            popupGrid.Children.Add(okFrame);

            popupFrame.Content = popupGrid;
            popup.Children.Add(popupFrame);
            root.Children.Add(popup);

            Content = root;
        }

        /// <summary>
        /// Both order buttons come from here, in details rows 3 and 6, so they look and act the
        /// same.
        /// </summary>
        private Frame CreateOrderButton(int row, Color themeColor, Style regularArabicText)
        {
            var orderFrame = new Frame
            {
                BackgroundColor = themeColor,
                CornerRadius = 5,
                HasShadow = false,
                Padding = new Thickness(0),
                Margin = new Thickness(20, 5)
            };
            Grid.SetRow(orderFrame, row);

            var orderTap = new TapGestureRecognizer();
            // Every order button leads to addbag.
            orderTap.Tapped += addbag;
            orderFrame.GestureRecognizers.Add(orderTap);

            orderFrame.Content = new Label
            {
                Text = "أطلب الآن",
                TextColor = Color.White,
                Style = regularArabicText,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12
            };
            return orderFrame;
        }
    }
}
