using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class paymentmethodforguest : ContentPage
    {
        /// <summary>
        /// Arabic-language payment screen for a guest order, listing each ordered service with its
        /// picture, name, service code and price in UAE dirhams.
        /// </summary>
        public paymentmethodforguest()
        {
            InitializeComponent();

            // The page is its own binding context, so the XAML can bind to the DataTemplate
            // property below.
            BindingContext = this;
            OrderBy();
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the user cannot leave this
            // screen with the back button.
            return true;
        }
        public void OrderBy()
        {
            // The list is fetched asynchronously and assigned on the main thread, because
            // ItemsSource must be set on the UI thread; the constructor returns before the list is
            // filled.
            Device.BeginInvokeOnMainThread(new Action(async () =>
            {

                // The order is chosen by the shared Variables.UserId and Variables.OrderId, so
                // both must be set before this page is created.
                ord.ItemsSource = await ConsultationRequest.GetProductOrderList(Variables.UserId, Variables.OrderId);
            }));
        }

        /// <summary>
        /// used to retrieve the content of each item in the order list 
        /// </summary>
        public DataTemplate DataTemplate
        {
            // Each read of this property builds a new template, and every ViewCell it makes gets
            // its own grid and controls.
            get
            {
                return new DataTemplate(() =>
                {
                    var grid = new Grid
                    {
                        ColumnSpacing = 4,
                        Margin = new Thickness(5),
                        VerticalOptions = LayoutOptions.Center,
                        RowDefinitions =
                        {
                            new RowDefinition {Height = GridLength.Auto},
                            new RowDefinition {Height = 20},
                            new RowDefinition {Height = 20}


                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition {Width = 70},
                            new ColumnDefinition {Width = 20},
                            new ColumnDefinition {Width = GridLength.Star},

                        }
                    };
                    var img = new FFImageLoading.Svg.Forms.SvgCachedImage
                    {
                        HeightRequest = 70,
                        WidthRequest = 70,
                        Aspect = Aspect.Fill,
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Center
                    };
                    // The source is bound through the CachedImage property, so the item's image
                    // file path under itemmodel sets the SVG source.
                    img.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "itemmodel.img_file");
                    grid.Children.Add(img, 0, 0);
                    // The picture spans all three rows in column 0, so the name, code and price in
                    // column 2 stack beside it. The 20-unit column 1 stays empty as a gap.
                    Grid.SetRowSpan(img, 3);
                    Grid.SetColumn(img, 0);
                    var from = new Label
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 15,
                        Style = (Style)Application.Current.Resources["RegularArabicText"],

                        TextColor = (Color)Application.Current.Resources["HeaderColor"],

                        VerticalTextAlignment = TextAlignment.Center
                    };
                    // The name comes from the nested itemmodel, while the code and price below
                    // bind to fields on the item itself.
                    from.SetBinding(Label.TextProperty, "itemmodel.product_name_ar");
                    grid.Children.Add(from, 2, 0);

                    var skucode = new Label
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 12,
                        Style = (Style)Application.Current.Resources["RegularArabicText"],

                        TextColor = (Color)Application.Current.Resources["HeaderColor"],

                        FormattedText = new FormattedString
                        {
                            Spans =
                            {
                                new Span {Text="رمز الخدمة: " },
                                new Span{}.initBinding("sku_code")
                            }
                        }
                    };

                    grid.Children.Add(skucode, 2, 1);


                    var model = new Label
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 13,
                        Style = (Style)Application.Current.Resources["RegularArabicText"],

                        TextColor = (Color)Application.Current.Resources["HeaderColor"],

                        FormattedText = new FormattedString
                        {
                            Spans =
                            {
                                new Span {Text="تكلفة الخدمة"},
                                new Span{}.initBinding("total_price"),
                                new Span {Text=" درهم إماراتي"}
                            }
                        }
                    };
                    grid.Children.Add(model, 2, 2);
                    return new ViewCell { View = grid };
                });
            }
        }
    }

}
