using DrasaVel.Controls;
using DrasaVel.CustomRenderer;
using DrasaVel.Models;
using FFImageLoading.Svg.Forms;
using Syncfusion.SfNavigationDrawer.XForms;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class servicedetails : ContentPage
    {
        public servicedetails(string langauge)
        {
            GetInformation();
            // InitializeComponent assigns aed1, aed2, popup and request_description, so any code
            // that touches those fields must run after this call.
            InitializeComponent();
        }

        /// <summary>
        /// Builds the page in code. The popup spans both root rows and is added last, so it draws
        /// over the header and the scroll view.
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

            aed1 = new Label
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = regularArabicText,
                FontSize = 11,
                TextColor = greyColor,
                FormattedText = oldPriceText
            };
            priceStack.Children.Add(aed1);

            var priceSpan = new Span { FontAttributes = FontAttributes.Bold };
            priceSpan.SetBinding(Span.TextProperty, "itemdetails.price");
            var priceText = new FormattedString();
            priceText.Spans.Add(priceSpan);
            priceText.Spans.Add(new Span { Text = " درهم إماراتي", FontSize = 15 });

            aed2 = new Label
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Style = regularArabicText,
                FontSize = 16,
                TextColor = themeColor,
                FormattedText = priceText
            };
            priceStack.Children.Add(aed2);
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
        /// Called for detail rows 3 and 6. Each call builds a new frame, because one view cannot
        /// sit in two rows. Both buttons fire addbag.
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
