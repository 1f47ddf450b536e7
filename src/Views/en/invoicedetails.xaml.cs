/*
 * Shows one invoice's details on a page whose entire layout is built in code, with every value
 * bound to a view model created for the given invoice id. When the page appears, it checks for
 * internet access and either opens the network error page or creates the view model and makes it
 * the binding context. After that it adjusts the paid badge and the order list height from the
 * loaded data. The summary, shipping and totals sections come from small static factory helpers,
 * and each order row comes from the nested item template.
 */
using System;
using System.Threading.Tasks;
using DrasaVel.ViewModel;
using DrasaVel.Views.ar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Acr.UserDialogs;
using System.Web;
using DrasaVel.Controls;
using FFImageLoading.Svg.Forms;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using Xamarin.Forms.Internals;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class invoicedetails : ContentPage
    {
        public invoicedetailsviewmodel model;
        public String invoiceid;
        /// <summary>
        /// Only stores the id. The view model is created later in OnAppearing, so the page must
        /// appear before any data is requested.
        /// </summary>
        public invoicedetails (string id)
        {
            try
            {
                InitializeComponent ();
                invoiceid = id;
            }
            catch(Exception err)
            {
                DisplayAlert("Error", err.Message, "Ok");
            }
        }
        /// <summary>
        /// Any exception here is reported in an alert, including one thrown by the view model or by
        /// a missing invoicedetails or Orderlist.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Without internet it stops after pushing the error page, so model and
                // BindingContext stay unset for this appearance.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                ShowLoader();
                model = new invoicedetailsviewmodel(invoiceid);
                // The loading dialog is hidden on the main thread 250 ms after the view model
                // constructor returns, and the binding context is assigned after that delay.
                await Task.Delay(250).ContinueWith(arg =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();
                    });
                });
                this.BindingContext = model;
                // The paid badge starts visible in the layout and is hidden when payment_date is
                // null or empty.
                paidImage.IsVisible = !string.IsNullOrEmpty(model.invoicedetails.payment_date);
                // Each order row is given 100 units, plus one. For example, 3 orders give a height
                // of 301.
                orderList.HeightRequest = (model.invoicedetails.Orderlist.Count * 100) + 1;
            }
            catch (Exception err)
            {
                await DisplayAlert("Error", err.Message, "Ok");
            }
        }
        async void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
        }
        public void ShowLoader()
        {
            UserDialogs.Instance.ShowLoading("Loading..");
        }
        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }
        /// <summary>
        /// Code-behind only builds the markup; the order list is built by InitializeComponent below.
        /// </summary>
        public invoicedetails()
        {
            InitializeComponent();
        }
        private const string RegularFont = "Montserrat-Regular.otf#Montserrat";

        private SfListView orderList;
        private SvgCachedImage paidImage;

        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var header = new CustomHeaderDark();
            header.SetValue(CustomHeaderDark.TitleTextProperty, "INVOICE DETAILS");
            Grid.SetRow(header, 0);
            rootGrid.Children.Add(header);

            var scrollView = new ScrollView
            {
                Margin = new Thickness(0, 8, 0, 8),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };
            Grid.SetRow(scrollView, 1);

            var contentGrid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 13,
                BackgroundColor = Color.Transparent,
                ColumnSpacing = 0
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 15 });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 15 });

            var titleLabel = new Label
            {
                Text = "Invoice Details",
                TextColor = GetResource<Color>("HeaderColor"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                Style = GetResource<Style>("RegularText")
            };
            AddToGrid(contentGrid, titleLabel, 0, 1);

            paidImage = new SvgCachedImage
            {
                IsVisible = true,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://DrasaVel.SvgImages.paid_label.svg"),
                Aspect = Aspect.Fill,
                HeightRequest = 35,
                WidthRequest = 100
            };
            AddToGrid(contentGrid, paidImage, 0, 1);

            // Client name with invoice and order numbers
            var summaryFrame = new Frame
            {
                CornerRadius = 4,
                Padding = new Thickness(10),
                BorderColor = GetResource<Color>("HeaderColor"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasShadow = false
            };
            var summaryGrid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 3,
                Margin = new Thickness(0)
            };
            summaryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            summaryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var nameLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = GetResource<Color>("HeaderColor"),
                Style = GetResource<Style>("RegularText")
            };
            nameLabel.SetBinding(Label.TextProperty, "Data.Name");
            Grid.SetColumnSpan(nameLabel, 2);
            AddToGrid(summaryGrid, nameLabel, 0, 0);
            AddToGrid(summaryGrid, CreateNumberFrame("Invoice No: ", "invoicedetails.invoice_id"), 1, 0);
            AddToGrid(summaryGrid, CreateNumberFrame("Order No:", "invoicedetails.order_id"), 1, 1);
            summaryFrame.Content = summaryGrid;
            AddToGrid(contentGrid, summaryFrame, 1, 1);

            // Shipping and contact details
            var shippingFrame = new Frame
            {
                CornerRadius = 4,
                BackgroundColor = GetResource<Color>("TabSelectionColor"),
                Padding = new Thickness(10),
                BorderColor = GetResource<Color>("HeaderColor"),
                HasShadow = false,
                IsClippedToBounds = true
            };
            var shippingGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            shippingGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });
            shippingGrid.RowDefinitions.Add(new RowDefinition { Height = 4 });
            shippingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            shippingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            shippingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            shippingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            shippingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            AddToGrid(shippingGrid, CreateShippingLabel("invoicedetails.shipping_name"), 0, 0);
            AddToGrid(shippingGrid, CreateShippingLabel("invoicedetails.shipping_address"), 2, 0);
            AddToGrid(shippingGrid, CreateShippingLabel("invoicedetails.shipping_city"), 3, 0);
            AddToGrid(shippingGrid, CreateShippingLabel("invoicedetails.shipping_country"), 4, 0);
            AddToGrid(shippingGrid, CreateShippingLabel("invoicedetails.email"), 5, 0);
            AddToGrid(shippingGrid, CreateShippingLabel("invoicedetails.phone"), 6, 0);
            shippingFrame.Content = shippingGrid;
            AddToGrid(contentGrid, shippingFrame, 2, 1);

            // Ordered services and totals
            var serviceFrame = new Frame
            {
                CornerRadius = 4,
                Margin = new Thickness(0),
                BackgroundColor = GetResource<Color>("TabSelectionColor"),
                Padding = new Thickness(0),
                BorderColor = GetResource<Color>("HeaderColor"),
                HasShadow = false,
                IsClippedToBounds = false
            };
            var serviceGrid = new Grid
            {
                RowSpacing = 4,
                Padding = new Thickness(10, 8, 10, 8),
                Margin = new Thickness(0)
            };
            serviceGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });
            serviceGrid.RowDefinitions.Add(new RowDefinition { Height = 1 });
            serviceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            serviceGrid.RowDefinitions.Add(new RowDefinition { Height = 1 });
            serviceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            serviceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            serviceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var serviceTitle = new Label
            {
                Text = "Service Details",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Style = GetResource<Style>("RegularText"),
                TextColor = Color.Black
            };
            AddToGrid(serviceGrid, serviceTitle, 0, 0);
            AddToGrid(serviceGrid, CreateSeparator(LayoutOptions.Fill), 1, 0);

            orderList = new SfListView
            {
                StyleId = "orderList",
                SelectionBackgroundColor = Color.Transparent,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                ItemSize = 90
            };
            orderList.SetBinding(SfListView.ItemsSourceProperty, "invoicedetails.Orderlist");
            orderList.ItemTemplate = new DataTemplate(new InvoiceItemTemplate().LoadDataTemplate);
            AddToGrid(serviceGrid, orderList, 2, 0);

            AddToGrid(serviceGrid, CreateSeparator(LayoutOptions.FillAndExpand), 3, 0);
            AddToGrid(serviceGrid, CreateTotalLabel("Total Price: AED ", "invoicedetails.total"), 4, 0);
            AddToGrid(serviceGrid, CreateTotalLabel("Vat Amount: AED ", "invoicedetails.tax_amount"), 5, 0);
            AddToGrid(serviceGrid, CreateTotalLabel("Grand Total: AED ", "invoicedetails.grand_total"), 6, 0);
            serviceFrame.Content = serviceGrid;
            AddToGrid(contentGrid, serviceFrame, 3, 1);

            scrollView.Content = contentGrid;
            rootGrid.Children.Add(scrollView);
            Content = rootGrid;
        }

        /// <summary>
        /// Looks up the key in the application resources once and casts the value. Later changes to
        /// that resource do not reach controls built with it.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Sets the row and column before adding the view, so it is placed in that cell of the
        /// grid.
        /// </summary>
        private static void AddToGrid(Grid grid, View view, int row, int column)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            grid.Children.Add(view);
        }

        /// <summary>
        /// Builds a fixed caption span followed by a bound span. The binding resolves against the
        /// inherited binding context, so "Invoice No: " with invoicedetails.invoice_id shows the
        /// caption followed by the id.
        /// </summary>
        private static FormattedString CreateCaptionedText(string caption, string bindingPath)
        {
            var formattedText = new FormattedString();
            formattedText.Spans.Add(new Span { Text = caption });
            var valueSpan = new Span();
            valueSpan.SetBinding(Span.TextProperty, bindingPath);
            formattedText.Spans.Add(valueSpan);
            return formattedText;
        }

        /// <summary>
        /// Wraps the captioned label in a bordered, rounded frame 30 units tall. The 8-unit label
        /// padding keeps the text off the border.
        /// </summary>
        private static Frame CreateNumberFrame(string caption, string bindingPath)
        {
            var label = new Label
            {
                Padding = new Thickness(8),
                TextColor = GetResource<Color>("HeaderColor"),
                Style = GetResource<Style>("RegularText"),
                FontSize = 12,
                FormattedText = CreateCaptionedText(caption, bindingPath)
            };

            return new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                CornerRadius = 3,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                BorderColor = GetResource<Color>("HeaderColor"),
                Content = label
            };
        }

        /// <summary>
        /// Each shipping line is a black label bound to one path on the page's view model.
        /// </summary>
        private static Label CreateShippingLabel(string bindingPath)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 15,
                Style = GetResource<Style>("RegularText"),
                TextColor = Color.Black
            };
            label.SetBinding(Label.TextProperty, bindingPath);
            return label;
        }

        /// <summary>
        /// The negative horizontal margin of 10 cancels the service grid's 10-unit side padding, so
        /// the line spans the frame's full width.
        /// </summary>
        private static BoxView CreateSeparator(LayoutOptions horizontalOptions)
        {
            return new BoxView
            {
                HorizontalOptions = horizontalOptions,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(-10, 0, -10, 0),
                BackgroundColor = GetResource<Color>("HeaderColor")
            };
        }

        /// <summary>
        /// Right-aligns a caption and bound amount, using the fixed Montserrat font rather than the
        /// RegularText style.
        /// </summary>
        private static Label CreateTotalLabel(string caption, string bindingPath)
        {
            return new Label
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 17,
                FontFamily = RegularFont,
                TextColor = GetResource<Color>("HeaderColor"),
                FormattedText = CreateCaptionedText(caption, bindingPath)
            };
        }
		private sealed partial class InvoiceItemTemplate
		{
			/// <summary>
			/// Called once for each list item to build its view. Bindings here resolve against that
			/// item, not the page's view model. Style and text color are dynamic resources, so they
			/// follow changes to the application resources.
			/// </summary>
			internal object LoadDataTemplate()
			{
				Grid grid = new Grid();
				// Each item view gets its own name scope, so the name Item can be registered again
				// in every row without a clash.
				NameScope nameScope = new NameScope();
				NameScope.SetNameScope(grid, nameScope);
				((INameScope)nameScope).RegisterName("Item", grid);
				// The grid is newly created, so StyleId is only set when it is still empty.
				if (grid.StyleId == null)
				{
					grid.StyleId = "Item";
				}
				grid.RowSpacing = 2.0;
				grid.HorizontalOptions = LayoutOptions.FillAndExpand;
				grid.VerticalOptions = LayoutOptions.FillAndExpand;

				// Rows are 30 units for the product name and 20 for the service code. The charge
				// row sizes to its content.
				RowDefinition row = new RowDefinition { Height = new GridLength(30) };
				grid.RowDefinitions.Add(row);
				RowDefinition rowDefinition = new RowDefinition { Height = new GridLength(20) };
				grid.RowDefinitions.Add(rowDefinition);
				RowDefinition rowDefinition2 = new RowDefinition { Height = GridLength.Auto };
				grid.RowDefinitions.Add(rowDefinition2);

				Label label = new Label();
				Grid.SetRow(label, 0);
				label.SetBinding(Label.TextProperty, "itemmodel.product_name_en");
				label.HorizontalOptions = LayoutOptions.StartAndExpand;
				label.VerticalOptions = LayoutOptions.Center;
				label.FontSize = 16;
				label.SetDynamicResource(VisualElement.StyleProperty, "RegularText");
				label.SetDynamicResource(Label.TextColorProperty, "HeaderColor");
				grid.Children.Add(label);

				Label label2 = new Label();
				Grid.SetRow(label2, 1);
				label2.HorizontalOptions = LayoutOptions.StartAndExpand;
				label2.VerticalOptions = LayoutOptions.Center;
				label2.SetDynamicResource(VisualElement.StyleProperty, "BoldLabel");
				label2.SetDynamicResource(Label.TextColorProperty, "HeaderColor");
				label2.FontSize = 12;
				FormattedString formattedString = new FormattedString();
				Span span = new Span { Text = "Service code:" };
				formattedString.Spans.Add(span);
				Span span2 = new Span();
				// The service code and unit price are bound directly on the item, while the name
				// goes through itemmodel.
				span2.SetBinding(Span.TextProperty, "sku_code");
				formattedString.Spans.Add(span2);
				label2.FormattedText = formattedString;
				grid.Children.Add(label2);

				Label label3 = new Label();
				Grid.SetRow(label3, 2);
				label3.HorizontalOptions = LayoutOptions.StartAndExpand;
				label3.VerticalOptions = LayoutOptions.Center;
				label3.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
				label3.SetDynamicResource(VisualElement.StyleProperty, "BoldLabel");
				label3.SetDynamicResource(Label.TextColorProperty, "HeaderColor");
				FormattedString formattedString2 = new FormattedString();
				Span span3 = new Span { Text = "Service charge:" };
				formattedString2.Spans.Add(span3);
				Span span4 = new Span();
				span4.SetBinding(Span.TextProperty, "item_unit_price");
				formattedString2.Spans.Add(span4);
				label3.FormattedText = formattedString2;
				grid.Children.Add(label3);

				return grid;
			}
		}
    }
}
