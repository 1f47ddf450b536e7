using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Newtonsoft.Json;
using Xamarin.Auth;
using DrasaVel.Views;
using DrasaVel.Models;
using DrasaVel.Controls;
using DrasaVel.Helpers;
using Acr.UserDialogs;
using System.Drawing;
using Color = Xamarin.Forms.Color;
using Device = Xamarin.Forms.Device;
using Permission = Xamarin.Essentials.Permissions;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Syncfusion.XForms.Buttons;
using Application = Xamarin.Forms.Application;
namespace DrasaVel.Views.ar
{
    public partial class ordersummarypage : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Builds the page in code. Both pop-up overlays span all three root rows and are added
        /// last, so they draw above the header and content. The order list and the service prompt
        /// share content row 3.
        /// </summary>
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
            var itemTemplateLoader = new OrderItemTemplateLoader();
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, orderList, contentGrid, rootGrid, this };
            itemTemplateLoader.root = this;
            orderList.ItemTemplate = itemTemplate;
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
            grandTotalValue.SetBinding(Span.TextProperty, new Binding("shoppingcartitems.total_price_str", stringFormat: " {0}"));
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

        private static object StaticResource(string key)
        {
            // Throws if the key is missing from the application resources.
            return Application.Current.Resources[key];
        }

        private static ImageSource SvgResource(string uri)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(uri);
        }
    }
}
