/*
 * Shows one order's details: the page keeps an order id and builds a view model from it each time
 * it appears, then binds that model as the page's context. Before loading, it checks for internet
 * access and shows an error page if there is none. While loading, it shows a loading overlay that
 * is hidden after a short delay. The order's paid and confirmed flags decide which status elements
 * are visible, and a nested class builds each order line's row in code.
 */
using Acr.UserDialogs;
using DrasaVel.ViewModel;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfListView.XForms;
using Syncfusion.SfNumericTextBox.XForms;
using Syncfusion.SfTabView.XForms;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Http;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class orderdetails : ContentPage
    {
        public orderdetailsviewmodel model;
        public string ordersid;
        /// <summary>
        /// Stores the id for OnAppearing, which builds the model. All three status elements start
        /// hidden so none shows before the order is read.
        /// </summary>
        public orderdetails(string sid)
        {
            try
            {
                InitializeComponent();
                orderList.ItemTemplate = new DataTemplate(new OrderItemTemplate().LoadDataTemplate);
                ordersid = sid;
                confirm.IsVisible = false;
                pend.IsVisible = false;
                unpaid.IsVisible = false;
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "Ok");
            }
        }
        /// <summary>
        /// Runs on every appearance, so the model is rebuilt from ordersid each time the page comes
        /// back to the front.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Without internet, the error page is pushed and no model is created, so the
                // bindings and flags below are left untouched.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                ShowLoader();
                model = new orderdetailsviewmodel(ordersid);
                // The delay's continuation can run off the UI thread, so hiding the overlay is
                // posted to the main thread. The status flags below are read only after the delay.
                await Task.Delay(250).ContinueWith(t =>
                {
                    Device.BeginInvokeOnMainThread(
                        () =>
                        {
                            HideLoader();
                        });
                });
                // Any is_paid other than 1, including 0, shows the unpaid element.
                if (model.orderdetails.is_paid == 1)
                {
                    unpaid.IsVisible = false;
                }
                else
                {
                    unpaid.IsVisible = true;
                }
                // Exactly one of confirm and pend ends up visible: an is_confirmed of 1 shows
                // confirm, and any other value shows pend.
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
                BindingContext = model;
                // The list is sized by hand at 100 units per order line plus 1. For example, 3
                // lines give 301.
                orderList.HeightRequest = (model.orderdetails.OrderDetailsList.Count * 100) + 1;
            }
            catch (Exception e)
            {
                await DisplayAlert("Error", e.Message, "Ok");
            }
        }
        private async void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
        }
        /// <summary>
        /// ShowLoader and HideLoader wrap the shared Acr.UserDialogs loading overlay. It stays up
        /// until HideLoader runs.
        /// </summary>
        public void ShowLoader()
        {
            UserDialogs.Instance.ShowLoading("Loading..", null);
        }
        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }
        private sealed partial class OrderItemTemplate
        {
            /// <summary>
            /// Elements whose Resources are searched in array order before the application
            /// resources. When this is null, only the application resources are used.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Builds a three-row grid with the product name, the service code and the service
            /// charge. Binding paths are relative to each list item. The name reads through a
            /// nested itemmodel object, while the code and price read the item directly.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var item = new Grid
                {
                    StyleId = "Item",
                    RowSpacing = 2,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 5)
                };
                item.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                item.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                item.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var nameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 16
                };
                Grid.SetRow(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, "itemmodel.product_name_en");
                nameLabel.Style = (Style)FindResource("RegularText");
                nameLabel.TextColor = (Xamarin.Forms.Color)FindResource("HeaderColor");
                item.Children.Add(nameLabel);

                var codeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(codeLabel, 1);
                codeLabel.Style = (Style)FindResource("BoldLabel");
                codeLabel.TextColor = (Xamarin.Forms.Color)FindResource("HeaderColor");
                codeLabel.FontSize = 12;
                var codeText = new FormattedString();
                // The fixed prefix and the bound value are separate spans, so only the value
                // changes with the item.
                codeText.Spans.Add(new Span { Text = "Service code:" });
                var codeValue = new Span();
                codeValue.SetBinding(Span.TextProperty, "sku_code");
                codeText.Spans.Add(codeValue);
                codeLabel.FormattedText = codeText;
                item.Children.Add(codeLabel);

                var chargeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                };
                Grid.SetRow(chargeLabel, 2);
                chargeLabel.Style = (Style)FindResource("BoldLabel");
                chargeLabel.TextColor = (Xamarin.Forms.Color)FindResource("HeaderColor");
                var chargeText = new FormattedString();
                chargeText.Spans.Add(new Span { Text = "Service charge:" });
                var chargeValue = new Span();
                chargeValue.SetBinding(Span.TextProperty, "item_unit_price");
                chargeText.Spans.Add(chargeValue);
                chargeLabel.FormattedText = chargeText;
                item.Children.Add(chargeLabel);

                return item;
            }

            /// <summary>
            /// Returns the first match among parentValues, then falls back to Application.Current
            /// resources. A key found nowhere throws KeyNotFoundException, which stops the row from
            /// being built.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                throw new KeyNotFoundException(key);
            }
        }
    }
}
