using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using DrasaVel.Views.en;
using DrasaVel.Models;
using System.Net.Http;
using System.Net.Http.Headers;
using Acr.UserDialogs;
using System.Net;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class contactus : ContentPage
    {
        /// <summary>
        /// Field references are assigned by InitializeComponent, which builds the whole view in
        /// code; the handlers below assume the constructor has run first.
        /// </summary>
        private DrasaVel.CustomRenderer.CustomEntry name;
        private DrasaVel.CustomRenderer.CustomEntry phone;
        private DrasaVel.CustomRenderer.CustomEntry email;
        private DrasaVel.CustomRenderer.CustomEntry subject;
        private DrasaVel.CustomRenderer.CustomEditor message;
        private Grid popup;
        private Label poptext;

        public contactus()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
            FlowDirection = FlowDirection.RightToLeft;
        }

        /// <summary>
        /// Send handler, hooked to the send button's tap. It reports through the shared popup, and
        /// at most one message is shown: connectivity is checked first, then each field in
        /// on-screen order, and the first failure wins.
        /// </summary>
        async void contact(object sender, EventArgs e)
        {
            if (DrasaVel.Constants.CrossConnectivityLib.IsConnected == true)
            {
                // Whitespace-only input counts as blank, but the text sent below is the untrimmed
                // original.
                if (name.Text == null || name.Text.Trim() == "")
                {
                    popup.IsVisible = true;
                    poptext.Text = "ادخل الاسم كاملا";
                }
                else if (phone.Text == null || phone.Text.Trim() == "")
                {
                    popup.IsVisible = true;
                    poptext.Text = "ادخل الرقم كاملا";
                }
                else if (email.Text == null || email.Text.Trim() == "")
                {
                    popup.IsVisible = true;
                    poptext.Text = "ادخل البريد الإلكتروني كاملا";
                }
                else if (subject.Text == null || subject.Text.Trim() == "")
                {
                    popup.IsVisible = true;
                    poptext.Text = "ادخل الموضوع كاملاً";
                }
                else if (message.Text == null || message.Text.Trim() == "")
                {
                    popup.IsVisible = true;
                    poptext.Text = "ادخل الرسالة كاملة";
                }
                else
                {
                    // Every field is URL-encoded separately, so spaces, '&' or Arabic text in the
                    // user's input cannot break the query string. The message editor caps input at
                    // 500 characters and the entries at 100, 60, 60 and 200.
                    try
                    {
                        UserDialogs.Instance.ShowLoading();
                        HttpClient client = new HttpClient();

                        string commentsText = message.Text;
                        string commentsTextEncode = WebUtility.UrlEncode(commentsText);

                        string messageUrl = String.Format("{0}LawyerAppContactUsMessageAPI?language=2&career=2&name={1}&number={2}&email={3}&comments={4}&subject={5}", DrasaVel.Constants.baseURL, WebUtility.UrlEncode(name.Text), WebUtility.UrlEncode(phone.Text), WebUtility.UrlEncode(email.Text), commentsTextEncode, WebUtility.UrlEncode(subject.Text));
                        // The response body is not inspected, so any successful HTTP status shows
                        // the success popup. A non-success status or a network failure throws and
                        // goes to the catch block.
                        var sendMessage = await client.GetStringAsync(messageUrl);
                        // Adds a fixed two-second wait after the reply arrives and before the
                        // result is shown, while the loading indicator stays visible.
                        await Task.Delay(TimeSpan.FromSeconds(2));
                        popup.IsVisible = true;
                        string popupSentMessageArabic = "Your message has been sent, we will contact you shortly.";
                        poptext.Text = popupSentMessageArabic;
                        UserDialogs.Instance.HideLoading();
                    }
                    catch (Exception ex)
                    {
                        // The exception text is appended under the Arabic error line, so the user
                        // sees the raw failure reason.
                        popup.IsVisible = true;
                        string popupErrorMessageArabic = "حدث خطأ في عملية الإرسال، برجاء المحاولة مرة أخرى";
                        poptext.Text = popupErrorMessageArabic + "\n" + ex.Message;
                        UserDialogs.Instance.HideLoading();
                    }
                }
            }
            else
            {
                // With no connection nothing is sent and no loading indicator is shown.
                popup.IsVisible = true;
                string popupInternetErrorMessageArabic = "برجاء التحقق من اتصالك بالانترنت و محاولة الإرسال مرة أخرى.";
                poptext.Text = popupInternetErrorMessageArabic;
            }
        }

        /// <summary>
        /// Hides the popup and clears its text so a later message doesn't briefly show stale
        /// content.
        /// </summary>
        async void PopUpOkButton(object sender, EventArgs e)
        {
            popup.IsVisible = false;
            poptext.Text = "";
        }

        /// <summary>
        /// The popup is added to mainGrid last and spans both rows, so it draws over the header and
        /// the form. Each field border is placed in the same cell as its entry and added first, so
        /// it sits behind the input as a frame.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
            FlowDirection = FlowDirection.RightToLeft;

            Color headerColor = (Color)Application.Current.Resources["HeaderColor"];
            Color themeColor = (Color)Application.Current.Resources["Theme_Color"];
            Style regularArabicText = (Style)Application.Current.Resources["RegularArabicText"];

            var mainGrid = new Grid { RowSpacing = 0 };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var header = new DrasaVel.Controls.CustomHeaderDarkArabic();
            header.SetValue(DrasaVel.Controls.CustomHeaderDarkArabic.TitleTextProperty, "الدعم الفني");
            Grid.SetRow(header, 0);
            mainGrid.Children.Add(header);

            // Contact form
            var formGrid = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 3,
                Padding = new Thickness(0)
            };
            Grid.SetRow(formGrid, 1);
            GridLength[] formRows =
            {
                new GridLength(40), new GridLength(20), GridLength.Auto, new GridLength(20), GridLength.Auto,
                new GridLength(20), GridLength.Auto, new GridLength(20), GridLength.Auto, new GridLength(20),
                new GridLength(80), new GridLength(8), new GridLength(48)
            };
            foreach (GridLength height in formRows)
            {
                formGrid.RowDefinitions.Add(new RowDefinition { Height = height });
            }
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });

            formGrid.Children.Add(CreateFieldLabel("الدعم الفني", headerColor, regularArabicText, Device.GetNamedSize(NamedSize.Large, typeof(Label)), false), 1, 0);

            formGrid.Children.Add(CreateFieldLabel("الاسم:", headerColor, regularArabicText, 14, true), 1, 1);
            formGrid.Children.Add(CreateFieldBorder(33, headerColor), 1, 2);
            name = CreateFieldEntry(100, headerColor);
            formGrid.Children.Add(name, 1, 2);

            formGrid.Children.Add(CreateFieldLabel("رقم الاتصال:", headerColor, regularArabicText, 13, true), 1, 3);
            formGrid.Children.Add(CreateFieldBorder(32, headerColor), 1, 4);
            phone = CreateFieldEntry(60, headerColor);
            phone.Keyboard = Keyboard.Numeric;
            formGrid.Children.Add(phone, 1, 4);

            formGrid.Children.Add(CreateFieldLabel("البريد الإلكتروني:", headerColor, regularArabicText, 13, false), 1, 5);
            formGrid.Children.Add(CreateFieldBorder(32, headerColor), 1, 6);
            email = CreateFieldEntry(60, headerColor);
            email.Keyboard = Keyboard.Email;
            formGrid.Children.Add(email, 1, 6);

            formGrid.Children.Add(CreateFieldLabel("موضوع:", headerColor, regularArabicText, 13, false), 1, 7);
            formGrid.Children.Add(CreateFieldBorder(32, headerColor), 1, 8);
            subject = CreateFieldEntry(200, headerColor);
            formGrid.Children.Add(subject, 1, 8);

            formGrid.Children.Add(CreateFieldLabel("رسالة:", headerColor, regularArabicText, 13, false), 1, 9);
            formGrid.Children.Add(CreateFieldBorder(80, headerColor), 1, 10);
            message = new DrasaVel.CustomRenderer.CustomEditor
            {
                StyleId = "Arabic",
                FontFamily = "Montserrat-Regular.otf#Montserrat",
                MaxLength = 500,
                Margin = new Thickness(5, 0, 5, 0),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Editor)),
                TextColor = headerColor,
                VerticalOptions = LayoutOptions.Start
            };
            formGrid.Children.Add(message, 1, 10);

            var sendTap = new TapGestureRecognizer();
            sendTap.Tapped += contact;
            var sendFrame = new Frame
            {
                BackgroundColor = themeColor,
                CornerRadius = 5,
                HasShadow = false,
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 25,
                Content = new Label
                {
                    Text = "إرسال",
                    TextColor = Color.White,
                    Style = regularArabicText,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                }
            };
            sendFrame.GestureRecognizers.Add(sendTap);
            formGrid.Children.Add(sendFrame, 1, 12);

            mainGrid.Children.Add(formGrid);

            // Message popup
            popup = new Grid
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(popup, 0);
            Grid.SetRowSpan(popup, 2);

            popup.Children.Add(new BoxView
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Opacity = 0.8
            });

            var popupGrid = new Grid { BackgroundColor = Color.White };
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var icon = new FFImageLoading.Svg.Forms.SvgCachedImage
            {
                Aspect = Aspect.Fill,
                HeightRequest = 90,
                WidthRequest = 90,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://DrasaVel.SvgImages.exclamatory_icon-01.svg")
            };
            var iconTap = new TapGestureRecognizer();
            iconTap.SetBinding(TapGestureRecognizer.CommandProperty, "LoginIconCommand");
            icon.GestureRecognizers.Add(iconTap);
            popupGrid.Children.Add(icon, 0, 0);

            var popupTitle = new Label
            {
                Text = "تنبيه",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = regularArabicText,
                FontSize = 20,
                TextColor = themeColor,
                Margin = new Thickness(20, 0, 5, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            popupGrid.Children.Add(popupTitle, 0, 1);

            poptext = new Label
            {
                Text = "تنبيه",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = regularArabicText,
                FontSize = 15,
                TextColor = themeColor,
                Margin = new Thickness(20, 0, 5, 5),
                HorizontalTextAlignment = TextAlignment.Center
            };
            popupGrid.Children.Add(poptext, 0, 2);

            var okTap = new TapGestureRecognizer();
            okTap.Tapped += PopUpOkButton;
            var okFrame = new Frame
            {
                BackgroundColor = themeColor,
                CornerRadius = 5,
                HasShadow = false,
                Padding = new Thickness(0),
                Margin = new Thickness(20, 5),
                Content = new Label
                {
                    Text = "موافق",
                    TextColor = Color.White,
                    Style = regularArabicText,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                }
            };
            okFrame.GestureRecognizers.Add(okTap);
            popupGrid.Children.Add(okFrame, 0, 3);

            var popupFrame = new Frame
            {
                BorderColor = themeColor,
                BackgroundColor = themeColor,
                CornerRadius = 5,
                Padding = new Thickness(3),
                HasShadow = true,
                Margin = new Thickness(20, 5),
                HeightRequest = 270,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Content = popupGrid
            };
            popup.Children.Add(popupFrame);

            mainGrid.Children.Add(popup);

            Content = mainGrid;
        }

        private Label CreateFieldLabel(string text, Color textColor, Style style, double fontSize, bool bold)
        {
            var label = new Label
            {
                Text = text,
                TextColor = textColor,
                Style = style,
                FontSize = fontSize,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            if (bold)
            {
                label.FontAttributes = FontAttributes.Bold;
            }
            return label;
        }

        /// <summary>
        /// Used purely as a drawn outline. It is added before the entry so the entry receives
        /// touches.
        /// </summary>
        private Syncfusion.XForms.Buttons.SfButton CreateFieldBorder(double height, Color borderColor)
        {
            return new Syncfusion.XForms.Buttons.SfButton
            {
                HeightRequest = height,
                BackgroundColor = Color.Transparent,
                BorderColor = borderColor,
                BorderWidth = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
        }

        private DrasaVel.CustomRenderer.CustomEntry CreateFieldEntry(int maxLength, Color textColor)
        {
            return new DrasaVel.CustomRenderer.CustomEntry
            {
                StyleId = "Arabic",
                FontFamily = "Montserrat-Regular.otf#Montserrat",
                MaxLength = maxLength,
                Margin = new Thickness(5, 0, 5, 0),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Entry)),
                TextColor = textColor,
                VerticalOptions = LayoutOptions.Center
            };
        }
    }
}
