using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Net.Http;
using DrasaVel.Models;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class orderdetails : ContentPage
    {
        public orderdetails()
        {
            InitializeComponent();
        }

        private sealed partial class gd
        {
            internal object LoadDataTemplate()
            {
                var item = new Grid
                {
                    RowSpacing = 2,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 5)
                };
                // A fresh name scope per item keeps the "Item" name unique within each template
                // instance.
                var nameScope = new NameScope();
                NameScope.SetNameScope(item, nameScope);
                ((INameScope)nameScope).RegisterName("Item", item);
                if (item.StyleId == null)
                {
                    item.StyleId = "Item";
                }

                // Row heights are fixed at 30 and 20 for name and code; the price row sizes to its
                // content.
                item.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                item.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                item.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var productName = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 16
                };
                // The name binds through the nested itemmodel path, while the code and price bind
                // directly on the item's context.
                productName.SetBinding(Label.TextProperty, "itemmodel.product_name_en");
                productName.Style = (Style)FindResource("RegularText");
                // Locally set values such as TextColor and FontSize take precedence over setters
                // in the applied style.
                productName.TextColor = (Color)FindResource("HeaderColor");
                Grid.SetRow(productName, 0);
                item.Children.Add(productName);

                var skuCode = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                skuCode.Style = (Style)FindResource("RegularArabicText");
                skuCode.TextColor = (Color)FindResource("HeaderColor");
                skuCode.FontSize = 12;
                // A fixed Arabic label span is followed by a span bound to the value, so only the
                // value changes per item.
                var skuCodeText = new FormattedString();
                skuCodeText.Spans.Add(new Span { Text = "رمز الخدمة: " });
                var skuCodeValue = new Span();
                skuCodeValue.SetBinding(Span.TextProperty, "sku_code");
                skuCodeText.Spans.Add(skuCodeValue);
                skuCode.FormattedText = skuCodeText;
                Grid.SetRow(skuCode, 1);
                item.Children.Add(skuCode);

                var unitPrice = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                };
                unitPrice.Style = (Style)FindResource("RegularArabicText");
                unitPrice.TextColor = (Color)FindResource("HeaderColor");
                var unitPriceText = new FormattedString();
                unitPriceText.Spans.Add(new Span { Text = "تكلفة الخدمة: " });
                var unitPriceValue = new Span();
                unitPriceValue.SetBinding(Span.TextProperty, "item_unit_price");
                unitPriceText.Spans.Add(unitPriceValue);
                unitPrice.FormattedText = unitPriceText;
                Grid.SetRow(unitPrice, 2);
                item.Children.Add(unitPrice);

                return item;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var value in parentValues)
                    {
                        // Each ancestor's own resources are checked in the order parentValues
                        // yields them, and the first match wins, so nearer overrides must come
                        // earlier in that sequence.
                        if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                        {
                            return resource;
                        }
                    }
                }
                // If no ancestor has the key, the application dictionary is used, and its indexer
                // throws when the key is absent there too.
                return Application.Current.Resources[key];
            }
        }
    }
}
