using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace DrasaVel.Views.en.TabPages
{
    public partial class OrderSummaryPage : ContentPage
    {
        public void LoadDataTemplate()
        {

            // The factory runs once per card, so every control, binding and gesture recognizer
            // below is created fresh for each cart entry and none is shared between cards.
            DataTemplate serviceTemplate = new DataTemplate(() =>
            {
                // Six rows in column 1 hold name, code, price, request, view button and remove
                // button; column 0 is a fixed 100 wide for the 80 by 80 image.
                Grid Item = new Grid()
                {

                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 2,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = 15 },
                        new RowDefinition { Height = 18 },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition{Height =30 }
                    },

                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = 100},
                        new ColumnDefinition { Width = GridLength.Auto}
                    }
                };
                Frame frame = new Frame
                {
                    BorderColor = (Color)Application.Current.Resources["Theme_Color"],
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    CornerRadius = 10,
                    Padding = new Thickness(5),
                    Margin = new Thickness(0, 5)

                };

                // These repeat values already set in the initializer above; removing one pair
                // without the other changes nothing.
                Item.SetValue(Grid.RowSpacingProperty, 2.0);
                Item.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                Item.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);

                //row 0 ,col 0  svg
                SvgCachedImage itemimg = new SvgCachedImage();
                Binding itemimgbind = new Binding();
                itemimgbind.Path = "itemmodel.img_file";
                // The source is set on CachedImage.SourceProperty, which SvgCachedImage inherits,
                // so the SVG loader resolves the bound img_file value.
                itemimg.SetBinding(CachedImage.SourceProperty, itemimgbind);

                Grid.SetRow(itemimg, 0);
                // Spanning all six rows keeps the image beside the whole text column instead of
                // stretching the first Auto row to 80 units.
                Grid.SetRowSpan(itemimg, 6);
                     itemimg.HeightRequest = 80;
                     itemimg.WidthRequest = 80;
                     itemimg.HorizontalOptions =LayoutOptions.Center;
                     itemimg.VerticalOptions = LayoutOptions.Center;
                     Item.Children.Add(itemimg);

                //row 0 ,col 1  name
                Label itemname = new Label();

                Binding itemnamebind = new Binding();
                itemnamebind.Path = "itemmodel.product_name_en";
                itemname.SetBinding(Label.TextProperty, itemnamebind);
                itemname.Style = (Style)Application.Current.Resources["MediumText"];
                itemname.TextColor = (Color)Application.Current.Resources["Theme_Color"];
                itemname.FontSize = 16;
                // Tail truncation on a single line keeps long service names from pushing the fixed
                // 15 and 18 high code and price rows down.
                itemname.LineBreakMode = LineBreakMode.TailTruncation;
                itemname.HorizontalOptions= LayoutOptions.Start;
                itemname.VerticalOptions = LayoutOptions.Center;
                itemname.HorizontalTextAlignment = TextAlignment.Start;
                Grid.SetRow(itemname, 0);
                Grid.SetColumn(itemname, 1);
                Item.Children.Add(itemname);

                Label itemtype = new Label();
                itemtype.HorizontalOptions= LayoutOptions.Fill;
                itemtype.HorizontalTextAlignment = TextAlignment.Start;
                itemtype.VerticalOptions = LayoutOptions.Fill;
                itemtype.VerticalTextAlignment = TextAlignment.Center;

                itemtype.Style= (Style)Application.Current.Resources["BoldText"];
                itemtype.FontSize = 12;
                itemtype.TextColor= (Color)Application.Current.Resources["Theme_Color"];
                Span itemtypecode = new Span();
                // "sku_code" is read from the cart entry itself, while the name, image and request
                // text come from its nested itemmodel; the two path roots must match the entry's
                // shape.
                itemtypecode.SetBinding(Span.TextProperty, "sku_code");
                itemtype.FormattedText = new FormattedString()
                {
                    Spans =
                    {
                        new Span(){Text="Service Code: "},
                        itemtypecode
                    },
                };
                Grid.SetRow(itemtype, 1);
                Grid.SetColumn(itemtype, 1);
                Item.Children.Add(itemtype);

                Label itemamt = new Label();
                itemamt.HorizontalOptions = LayoutOptions.Start;
                itemamt.HorizontalTextAlignment = TextAlignment.Start;
                itemamt.VerticalOptions = LayoutOptions.Fill;
                itemamt.VerticalTextAlignment = TextAlignment.Center;
                itemamt.Style = (Style)Application.Current.Resources["BoldText"];
                itemamt.FontSize = 14;
                itemamt.TextColor = (Color)Application.Current.Resources["Theme_Color"];
                Span itemamtprice = new Span();
                // The price is bound as already formatted text, so any number formatting has to be
                // done before it reaches this span.
                itemamtprice.SetBinding(Span.TextProperty, "total_price_strlist");
                itemamt.FormattedText = new FormattedString()
                {
                    Spans =
                    {
                        new Span(){Text="Price: AED "},
                        itemamtprice
                    },
                };
                Grid.SetRow(itemamt, 2);
                Grid.SetColumn(itemamt, 1);
                Item.Children.Add(itemamt);

                Span itemservdesc = new Span() { Style = (Style)Application.Current.Resources["SpanRegularText"] };
                itemservdesc.SetBinding(Span.TextProperty, "itemmodel.request_description");
                // MaxLines 1 shows only the opening of the request; the full text is reached
                // through the view button bound to the same entry.
                Label itemservamt = new Label()
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Fill,
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Start,
                    FontSize = 12,
                    TextColor = (Color)Application.Current.Resources["Theme_Color"],
                    FormattedText = new FormattedString()
                    {
                        Spans =
                        {
                            new Span(){Text="Request: ",Style=(Style)Application.Current.Resources["SpanBoldText"]},
                            itemservdesc
                        }
                    }
                };
                Grid.SetRow(itemservamt, 3);
                Grid.SetColumn(itemservamt, 1);
                Item.Children.Add(itemservamt);

                // The 100 height request sits in an Auto row with VerticalOptions Fill, so this
                // button sets that row's height rather than the other way round.
                Frame Itemviewmore = new Frame()
                {
                    HeightRequest = 100,
                    WidthRequest = 200,
                    BackgroundColor = (Color)Application.Current.Resources["Theme_Color"],
                    Content = new Label()
                    {
                        Text = "View Request Description",
                        TextColor = Color.White,
                        FontSize = 13,
                        Style = (Style)Application.Current.Resources["RegularText"],
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    },
                    CornerRadius = 5,
                    HasShadow = false,
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Fill
                };

                TapGestureRecognizer tapView = new TapGestureRecognizer();
                tapView.Tapped += viewmore;
                // Binding "." passes the card's whole cart entry as CommandParameter, so the
                // handler can tell which entry was tapped without keeping its own index.
                tapView.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                Itemviewmore.GestureRecognizers.Add(tapView);

                Grid.SetRow(Itemviewmore, 4);
                Grid.SetColumn(Itemviewmore, 1);
                Item.Children.Add(Itemviewmore);

                // The 30 height request matches the fixed 30 last row, so the remove button fills
                // it exactly.
                Frame RemoveView = new Frame()
                {
                    HeightRequest = 30,
                    WidthRequest = 100,
                    Padding = new Thickness(0),
                    CornerRadius = 5,
                    HasShadow = false,
                    BackgroundColor= (Color)Application.Current.Resources["Theme_Color"],
                    Content = new Label()
                    {
                        Text="Remove",
                        TextColor=Color.White,
                        FontSize= 13,
                        Style = (Style)Application.Current.Resources["RegularText"],
                        HorizontalOptions=LayoutOptions.Center,
                        VerticalOptions=LayoutOptions.Center
                    },
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };

                TapGestureRecognizer tapView1 = new TapGestureRecognizer();
                tapView1.Tapped += Deletefromcart;
                // Same whole-entry parameter as the view button; the remove handler relies on it
                // to know which cart entry to delete.
                tapView1.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                RemoveView.GestureRecognizers.Add(tapView1);
                // Placement by SetValue on the attached properties is the same as Grid.SetColumn
                // and Grid.SetRow used elsewhere.
                RemoveView.SetValue(Grid.ColumnProperty, 1);
                RemoveView.SetValue(Grid.RowProperty, 5);
                Item.Children.Add(RemoveView);
                frame.Content = Item;
                return frame;
            });

            // The template only takes effect on cards created after this assignment, so it should
            // be set before items are given to the list.
            orderSummaryArea.ItemTemplate = serviceTemplate;

        }
    }
}
