using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace DrasaVel.Views.ar
{
    public partial class paymentforregistereduser : ContentPage
    {
        private sealed partial class gt
        {
            /// <summary>
            /// Builds one list row. It returns object so it can serve as a DataTemplate factory,
            /// and each call yields a fresh ViewCell.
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
                // The code and price rows are fixed at 20 units each, so only the name row grows
                // with its text.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
                // This 20-wide column holds nothing. Together with ColumnSpacing 4 on each side,
                // it pushes the text 48 units right of the picture.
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
                // The picture spans all three rows, so it sits beside the name, code and price in
                // the 70-wide first column.
                Grid.SetRowSpan(image, 3);
                Grid.SetColumn(image, 0);
                // The image and name bind through itemmodel, while the code and price bind
                // straight to the row's binding context. The item must expose both shapes.
                image.SetBinding(CachedImage.SourceProperty, new Binding("itemmodel.img_file"));
                grid.Children.Add(image);

                var nameLabel = new Label();
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 2);
                nameLabel.SetBinding(Label.TextProperty, new Binding("itemmodel.product_name_ar"));
                nameLabel.FontSize = 15;
                nameLabel.HorizontalOptions = LayoutOptions.Start;
                nameLabel.VerticalOptions = LayoutOptions.Center;
                // Values set directly on the label take precedence over the style, so FontSize
                // keeps 15 whatever RegularArabicText sets.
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
                var codeText = new FormattedString();
                codeText.Spans.Add(new Span { Text = "رمز الخدمة: " });
                var codeSpan = new Span();
                // This span is filled from sku_code after the fixed caption, so the caption and
                // the code read as one line.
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

            private object FindResource(string key)
            {
                // Entries in parentValues are searched in order and the first one holding the key
                // wins, so they override application-level resources of the same name.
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
                // Null means the key was found nowhere. The (Color) casts below unbox the result,
                // so HeaderColor must resolve or building the row throws.
                return null;
            }
        }
    }
}
