using DrasaVel.Controls;
using DrasaVel.CustomRenderer;
using DrasaVel.Models;
using FFImageLoading.Svg.Forms;
using Newtonsoft.Json;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrasaVel.Views;
using Xamarin.Auth;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class chooselogin : ContentPage
    {
        private CustomEntry entry_username;
        private CustomEntry entry_password;
        private SvgCachedImage Btn_signin;
        private ActivityIndicator ActivitySpinner;
        private Grid popup;
        private Label poptext;

        public chooselogin()
        {
            InitializeComponent();
            this.SetValue(NavigationPage.HasNavigationBarProperty, false);
            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            // Right-to-left is set on the page, so children inherit it unless they override it.
            this.SetValue(FlowDirectionProperty, FlowDirection.RightToLeft);
        }

        private static Color ResourceColor(string key)
        {
            // Throws InvalidCastException if the key holds no Color, or KeyNotFoundException if
            // the key is absent.
            return (Color)Application.Current.Resources[key];
        }

        private static Style ResourceStyle(string key)
        {
            return (Style)Application.Current.Resources[key];
        }

        private static ImageSource SvgSource(string source)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source);
        }

        /// <summary>
        /// Builds the whole tree in code; the popup is added last to root and spans rows 0-2, so it
        /// draws over header and form while visible.
        /// </summary>
        private void InitializeComponent()
        {
            var root = new Grid { BackgroundColor = Color.White };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var header = new CustomHeaderDarkArabic();
            Grid.SetRow(header, 0);
            header.SetValue(CustomHeaderDarkArabic.TitleTextProperty, "الدخول");
            root.Children.Add(header);

            var scroll = new ScrollView();
            Grid.SetRow(scroll, 2);

            var form = new Grid
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                RowSpacing = 6,
                ColumnSpacing = 0
            };
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(26) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(28) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(58) });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });

            var introLabel = new Label
            {
                Text = "يرجى الدخول للحساب لطلب الخدمة",
                TextColor = ResourceColor("HeaderColor"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 13,
                Padding = new Thickness(6, 0, 6, 0),
                FontAttributes = FontAttributes.Bold,
                Style = ResourceStyle("RegularArabicText")
            };
            Grid.SetRow(introLabel, 0);
            Grid.SetColumn(introLabel, 1);
            form.Children.Add(introLabel);

            var usernameFrame = new SfButton
            {
                BackgroundColor = Color.Transparent,
                BorderColor = ResourceColor("HeaderColor"),
                BorderWidth = 1,
                HeightRequest = 31,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(usernameFrame, 1);
            Grid.SetRow(usernameFrame, 1);
            form.Children.Add(usernameFrame);

            entry_username = new CustomEntry
            {
                StyleId = "Arabic",
                FlowDirection = FlowDirection.RightToLeft,
                TextColor = ResourceColor("HeaderColor"),
                Placeholder = "اسم المستخدم",
                FontFamily = "DroidArabicKufi.ttf#DroidArabicKufi",
                PlaceholderColor = ResourceColor("PlaceholderColor"),
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                Keyboard = Keyboard.Email,
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(entry_username, 1);
            Grid.SetColumn(entry_username, 1);
            entry_username.SetBinding(Entry.TextProperty, new Binding("settinginfo.userName", BindingMode.TwoWay));
            form.Children.Add(entry_username);

            var passwordFrame = new SfButton
            {
                BackgroundColor = Color.Transparent,
                BorderColor = ResourceColor("HeaderColor"),
                BorderWidth = 1,
                HeightRequest = 31,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(passwordFrame, 1);
            Grid.SetRow(passwordFrame, 3);
            passwordFrame.SetBinding(SfButton.CommandProperty, new Binding("LoginCommand"));
            form.Children.Add(passwordFrame);

            entry_password = new CustomEntry
            {
                StyleId = "Arabic",
                FlowDirection = FlowDirection.RightToLeft,
                Placeholder = "كلمة المرور",
                FontFamily = "DroidArabicKufi.ttf#DroidArabicKufi",
                FontSize = 14,
                PlaceholderColor = ResourceColor("PlaceholderColor"),
                TextColor = ResourceColor("HeaderColor"),
                VerticalTextAlignment = TextAlignment.Center,
                Keyboard = Keyboard.Default,
                VerticalOptions = LayoutOptions.Center,
                IsPassword = true,
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(entry_password, 3);
            Grid.SetColumn(entry_password, 1);
            entry_password.SetBinding(Entry.TextProperty, new Binding("settinginfo.password", BindingMode.TwoWay));
            form.Children.Add(entry_password);

            var forgotPasswordLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = ResourceStyle("RegularArabicText"),
                VerticalOptions = LayoutOptions.Center,
                Text = "فقدان كلمة المرور ؟",
                Padding = new Thickness(0, 4, 0, 0),
                FontSize = 15,
                TextColor = ResourceColor("ForgotPasswordcolor")
            };
            Grid.SetRow(forgotPasswordLabel, 4);
            Grid.SetColumn(forgotPasswordLabel, 1);
            var forgotPasswordTap = new TapGestureRecognizer();
            forgotPasswordTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ForgotPasswordCommand"));
            forgotPasswordLabel.GestureRecognizers.Add(forgotPasswordTap);
            form.Children.Add(forgotPasswordLabel);

            Btn_signin = new SvgCachedImage
            {
                StyleId = "Btn_signin",
                HeightRequest = 48,
                Aspect = Aspect.Fill,
                Margin = new Thickness(-10, 0),
                Source = SvgSource("resource://DrasaVel.SvgImages.login-button-login-page-01.svg"),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(Btn_signin, 5);
            Grid.SetColumn(Btn_signin, 1);
            var signInTap = new TapGestureRecognizer();
            signInTap.Tapped += SignIn;
            Btn_signin.GestureRecognizers.Add(signInTap);
            form.Children.Add(Btn_signin);

            var googleButton = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                HeightRequest = 48,
                Margin = new Thickness(-10, 0),
                Source = SvgSource("resource://DrasaVel.SvgImages.Google_button_login-page-ar-01.svg"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(googleButton, 6);
            Grid.SetColumn(googleButton, 1);
            var googleTap = new TapGestureRecognizer();
            googleTap.Tapped += OnGoogleLoginClicked;
            googleButton.GestureRecognizers.Add(googleTap);
            form.Children.Add(googleButton);

            var notRegisteredLabel = new Label
            {
                Style = ResourceStyle("RegularArabicText"),
                Text = "مستخدم غير مسجل؟",
                TextColor = ResourceColor("ForgotPasswordcolor"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(4, 8, 0, 0),
                FontSize = 13
            };
            Grid.SetRow(notRegisteredLabel, 7);
            Grid.SetColumn(notRegisteredLabel, 1);
            form.Children.Add(notRegisteredLabel);

            var signUpButton = new SvgCachedImage
            {
                HeightRequest = 48,
                Margin = new Thickness(-10, 0),
                Aspect = Aspect.Fill,
                Source = SvgSource("resource://DrasaVel.SvgImages.signup-button-login-page-01.svg"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(signUpButton, 8);
            Grid.SetColumn(signUpButton, 1);
            var signUpTap = new TapGestureRecognizer();
            signUpTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SignUpCommand"));
            signUpButton.GestureRecognizers.Add(signUpTap);
            form.Children.Add(signUpButton);

            var guestButton = new SvgCachedImage
            {
                HeightRequest = 33,
                Aspect = Aspect.Fill,
                Source = SvgSource("resource://DrasaVel.SvgImages.gl-final-ar-01.svg"),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(guestButton, 9);
            Grid.SetColumn(guestButton, 1);
            var guestTap = new TapGestureRecognizer();
            guestTap.Tapped += guestlogin;
            guestButton.GestureRecognizers.Add(guestTap);
            form.Children.Add(guestButton);

            ActivitySpinner = new ActivityIndicator
            {
                StyleId = "ActivitySpinner",
                WidthRequest = 800,
                HeightRequest = 800,
                Color = Color.Red,
                IsRunning = true,
                IsVisible = false,
                IsEnabled = true
            };
            Grid.SetRow(ActivitySpinner, 10);
            Grid.SetColumn(ActivitySpinner, 1);
            form.Children.Add(ActivitySpinner);

            scroll.Content = form;
            root.Children.Add(scroll);

            popup = new Grid
            {
                StyleId = "popup",
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(popup, 0);
            Grid.SetRowSpan(popup, 3);

            var overlay = new BoxView
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Opacity = 0.8
            };
            popup.Children.Add(overlay);

            var popupFrame = new Frame
            {
                BorderColor = ResourceColor("Theme_Color"),
                BackgroundColor = ResourceColor("Theme_Color"),
                CornerRadius = 5f,
                Padding = new Thickness(3),
                HasShadow = true,
                Margin = new Thickness(20, 5),
                HeightRequest = 270,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };

            var popupContent = new Grid { BackgroundColor = Color.White };
            popupContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            popupContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            popupContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            popupContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var alertIcon = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                HeightRequest = 90,
                WidthRequest = 90,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = SvgSource("resource://DrasaVel.SvgImages.exclamatory_icon-01.svg")
            };
            Grid.SetRow(alertIcon, 0);
            var alertIconTap = new TapGestureRecognizer();
            alertIconTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("LoginIconCommand"));
            alertIcon.GestureRecognizers.Add(alertIconTap);
            popupContent.Children.Add(alertIcon);

            var popupTitle = new Label
            {
                Text = "تنبيه",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = ResourceStyle("RegularArabicText"),
                FontSize = 20,
                TextColor = ResourceColor("Theme_Color"),
                Margin = new Thickness(20, 0, 5, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(popupTitle, 1);
            popupContent.Children.Add(popupTitle);

            poptext = new Label
            {
                StyleId = "poptext",
                Text = "تنبيه",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = ResourceStyle("RegularArabicText"),
                FontSize = 15,
                TextColor = ResourceColor("Theme_Color"),
                Margin = new Thickness(20, 0, 5, 5),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(poptext, 2);
            popupContent.Children.Add(poptext);

            var okFrame = new Frame
            {
                BackgroundColor = ResourceColor("Theme_Color"),
                CornerRadius = 5f,
                HasShadow = false,
                Padding = new Thickness(0),
                Margin = new Thickness(20, 5)
            };
            Grid.SetRow(okFrame, 3);
            var okTap = new TapGestureRecognizer();
            okTap.Tapped += PopUpOkButton;
            okFrame.GestureRecognizers.Add(okTap);
            okFrame.Content = new Label
            {
                Text = "موافق",
                TextColor = Color.White,
                Style = ResourceStyle("RegularArabicText"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            popupContent.Children.Add(okFrame);

            popupFrame.Content = popupContent;
            popup.Children.Add(popupFrame);
            root.Children.Add(popup);

            Content = root;
        }
    }
}
