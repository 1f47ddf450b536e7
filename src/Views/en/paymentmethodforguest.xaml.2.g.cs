#pragma warning disable 1591

namespace DrasaVel.Views.en {
    using FFImageLoading.Svg.Forms;
    using Xamarin.Forms;

    public partial class paymentmethodforguest : global::Xamarin.Forms.ContentPage {

        internal object LoadDataTemplate ()
        {
            var grid = new Grid {
                ColumnSpacing = 4D,
                Margin = new Thickness (5D),
                VerticalOptions = LayoutOptions.Center,
            };
            grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (20D) });
            grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (20D) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (70D) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (20D) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

            var img_item = new SvgCachedImage {
                HeightRequest = 70D,
                WidthRequest = 70D,
                Aspect = global::Xamarin.Forms.Aspect.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
            };
            Grid.SetRow (img_item, 0);
            Grid.SetRowSpan (img_item, 3);
            Grid.SetColumn (img_item, 0);
            img_item.SetBinding (SvgCachedImage.SourceProperty, "itemmodel.img_file");
            grid.Children.Add (img_item);

            var lblEduTitle = new Label {
                FontSize = 15D,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
            };
            Grid.SetRow (lblEduTitle, 0);
            Grid.SetColumn (lblEduTitle, 2);
            lblEduTitle.SetBinding (Label.TextProperty, new Binding ("itemmodel.product_name_en", stringFormat: "Service Name:  {0}"));
            lblEduTitle.SetDynamicResource (VisualElement.StyleProperty, "RegularText");
            lblEduTitle.SetDynamicResource (Label.TextColorProperty, "HeaderColor");
            lblEduTitle.VerticalTextAlignment = TextAlignment.Center;
            grid.Children.Add (lblEduTitle);

            var lblEduTitle1 = new Label {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12D,
            };
            Grid.SetRow (lblEduTitle1, 1);
            Grid.SetColumn (lblEduTitle1, 2);
            lblEduTitle1.SetDynamicResource (VisualElement.StyleProperty, "BoldText");
            lblEduTitle1.SetDynamicResource (Label.TextColorProperty, "HeaderColor");
            var formattedString = new FormattedString ();
            formattedString.Spans.Add (new Span { Text = "Service Code: " });
            var span2 = new Span ();
            span2.SetBinding (Span.TextProperty, "sku_code");
            formattedString.Spans.Add (span2);
            lblEduTitle1.FormattedText = formattedString;
            grid.Children.Add (lblEduTitle1);

            var lblEduTitle3 = new Label {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 13D,
            };
            Grid.SetRow (lblEduTitle3, 2);
            Grid.SetColumn (lblEduTitle3, 2);
            lblEduTitle3.SetDynamicResource (VisualElement.StyleProperty, "BoldText");
            lblEduTitle3.SetDynamicResource (Label.TextColorProperty, "HeaderColor");
            var formattedString2 = new FormattedString ();
            formattedString2.Spans.Add (new Span { Text = "Service charge: AED " });
            var span4 = new Span ();
            span4.SetBinding (Span.TextProperty, "total_price");
            formattedString2.Spans.Add (span4);
            lblEduTitle3.FormattedText = formattedString2;
            grid.Children.Add (lblEduTitle3);

            return new ViewCell { View = grid };
        }
    }
}

#pragma warning restore 1591
