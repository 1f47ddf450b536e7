/*
 * Shows one invoice, identified by the id passed to the constructor, with a list of its ordered
 * items. The constructor stores the id and installs an item template built in code; each time the
 * page appears, OnAppearing checks connectivity, builds a fresh invoicedetailsviewmodel from that
 * id and binds the page to it. ShowLoader and HideLoader wrap the Acr.UserDialogs loading overlay
 * around that work. InvoiceItemTemplate builds one three-row Grid per list item and resolves its
 * shared style and colour through StaticResourceExtension.
 */
using DrasaVel.ViewModel;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Acr.UserDialogs;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml.Internals;

namespace DrasaVel.Views.ar
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class invoicedetails : ContentPage
    {
        /// <summary>
        /// Replaced on every OnAppearing, so the page always binds to a model built for the current
        /// invoiceid.
        /// </summary>
        public invoicedetailsviewmodel model;
        /// <summary>
        /// Set once by the constructor and read by each OnAppearing.
        /// </summary>
        public string invoiceid;
        public invoicedetails(string id)
        {
            try
            {
                this.InitializeComponent();
                // DataTemplate calls LoadDataTemplate once per displayed item, so every row gets
                // its own Grid and labels.
                orderList.ItemTemplate = new DataTemplate(new InvoiceItemTemplate().LoadDataTemplate);
                this.invoiceid = id;

            }
            catch (Exception ex)
            {
                // Not awaited, because a constructor cannot await.
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        protected async override void OnAppearing()
        {
            try
            {

                base.OnAppearing();
                // Without internet the error page is pushed and the method returns before the
                // loader is shown, so no overlay is left open.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                ShowLoader();
                model = new invoicedetailsviewmodel(this.invoiceid);
                // The continuation runs off the UI thread, so HideLoader is marshalled back with
                // BeginInvokeOnMainThread; awaiting it keeps the binding below after the 250 ms
                // pause.
                await Task.Delay(250).ContinueWith(t =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();

                    });
                });
                this.BindingContext = this.model;
                // The paid marker shows only when payment_date is neither null nor empty.
                paidImage.IsVisible = !string.IsNullOrEmpty(model.invoicedetails.payment_date);
                // Each item is given 100 units plus one, e.g. 3 items give 3 * 100 + 1 = 301; a
                // null invoicedetails or Orderlist throws and lands in the catch.
                orderList.HeightRequest = model.invoicedetails.Orderlist.Count * 100 + 1;
            }
            catch (Exception ex)
            {
                // Hides the overlay in case the failure came after ShowLoader.
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }

        }

        private async void LoadData()
        {

            try
            {
                ShowLoader();

                await Task.Delay(1000);

            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }

        }
        public void ShowLoader()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("تحميل البيانات");

            }
            catch (Exception ex)
            {
                // Not awaited, so the method returns before the alert closes.
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void HideLoader()
        {
            try
            {
                UserDialogs.Instance.HideLoading();

            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        private sealed partial class InvoiceItemTemplate {
            /// <summary>
            /// Empty here, so each static resource lookup sees only the label and its Grid as
            /// targets.
            /// </summary>
            internal object[] parentValues = new object[0];
            internal object LoadDataTemplate() {
                Grid itemGrid = new Grid();
                // The name scope lets the Grid be found by the name Item inside this template.
                NameScope templateNameScope = new NameScope();
                NameScope.SetNameScope(itemGrid, templateNameScope);
                ((INameScope)templateNameScope).RegisterName("Item", itemGrid);
                if (itemGrid.StyleId == null) {
                    itemGrid.StyleId = "Item";
                }
                itemGrid.RowSpacing = 2d;
                itemGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                itemGrid.VerticalOptions = LayoutOptions.FillAndExpand;
                // Fixed heights of 30 and 20 for the name and code rows; the price row sizes to
                // its content.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                Label nameLabel = new Label();
                Grid.SetRow(nameLabel, 0);
                // Binding paths are relative to each list item's BindingContext.
                nameLabel.SetBinding(Label.TextProperty, "itemmodel.product_name_en");
                nameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                nameLabel.VerticalOptions = LayoutOptions.Center;
                nameLabel.FontSize = 16d;
                nameLabel.Style = (Style)ProvideStaticResource("RegularArabicText", nameLabel, itemGrid, Xamarin.Forms.VisualElement.StyleProperty, templateNameScope);
                nameLabel.TextColor = (Color)ProvideStaticResource("HeaderColor", nameLabel, itemGrid, Label.TextColorProperty, templateNameScope);
                itemGrid.Children.Add(nameLabel);

                Label codeLabel = new Label();
                Grid.SetRow(codeLabel, 1);
                codeLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                codeLabel.VerticalOptions = LayoutOptions.Center;
                codeLabel.Style = (Style)ProvideStaticResource("RegularArabicText", codeLabel, itemGrid, Xamarin.Forms.VisualElement.StyleProperty, templateNameScope);
                codeLabel.TextColor = (Color)ProvideStaticResource("HeaderColor", codeLabel, itemGrid, Label.TextColorProperty, templateNameScope);
                codeLabel.FontSize = 12d;
                // A fixed prefix span and a bound span make up the text, so only sku_code changes
                // per item.
                FormattedString codeText = new FormattedString();
                codeText.Spans.Add(new Span { Text = "رمز الخدمة: " });
                Span codeSpan = new Span();
                codeSpan.SetBinding(Span.TextProperty, "sku_code");
                codeText.Spans.Add(codeSpan);
                codeLabel.FormattedText = codeText;
                itemGrid.Children.Add(codeLabel);

                Label priceLabel = new Label();
                Grid.SetRow(priceLabel, 2);
                priceLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                priceLabel.VerticalOptions = LayoutOptions.Center;
                // Takes the platform's Small size, unlike the fixed sizes of the other two labels.
                priceLabel.FontSize = Device.GetNamedSize(NamedSize.Small, priceLabel);
                priceLabel.Style = (Style)ProvideStaticResource("RegularArabicText", priceLabel, itemGrid, Xamarin.Forms.VisualElement.StyleProperty, templateNameScope);
                priceLabel.TextColor = (Color)ProvideStaticResource("HeaderColor", priceLabel, itemGrid, Label.TextColorProperty, templateNameScope);
                // A fixed prefix, the bound unit price and a fixed suffix, in that order.
                FormattedString priceText = new FormattedString();
                priceText.Spans.Add(new Span { Text = "تكلفة الخدمة: " });
                Span priceSpan = new Span();
                priceSpan.SetBinding(Span.TextProperty, "item_unit_price");
                priceText.Spans.Add(priceSpan);
                priceText.Spans.Add(new Span { Text = " درهم إماراتي " });
                priceLabel.FormattedText = priceText;
                itemGrid.Children.Add(priceLabel);

                return itemGrid;
            }

            private object ProvideStaticResource(string key, object target, Grid itemGrid, BindableProperty property, INameScope nameScope) {
                int parentCount = parentValues.Length;
                // Targets run from the label, then the Grid, then any parentValues, e.g. with none
                // the array is [target, itemGrid] of length 2.
                object[] targets = new object[parentCount + 2];
                global::System.Array.Copy(parentValues, 0, targets, 2, parentCount);
                targets[0] = target;
                targets[1] = itemGrid;
                // Serves as both IProvideValueTarget and IReferenceProvider, so the extension can
                // see the target property, the element chain and the name scope.
                SimpleValueTargetProvider valueTarget = new SimpleValueTargetProvider(targets, property, nameScope);
                XamlServiceProvider serviceProvider = new XamlServiceProvider();
                serviceProvider.Add(typeof(IProvideValueTarget), valueTarget);
                serviceProvider.Add(typeof(IReferenceProvider), valueTarget);
                StaticResourceExtension resource = new StaticResourceExtension { Key = key };
                // StaticResourceExtension looks the key up in the resources of the elements in
                // that chain and then in the application's resources; the caller casts the result
                // to Style or Color.
                return ((IMarkupExtension)resource).ProvideValue(serviceProvider);
            }
        }
    }
}
