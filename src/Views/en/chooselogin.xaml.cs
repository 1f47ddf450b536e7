using DrasaVel.CustomRenderer;
using DrasaVel.ViewModel;
using FFImageLoading.Svg.Forms;
using Newtonsoft.Json;
using Syncfusion.XForms.Buttons;
using System.Net.Http;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using static FFImageLoading.Forms.CachedImage;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class chooselogin : ContentPage
    {
        /// <summary>
        /// Assigned in InitializeComponent; the sign-in handler and popup code outside this file
        /// rely on these fields being set once the constructor returns.
        /// </summary>
        private CustomEntry entry_username;
        private CustomEntry entry_password;
        private SvgCachedImage Btn_signin;
        private ActivityIndicator ActivitySpinner;
        private Grid popup;
        private Label poptext;

		public chooselogin()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);

            var root = new Grid { BackgroundColor = Color.White };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header bar
            var header = new Grid
            {
                ColumnSpacing = 4,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = FromResources<Color>("HeaderColor"),
                Padding = new Thickness(5)
            };
            Grid.SetRow(header, 0);
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

            var backIcon = CreateSvgImage("resource://DrasaVel.SvgImages.back_icon.svg");
            backIcon.HorizontalOptions = LayoutOptions.Start;
            backIcon.VerticalOptions = LayoutOptions.Fill;
            AddCommandTap(backIcon, "BackCommand");
            Grid.SetColumn(backIcon, 0);
            header.Children.Add(backIcon);

            var titleLabel = new Label
            {
                Style = FromResources<Style>("RegularText"),
                FontSize = 13,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "LOGIN",
                TextColor = FromResources<Color>("TabSelectionColor"),
                HeightRequest = 40
            };
            Grid.SetColumn(titleLabel, 2);
            header.Children.Add(titleLabel);

            var loginIcon = CreateSvgImage("resource://DrasaVel.SvgImages.login.svg");
            loginIcon.HeightRequest = 28;
            loginIcon.WidthRequest = 28;
            loginIcon.HorizontalOptions = LayoutOptions.Start;
            loginIcon.VerticalOptions = LayoutOptions.Center;
            AddCommandTap(loginIcon, "LoginIconCommand");
            Grid.SetColumn(loginIcon, 1);
            header.Children.Add(loginIcon);

            var orderIcon = CreateSvgImage("resource://DrasaVel.SvgImages.order.svg");
            orderIcon.HorizontalOptions = LayoutOptions.End;
            orderIcon.HeightRequest = 28;
            orderIcon.WidthRequest = 28;
            orderIcon.VerticalOptions = LayoutOptions.Center;
            AddCommandTap(orderIcon, "MyOrderIconCommand");
            Grid.SetColumn(orderIcon, 3);
            header.Children.Add(orderIcon);

            var arabicIcon = CreateSvgImage("resource://DrasaVel.SvgImages.arabic_icon_white_op.svg");
            arabicIcon.HeightRequest = 35;
            arabicIcon.WidthRequest = 50;
            arabicIcon.HorizontalOptions = LayoutOptions.End;
            arabicIcon.VerticalOptions = LayoutOptions.Center;
            AddCommandTap(arabicIcon, "ArabicIconCommand");
            Grid.SetColumn(arabicIcon, 4);
            header.Children.Add(arabicIcon);

            root.Children.Add(header);

            // Login form
            var scroll = new ScrollView();
            Grid.SetRow(scroll, 2);

            var form = new Grid
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                RowSpacing = 6
            };
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(26) });
            form.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6) });
            form.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(28) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(58) });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

            var introLabel = new Label
            {
                Text = "PLEASE LOGIN TO USE OUR SERVICES",
                TextColor = FromResources<Color>("HeaderColor"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 13,
                Padding = new Thickness(6, 0, 6, 0),
                Style = FromResources<Style>("BoldText")
            };
            Grid.SetRow(introLabel, 0);
            Grid.SetColumn(introLabel, 1);
            form.Children.Add(introLabel);

            var usernameBorder = new SfButton
            {
                BackgroundColor = Color.Transparent,
                BorderColor = FromResources<Color>("HeaderColor"),
                BorderWidth = 1,
                HeightRequest = 31,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(usernameBorder, 1);
            Grid.SetRow(usernameBorder, 1);
            form.Children.Add(usernameBorder);

            entry_username = new CustomEntry
            {
                TextColor = FromResources<Color>("HeaderColor"),
                Placeholder = "Username",
                FontFamily = "Montserrat-Regular.otf#Montserrat-Regular",
                PlaceholderColor = FromResources<Color>("PlaceholderColor"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                Keyboard = Keyboard.Email,
                Margin = new Thickness(10, 0, 0, 0),
                StyleId = "entry_username"
            };
            entry_username.FontSize = Device.GetNamedSize(NamedSize.Small, entry_username);
            entry_username.SetBinding(Entry.TextProperty, "Email");
            Grid.SetRow(entry_username, 1);
            Grid.SetColumn(entry_username, 1);
            form.Children.Add(entry_username);

            var passwordBorder = new SfButton
            {
                BackgroundColor = Color.Transparent,
                BorderColor = FromResources<Color>("HeaderColor"),
                BorderWidth = 1,
                HeightRequest = 31,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            passwordBorder.SetBinding(SfButton.CommandProperty, "LoginCommand");
            Grid.SetColumn(passwordBorder, 1);
            Grid.SetRow(passwordBorder, 3);
            form.Children.Add(passwordBorder);

            entry_password = new CustomEntry
            {
                Placeholder = "Password",
                FontFamily = "Montserrat-Regular.otf#Montserrat",
                PlaceholderColor = FromResources<Color>("PlaceholderColor"),
                TextColor = FromResources<Color>("HeaderColor"),
                VerticalTextAlignment = TextAlignment.Center,
                Keyboard = Keyboard.Default,
                VerticalOptions = LayoutOptions.Center,
                IsPassword = true,
                Margin = new Thickness(10, 0, 0, 0),
                StyleId = "entry_password"
            };
            entry_password.FontSize = Device.GetNamedSize(NamedSize.Small, entry_password);
            entry_password.SetBinding(Entry.TextProperty, "Password");
            Grid.SetRow(entry_password, 3);
            Grid.SetColumn(entry_password, 1);
            form.Children.Add(entry_password);

            var forgotPasswordLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = FromResources<Style>("RegularText"),
                VerticalOptions = LayoutOptions.Center,
                Text = "Forgot your password ?",
                Padding = new Thickness(0, 4, 0, 0),
                FontSize = 15,
                TextColor = FromResources<Color>("ForgotPasswordcolor")
            };
            AddCommandTap(forgotPasswordLabel, "ForgotPasswordCommand");
            Grid.SetRow(forgotPasswordLabel, 4);
            Grid.SetColumn(forgotPasswordLabel, 1);
            form.Children.Add(forgotPasswordLabel);

            Btn_signin = CreateSvgImage("resource://DrasaVel.SvgImages.Login_button_login-page.svg");
            Btn_signin.HeightRequest = 48;
            Btn_signin.HorizontalOptions = LayoutOptions.Fill;
            Btn_signin.VerticalOptions = LayoutOptions.Center;
            Btn_signin.IsEnabled = true;
            Btn_signin.StyleId = "Btn_signin";
            var signInTap = new TapGestureRecognizer();
            signInTap.Tapped += SignIn;
            Btn_signin.GestureRecognizers.Add(signInTap);
            Grid.SetRow(Btn_signin, 5);
            Grid.SetColumn(Btn_signin, 1);
            form.Children.Add(Btn_signin);

            var googleButton = CreateSvgImage("resource://DrasaVel.SvgImages.Google_button_login.svg");
            googleButton.HeightRequest = 48;
            googleButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            googleButton.VerticalOptions = LayoutOptions.Center;
            var googleTap = new TapGestureRecognizer();
            googleTap.Tapped += OnGoogleLoginClicked;
            googleButton.GestureRecognizers.Add(googleTap);
            Grid.SetRow(googleButton, 6);
            Grid.SetColumn(googleButton, 1);
            form.Children.Add(googleButton);

            var noAccountLabel = new Label
            {
                Style = FromResources<Style>("RegularText"),
                Text = "Don't have an account?",
                TextColor = FromResources<Color>("ForgotPasswordcolor"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(4, 8, 0, 0),
                FontSize = 13
            };
            Grid.SetRow(noAccountLabel, 7);
            Grid.SetColumn(noAccountLabel, 1);
            form.Children.Add(noAccountLabel);

            var signUpButton = CreateSvgImage("resource://DrasaVel.SvgImages.signup_button_login-page.svg");
            signUpButton.HeightRequest = 48;
            signUpButton.HorizontalOptions = LayoutOptions.Fill;
            signUpButton.VerticalOptions = LayoutOptions.Center;
            AddCommandTap(signUpButton, "SignUpCommand");
            Grid.SetRow(signUpButton, 8);
            Grid.SetColumn(signUpButton, 1);
            form.Children.Add(signUpButton);

            var guestButton = CreateSvgImage("resource://DrasaVel.SvgImages.gl-final.svg");
            guestButton.HeightRequest = 33;
            guestButton.HorizontalOptions = LayoutOptions.Fill;
            guestButton.VerticalOptions = LayoutOptions.Center;
            var guestTap = new TapGestureRecognizer();
            guestTap.Tapped += guestlogin;
            guestButton.GestureRecognizers.Add(guestTap);
            Grid.SetRow(guestButton, 9);
            Grid.SetColumn(guestButton, 1);
            form.Children.Add(guestButton);

            ActivitySpinner = new ActivityIndicator
            {
                WidthRequest = 800,
                HeightRequest = 800,
                Color = Color.Red,
                IsRunning = true,
                IsVisible = false,
                IsEnabled = true,
                StyleId = "ActivitySpinner"
            };
            Grid.SetRow(ActivitySpinner, 10);
            Grid.SetColumn(ActivitySpinner, 1);
            form.Children.Add(ActivitySpinner);

            scroll.Content = form;
            root.Children.Add(scroll);

            // Warning popup
            popup = new Grid
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                StyleId = "popup"
            };
            Grid.SetRow(popup, 0);
            Grid.SetRowSpan(popup, 3);

            popup.Children.Add(new BoxView
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Opacity = 0.8
            });

            var popupFrame = new Frame
            {
                BorderColor = FromResources<Color>("Theme_Color"),
                BackgroundColor = FromResources<Color>("Theme_Color"),
                CornerRadius = 5,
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

            var warningIcon = CreateSvgImage("resource://DrasaVel.SvgImages.exclamatory_icon-01.svg");
            warningIcon.HeightRequest = 90;
            warningIcon.WidthRequest = 90;
            warningIcon.HorizontalOptions = LayoutOptions.Center;
            warningIcon.VerticalOptions = LayoutOptions.Center;
            Grid.SetRow(warningIcon, 0);
            popupContent.Children.Add(warningIcon);

            var warningTitle = new Label
            {
                Text = "WARNING",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = FromResources<Style>("BoldText"),
                FontSize = 20,
                TextColor = FromResources<Color>("Theme_Color"),
                Margin = new Thickness(20, 0, 5, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(warningTitle, 1);
            popupContent.Children.Add(warningTitle);

            poptext = new Label
            {
                Text = "warning.",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = FromResources<Style>("RegularText"),
                FontSize = 15,
                TextColor = FromResources<Color>("Theme_Color"),
                Margin = new Thickness(20, 0, 5, 5),
                HorizontalTextAlignment = TextAlignment.Center,
                StyleId = "poptext"
            };
            Grid.SetRow(poptext, 2);
            popupContent.Children.Add(poptext);

            var okFrame = new Frame
            {
                BackgroundColor = FromResources<Color>("Theme_Color"),
                CornerRadius = 5,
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
                Text = "OK",
                TextColor = Color.White,
                Style = FromResources<Style>("RegularText"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            popupContent.Children.Add(okFrame);

            popupFrame.Content = popupContent;
            popup.Children.Add(popupFrame);
            root.Children.Add(popup);

            Content = root;
        }

        private static T FromResources<T>(string key)
        {
            // Throws KeyNotFoundException if the key is absent from application resources, and
            // InvalidCastException if the stored value is not T.
            return (T)Application.Current.Resources[key];
        }

        private static SvgCachedImage CreateSvgImage(string resource)
        {
            return new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(resource)
            };
        }

        private static void AddCommandTap(View view, string commandPath)
        {
            var tap = new TapGestureRecognizer();
            // Binds by path against the page's BindingContext, so the tap does nothing until a
            // context exposing that command is set.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            view.GestureRecognizers.Add(tap);
        }
    }
}
