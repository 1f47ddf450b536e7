using DrasaVel.Controls;
using FFImageLoading.Svg.Forms;
using Syncfusion.ListView.XForms;
using System;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en.TabPages
{ 
    public partial class OrderSummaryPage : ContentPage
    {
        /// <summary>
        /// Builds the whole page in code; the list binds to its inherited context for cart items.
        /// </summary>
        public OrderSummaryPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Pop-ups are added after the content and span all rows, so they draw over it.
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
            var orderItemTemplate = new OrderItemTemplate { root = this };
            orderList.ItemTemplate = new DataTemplate(orderItemTemplate.LoadDataTemplate);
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
            grandTotalValue.SetBinding(Span.TextProperty, new Binding("shoppingcartitems.total_price_str", stringFormat: "AED {0}"));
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
    }
}
