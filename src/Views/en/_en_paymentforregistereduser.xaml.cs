using System;
using DrasaVel.Controls;
using DrasaVel.ViewModel;
using FFImageLoading.Svg.Forms;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class paymentforregistereduser : ContentPage
    {
        PaymentForRegisteredUserViewModel VM;
        public paymentforregistereduser()
        {
            InitializeComponent();
            // Every row gets a fixed height of 100, which fits the 70-unit image plus the 5-unit
            // margin above and below the grid.
            lst.ItemSize = 100;
            lst.BindingContextChanged += Lst_BindingContextChanged;

        }

        private void Lst_BindingContextChanged(object sender, System.EventArgs e)
        {
            // This runs each time the list's binding context changes, so the flags are reset for
            // each new view model.
            VM = lst.BindingContext as PaymentForRegisteredUserViewModel;
            // Both flags start true so the page shows its loading and empty states until the view
            // model reports data.
            VM.IsEmpty = true;
            VM.IsLoading = true;
        }

        /// <summary>
        /// Builds the row layout in code: a picture on the left and three text lines on the right.
        /// </summary>
        private sealed class PaymentItemTemplate
        {
            /// <summary>
            /// This returns a new cell on each call, so every row gets its own views and bindings.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                var grid = new Grid
                {
                    ColumnSpacing = 4,
                    Margin = new Thickness(5),
                    VerticalOptions = LayoutOptions.Center
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The Auto first row fits the name, and the code and charge lines get 20 units
                // each.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
                // This column holds no view and only adds space. With ColumnSpacing 4 the text
                // starts 4 + 20 + 4 = 28 units right of the picture.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var image = new SvgCachedImage
                {
                    HeightRequest = 70,
                    WidthRequest = 70,
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(image, 0);
                // The picture spans all three rows so it sits beside the name, code and charge
                // lines.
                Grid.SetRowSpan(image, 3);
                Grid.SetColumn(image, 0);
                // The picture and the name bind through "itemmodel", but the code and charge bind
                // on the row item itself.
                image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("itemmodel.img_file"));
                grid.Children.Add(image);

                var nameLabel = new Label
                {
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 2);
                nameLabel.SetBinding(Label.TextProperty, new Binding("itemmodel.product_name_en", stringFormat: "Service Name:  {0}"));
                nameLabel.SetDynamicResource(VisualElement.StyleProperty, "RegularText");
                nameLabel.SetDynamicResource(Label.TextColorProperty, "HeaderColor");
                grid.Children.Add(nameLabel);

                var codeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 12
                };
                Grid.SetRow(codeLabel, 1);
                Grid.SetColumn(codeLabel, 2);
                codeLabel.SetDynamicResource(VisualElement.StyleProperty, "BoldText");
                codeLabel.SetDynamicResource(Label.TextColorProperty, "HeaderColor");
                var codeText = new FormattedString();
                codeText.Spans.Add(new Span { Text = "Service Code: " });
                var codeSpan = new Span();
                // A span takes the label's binding context, so "sku_code" resolves against the row
                // item.
                codeSpan.SetBinding(Span.TextProperty, new Binding("sku_code"));
                codeText.Spans.Add(codeSpan);
                codeLabel.FormattedText = codeText;
                grid.Children.Add(codeLabel);

                var chargeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 13
                };
                Grid.SetRow(chargeLabel, 2);
                Grid.SetColumn(chargeLabel, 2);
                chargeLabel.SetDynamicResource(VisualElement.StyleProperty, "BoldText");
                chargeLabel.SetDynamicResource(Label.TextColorProperty, "HeaderColor");
                var chargeText = new FormattedString();
                chargeText.Spans.Add(new Span { Text = "Service charge: AED " });
                var chargeSpan = new Span();
                chargeSpan.SetBinding(Span.TextProperty, new Binding("total_price"));
                chargeText.Spans.Add(chargeSpan);
                chargeLabel.FormattedText = chargeText;
                grid.Children.Add(chargeLabel);

                cell.View = grid;
                return cell;
            }
        }
    }
}
