using DrasaVel.Models;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ordersummarypage : ContentPage
    {
        public ordersummarypage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Page resources win over application resources; a key found in neither makes the indexer
        /// on Application.Current.Resources throw KeyNotFoundException.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private DataTemplate CreateOrderItemTemplate()
        {
            // The factory runs once per realized cell, so each item gets its own view tree and
            // resources are looked up per cell; the casts throw if a key holds a different type.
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
                // Rows 0 to 5 hold, in order: name, service code, price, request, details button
                // and delete button. Adding a row means shifting every Grid.SetRow index below it.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The service code row is fixed at 20 units rather than Auto, so a long code is
                // clipped instead of pushing the rows below it down.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The delete row is 30 units high to fit its 25-unit frame plus a small gap; the
                // details button sits in an Auto row.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                // Column 0 is fixed at 100 units so the 80-unit image has 10 units of space on
                // each side; column 1 takes the rest of the width for text.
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
                // Spanning all six rows keeps the image in column 0 beside every text row and both
                // buttons; with a smaller span the later rows would lose the image column
                // alignment.
                Grid.SetRowSpan(productImage, 6);
                // Item fields come from a nested itemmodel, while sku_code and total_price_strlist
                // are bound on the item itself, so both objects must expose these names.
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

                // The price is bound as text and placed between a fixed prefix and a dirham
                // suffix, so the bound value must be a number string without a currency sign, for
                // example "150" gives "تكلفة الخدمة: 150 درهم إماراتي".
                var priceSpan = new Span();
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

                // The description span carries its own style while the prefix span uses the
                // regular text style, so the two parts of the line can differ in look.
                var descriptionSpan = new Span { Style = (Style)GetResource("SpanArabicRegularText") };
                descriptionSpan.SetBinding(Span.TextProperty, "itemmodel.request_description");
                var requestText = new FormattedString();
                requestText.Spans.Add(new Span { Text = "طلب: ", Style = regularArabicText });
                requestText.Spans.Add(descriptionSpan);
                // MaxLines of 1 with tail truncation keeps each item the same height however long
                // the request description is.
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
                // Binding "." passes the whole bound item as CommandParameter, so the Tapped
                // handler can tell which cart entry was tapped without searching the list.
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
                detailsFrame.GestureRecognizers.Add(detailsTap);
                Grid.SetRow(detailsFrame, 4);
                Grid.SetColumn(detailsFrame, 1);
                itemGrid.Children.Add(detailsFrame);

                var deleteTap = new TapGestureRecognizer();
                deleteTap.Tapped += Deletefromcart;
                // Same whole-item parameter as the details button, so the delete handler receives
                // the exact entry to remove.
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
                deleteFrame.GestureRecognizers.Add(deleteTap);
                Grid.SetRow(deleteFrame, 5);
                Grid.SetColumn(deleteFrame, 1);
                itemGrid.Children.Add(deleteFrame);

                // The outer frame draws the themed border and a 5-unit vertical margin, so
                // neighbouring items stay 10 units apart.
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
