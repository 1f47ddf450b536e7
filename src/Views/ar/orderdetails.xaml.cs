/*
 * Shows one order's details on an Arabic-language page. The constructor stores the order id and
 * hides the status indicators. Each time the page appears, it checks connectivity, builds an
 * orderdetailsviewmodel for that id, sets the paid and confirmation indicators from its flags,
 * then binds the page to it. The order's line items render through OrderItemTemplate, which builds
 * each row in code and looks up styles and colors through its FindResource helper. A UserDialogs
 * loading overlay covers the load and is hidden shortly after.
 */
using Acr.UserDialogs;
using DrasaVel.ViewModel;
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Auth;
using Newtonsoft.Json.Linq;
using Syncfusion.Data.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Syncfusion.DataSource;
using DrasaVel.Views.en;
using Xamarin.Forms.Internals;
using System.Net.Http;
using DrasaVel.Models;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class orderdetails : ContentPage
    {
        /// <summary>
        /// Replaced with a new instance on every OnAppearing, so the page reloads its data each
        /// time it is shown.
        /// </summary>
        public orderdetailsviewmodel model;
        /// <summary>
        /// Order id handed to the view model; stays null when the parameterless constructor is
        /// used.
        /// </summary>
        public string ordersid;

        public orderdetails(string sid)
        {
            try
            {
                InitializeComponent();
                // Item rows are built in code by OrderItemTemplate rather than declared in XAML.
                orderList.ItemTemplate = new DataTemplate(new OrderItemTemplate().LoadDataTemplate);
                ordersid = sid;
                // All three indicators start hidden, so none shows before OnAppearing reads the
                // order's flags.
                confirm.IsVisible = false;
                pend.IsVisible = false;
                unpaid.IsVisible = false;
            }
            catch (Exception ex)
            {
                // Not awaited, because a constructor cannot await.
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                //Connection Check
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // Without internet the view model is never created and BindingContext stays
                    // unset; the network error page is pushed instead.
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    ShowLoader();
                    model = new orderdetailsviewmodel(ordersid);
                    // The overlay is hidden 250 ms later; the continuation runs off the UI thread,
                    // so hiding is marshalled back to the main thread.
                    await Task.Delay(250).ContinueWith(arg =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            HideLoader();
                        });
                    });
                    // Only exactly 1 counts as paid; any other value shows the unpaid indicator.
                    if (model.orderdetails.is_paid == 1)
                    {
                        unpaid.IsVisible = false;
                    }
                    else
                    {
                        unpaid.IsVisible = true;
                    }
                    // Confirm and pend never show together: 1 shows confirm, any other value shows
                    // pend.
                    if (model.orderdetails.is_confirmed == 1)
                    {
                        confirm.IsVisible = true;
                        pend.IsVisible = false;
                    }
                    else
                    {
                        confirm.IsVisible = false;
                        pend.IsVisible = true;
                    }
                    // Set after the indicators are decided, once the view model holds the order.
                    this.BindingContext = model;
                    // Gives the list a fixed height of 100 per line item plus 1, so 3 items give
                    // 301.
                    orderList.HeightRequest = model.orderdetails.OrderDetailsList.Count * 100 + 1;
                }
            }
            catch (Exception ex)
            {
                // Hides any overlay left over from ShowLoader before showing the error message.
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        private async void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
        }
        public void ShowLoader()
        {
            // Arabic loading caption; the overlay stays until HideLoader is called.
            UserDialogs.Instance.ShowLoading("تحميل البيانات");
        }
        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Leaves ordersid null, so OnAppearing would build the view model with a null id.
        /// </summary>
        public orderdetails()
        {
            InitializeComponent();
        }

        private sealed partial class OrderItemTemplate
        {
            /// <summary>
            /// Searched before the application resources; when it is null or holds no match, the
            /// lookup falls back to Application.Current.Resources.
            /// </summary>
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                // One grid per order line: row 0 holds the product name, row 1 the SKU and row 2
                // the unit price.
                var item = new Grid
                {
                    RowSpacing = 2,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 5)
                };
                // Gives each template root its own name scope and registers the grid in it as
                // Item.
                var nameScope = new NameScope();
                NameScope.SetNameScope(item, nameScope);
                ((INameScope)nameScope).RegisterName("Item", item);
                if (item.StyleId == null)
                {
                    item.StyleId = "Item";
                }

                // The first two rows have fixed heights of 30 and 20; the price row sizes to its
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
                // Binds through the nested itemmodel object, while the SKU and price spans bind to
                // properties directly on the item.
                productName.SetBinding(Label.TextProperty, "itemmodel.product_name_en");
                productName.Style = (Style)FindResource("RegularText");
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
                // A fixed Arabic caption span is followed by a bound span, so only the value
                // changes from item to item.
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

            /// <summary>
            /// The first element in parentValues whose Resources contain the key wins. Otherwise
            /// the application indexer is used, which throws KeyNotFoundException for an unknown
            /// key. Callers' casts throw if the resource has a different type.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var value in parentValues)
                    {
                        if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                        {
                            return resource;
                        }
                    }
                }
                return Application.Current.Resources[key];
            }
        }
    }
}
