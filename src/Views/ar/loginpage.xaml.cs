/*
 * Builds an Arabic, right-to-left login screen and handles two ways of signing in. The constructor
 * calls InitializeComponent, which builds the layout in code and stores the entries, sign-in
 * image, spinner and popup in fields that SignIn and the popup handlers read later. Password
 * sign-in checks connectivity and blank fields, runs restservice.Login off the UI thread, then
 * pushes workspace or shows the popup with a message. Google sign-in starts an OAuth2 flow. Its
 * Completed handler fetches the profile, replaces the stored account, records credentials and a
 * server token through dbconnection, and then opens editprofile or workspace depending on the
 * is_data_completed flag.
 */
using DrasaVel.CustomRenderer;
using DrasaVel.Helpers;
using FFImageLoading.Svg.Forms;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.ViewModel;
using Newtonsoft.Json;
using Xamarin.Auth;
using Xamarin.Auth.Presenters;
using Application = Xamarin.Forms.Application;
using Entry = Xamarin.Forms.Entry;
using NavigationPage = Xamarin.Forms.NavigationPage;
using ScrollView = Xamarin.Forms.ScrollView;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class loginpage : ContentPage
    {
        /// <summary>
        /// Google account found in or saved to store under AppName. OnGoogleLoginClicked loads it,
        /// and OnAuthCompleted deletes it before saving the new account.
        /// </summary>
        Account account;
        AccountStore store;
        public loginviewmodel model;
        private CustomEntry entry_username;
        private CustomEntry entry_password;
        private SvgCachedImage Btn_signin;
        private ActivityIndicator ActivitySpinner;
        private Grid popup;
        private Label poptext;
        public loginpage()
        {
            InitializeComponent();
            // The store is read and written only by the Google handlers.
            store = AccountStore.Create();
        }

        /// <summary>
        /// Runs on every appearance, so each visit binds a fresh loginviewmodel. The entries are
        /// bound TwoWay to settinginfo.userName and settinginfo.password, so their text follows the
        /// new model. Without internet it pushes networkerror and leaves model unchanged, which is
        /// still null on the first visit.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                ActivitySpinner.IsVisible = false;
                model = new loginviewmodel();
                BindingContext = model;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public async void SignIn(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                // The loader is shown before validation, so the early return below and the catch
                // both hide it and re-enable the button.
                ShowLoader();
                string username = entry_username.Text;
                string password = entry_password.Text;
                Btn_signin.IsEnabled = false;
                if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                {
                    // If the password is empty, the password message wins. With both fields blank
                    // the user sees the password prompt, and the username prompt appears only when
                    // a password was entered.
                    poptext.Text = string.IsNullOrEmpty(password) ? "يرجى ادخال كلمة المرور" : "يرجى ادخال اسم المستخدم";
                    popup.IsVisible = true;
                    HideLoader();
                    Btn_signin.IsEnabled = true;
                    return;
                }
                // Task.Run keeps the synchronous Login call off the UI thread. The awaited
                // continuation returns to the UI context, so the controls below can be touched.
                bool result = await Task.Run(() => new restservice().Login(username, password, true));
                HideLoader();
                Btn_signin.IsEnabled = true;
                if (result == true)
                {
                    await Navigation.PushAsync(new workspace());
                }
                else
                {
                    poptext.Text = "اسم المستخدم أو كلمة المرور غير صحيحة";
                    popup.IsVisible = true;
                }
            }
            catch (Exception)
            {
                HideLoader();
                Btn_signin.IsEnabled = true;
                poptext.Text = "اسم المستخدم أو كلمة المرور غير صحيحة";
                popup.IsVisible = true;
            }
        }

        private void OnGoogleLoginClicked(object sender, EventArgs e)
        {
            try
            {
                string clientID = null;
                string redirectUri = null;
                // Only iOS and Android set these values. On any other platform both stay null, new
                // Uri(null) throws, and the catch shows the exception message.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        clientID = socialmedialogin.GoogleiOSClientId;
                        redirectUri = socialmedialogin.GoogleiOSRedirectUrl;
                        break;
                    case Device.Android:
                        clientID = socialmedialogin.GoogleAndroidClientId;
                        redirectUri = socialmedialogin.GoogleAndroidRedirectUrl;
                        break;
                }
                // Kept in the field so OnAuthCompleted can delete this entry before storing the
                // new account.
                account = store.FindAccountsForService(socialmedialogin.AppName).FirstOrDefault();
                var authenticator = new OAuth2Authenticator(
                    clientID,
                    null,
                    socialmedialogin.GoogleScope,
                    new Uri(socialmedialogin.GoogleAuthorizeUrl),
                    new Uri(redirectUri),
                    new Uri(socialmedialogin.GoogleAccessTokenUrl),
                    null,
                    true);
                // Both handlers unsubscribe these, so one result ends the page's subscription to
                // this authenticator.
                authenticator.Completed += OnAuthCompleted;
                authenticator.Error += OnAuthError;
                AuthenticationState.Authenticator = authenticator;
                var presenter = new OAuthLoginPresenter();
                presenter.Login(authenticator);
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// If the user is not authenticated, the only effect is unsubscribing. Otherwise the steps
        /// run in order: fetch profile, replace stored account, save credentials locally, get
        /// server token, save token, navigate.
        /// </summary>
        async void OnAuthCompleted(object sender, AuthenticatorCompletedEventArgs e)
        {
            try
            {
                var authenticator = sender as OAuth2Authenticator;
                if (authenticator != null)
                {
                    authenticator.Completed -= OnAuthCompleted;
                    authenticator.Error -= OnAuthError;
                }
                if (e.IsAuthenticated)
                {
                    user user = null;
                    var response = await new OAuth2Request("GET", new Uri(socialmedialogin.GoogleUserInfoUrl), null, e.Account).GetResponseAsync();
                    if (response != null)
                    {
                        user = JsonConvert.DeserializeObject<user>(await response.GetResponseTextAsync());
                    }
                    if (account != null)
                    {
                        store.Delete(account, socialmedialogin.AppName);
                    }
                    // Assigning the field here means the next Google tap finds and replaces this
                    // account.
                    await store.SaveAsync(account = e.Account, socialmedialogin.AppName);
                    dbconnection database = new dbconnection();
                    database.AddGoogleCredentials(user.Id, user.Email);
                    // The returned user supplies the access_token and userid written back to the
                    // database.
                    user = restservice.GetGoogleToken(user);
                    database.UpdateGoogleAccessToken(user.access_token, user.userid);
                    // A value of 0 sends the user to editprofile to finish the profile. Any other
                    // value goes to workspace.
                    if (user.is_data_completed == 0)
                    {
                        await Navigation.PushAsync(new editprofile());
                    }
                    else
                    {
                        await Navigation.PushAsync(new workspace());
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Only detaches the handlers. No message is shown, and the page stays as it was.
        /// </summary>
        void OnAuthError(object sender, AuthenticatorErrorEventArgs e)
        {
            var authenticator = sender as OAuth2Authenticator;
            if (authenticator != null)
            {
                authenticator.Completed -= OnAuthCompleted;
                authenticator.Error -= OnAuthError;
            }
        }

        public void PopUpOkButton(object sender, EventArgs e)
        {
            popup.IsVisible = false;
        }

        public void ShowLoader()
        {
            UserDialogs.Instance.ShowLoading("تحميل البيانات");
        }

        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }


        /// <summary>
        /// The resource dictionary indexer throws on a missing key, and the cast throws on a wrong
        /// type. Either failure happens inside the constructor.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        private static ImageSource SvgSource(string path)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(path);
        }

        /// <summary>
        /// Binds Command to a path on BindingContext. These taps do nothing until OnAppearing
        /// assigns the model.
        /// </summary>
        private static TapGestureRecognizer CommandTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        /// <summary>
        /// The root has rows of 50, 60 and star height, and the form sits in the last row. The
        /// popup spans all three rows and is added last, so it draws over the header and form when
        /// visible. Each entry shares its cell with a transparent bordered SfButton that serves as
        /// its frame. The sign-in and Google images use Tapped handlers in this class, while the
        /// other taps go through view-model commands.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            this.On<iOS>().SetUseSafeArea(true);
            this.FlowDirection = Xamarin.Forms.FlowDirection.RightToLeft;

            var root = new Grid { BackgroundColor = Color.White };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header bar
            var header = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = GetResource<Color>("HeaderColor"),
                ColumnSpacing = 2
            };
            Grid.SetRow(header, 0);
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });

            var backIcon = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                WidthRequest = 40,
                Source = SvgSource("resource://DrasaVel.SvgImages.back_icon-ar-white-01.svg")
            };
            Grid.SetColumn(backIcon, 0);
            backIcon.GestureRecognizers.Add(CommandTap("BackHomeCommand"));
            header.Children.Add(backIcon);

            var titleLabel = new Label();
            Grid.SetColumn(titleLabel, 2);
            titleLabel.Style = GetResource<Style>("RegularArabicText");
            titleLabel.LineBreakMode = LineBreakMode.TailTruncation;
            titleLabel.HorizontalOptions = LayoutOptions.Center;
            titleLabel.VerticalOptions = LayoutOptions.Center;
            titleLabel.HorizontalTextAlignment = TextAlignment.Center;
            titleLabel.VerticalTextAlignment = TextAlignment.Center;
            titleLabel.Text = "الدخول";
            titleLabel.TextColor = GetResource<Color>("TabSelectionColor");
            titleLabel.HeightRequest = 40;
            titleLabel.FontSize = 14;
            header.Children.Add(titleLabel);

            var loginIcon = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                HeightRequest = 28,
                WidthRequest = 28,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = SvgSource("resource://DrasaVel.SvgImages.login.svg")
            };
            Grid.SetColumn(loginIcon, 3);
            loginIcon.GestureRecognizers.Add(CommandTap("LoginIconCommand"));
            header.Children.Add(loginIcon);

            var orderIcon = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 28,
                WidthRequest = 28,
                VerticalOptions = LayoutOptions.Center,
                Source = SvgSource("resource://DrasaVel.SvgImages.order.svg")
            };
            Grid.SetColumn(orderIcon, 1);
            orderIcon.GestureRecognizers.Add(CommandTap("MyOrderIconCommand"));
            header.Children.Add(orderIcon);

            var englishIcon = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                Source = SvgSource("resource://DrasaVel.SvgImages.english-button-background-01.svg"),
                HeightRequest = 40,
                WidthRequest = 45,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(englishIcon, 4);
            englishIcon.GestureRecognizers.Add(CommandTap("EnglishCommand"));
            header.Children.Add(englishIcon);

            root.Children.Add(header);

            // Login form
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
            foreach (var height in new double[] { 26, 40, 6, 40, 30, 48, 48, 28, 48, 50 })
            {
                form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height) });
            }
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });

            var introLabel = new Label();
            Grid.SetRow(introLabel, 0);
            Grid.SetColumn(introLabel, 1);
            introLabel.Text = "يرجى الدخول للحساب لطلب الخدمة";
            introLabel.TextColor = GetResource<Color>("HeaderColor");
            introLabel.HorizontalOptions = LayoutOptions.Center;
            introLabel.VerticalOptions = LayoutOptions.Center;
            introLabel.FontSize = 13;
            introLabel.Padding = new Thickness(6, 0, 6, 0);
            introLabel.FontAttributes = FontAttributes.Bold;
            introLabel.Style = GetResource<Style>("RegularArabicText");
            form.Children.Add(introLabel);

            var usernameFrame = new SfButton();
            Grid.SetColumn(usernameFrame, 1);
            Grid.SetRow(usernameFrame, 1);
            usernameFrame.BackgroundColor = Color.Transparent;
            usernameFrame.BorderColor = GetResource<Color>("HeaderColor");
            usernameFrame.BorderWidth = 1;
            usernameFrame.HeightRequest = 31;
            usernameFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
            usernameFrame.VerticalOptions = LayoutOptions.FillAndExpand;
            form.Children.Add(usernameFrame);

            entry_username = new CustomEntry();
            entry_username.StyleId = "Arabic";
            entry_username.FlowDirection = Xamarin.Forms.FlowDirection.RightToLeft;
            Grid.SetRow(entry_username, 1);
            Grid.SetColumn(entry_username, 1);
            entry_username.SetBinding(Entry.TextProperty, "settinginfo.userName", BindingMode.TwoWay);
            entry_username.TextColor = GetResource<Color>("HeaderColor");
            entry_username.Placeholder = "اسم المستخدم";
            entry_username.FontFamily = "DroidArabicKufi.ttf#DroidArabicKufi";
            entry_username.PlaceholderColor = GetResource<Color>("PlaceholderColor");
            entry_username.FontSize = 14;
            entry_username.VerticalTextAlignment = TextAlignment.Center;
            entry_username.VerticalOptions = LayoutOptions.Center;
            entry_username.Keyboard = Keyboard.Email;
            entry_username.Margin = new Thickness(10, 0, 10, 0);
            entry_username.HorizontalOptions = LayoutOptions.FillAndExpand;
            entry_username.HorizontalTextAlignment = TextAlignment.Start;
            form.Children.Add(entry_username);

            var passwordFrame = new SfButton();
            Grid.SetColumn(passwordFrame, 1);
            Grid.SetRow(passwordFrame, 3);
            passwordFrame.BackgroundColor = Color.Transparent;
            passwordFrame.SetBinding(SfButton.CommandProperty, "LoginCommand");
            passwordFrame.BorderColor = GetResource<Color>("HeaderColor");
            passwordFrame.BorderWidth = 1;
            passwordFrame.HeightRequest = 31;
            passwordFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
            passwordFrame.VerticalOptions = LayoutOptions.FillAndExpand;
            form.Children.Add(passwordFrame);

            entry_password = new CustomEntry();
            entry_password.StyleId = "Arabic";
            Grid.SetRow(entry_password, 3);
            entry_password.FlowDirection = Xamarin.Forms.FlowDirection.RightToLeft;
            Grid.SetColumn(entry_password, 1);
            entry_password.SetBinding(Entry.TextProperty, "settinginfo.password", BindingMode.TwoWay);
            entry_password.Placeholder = "كلمة المرور";
            entry_password.FontFamily = "DroidArabicKufi.ttf#DroidArabicKufi";
            entry_password.FontSize = 14;
            entry_password.PlaceholderColor = GetResource<Color>("PlaceholderColor");
            entry_password.TextColor = GetResource<Color>("HeaderColor");
            entry_password.VerticalTextAlignment = TextAlignment.Center;
            entry_password.Keyboard = Keyboard.Default;
            entry_password.VerticalOptions = LayoutOptions.Center;
            entry_password.IsPassword = true;
            entry_password.Margin = new Thickness(10, 0, 10, 0);
            entry_password.HorizontalOptions = LayoutOptions.FillAndExpand;
            entry_password.HorizontalTextAlignment = TextAlignment.Start;
            form.Children.Add(entry_password);

            var forgotPasswordLabel = new Label();
            Grid.SetRow(forgotPasswordLabel, 4);
            Grid.SetColumn(forgotPasswordLabel, 1);
            forgotPasswordLabel.HorizontalOptions = LayoutOptions.Start;
            forgotPasswordLabel.Style = GetResource<Style>("RegularArabicText");
            forgotPasswordLabel.VerticalOptions = LayoutOptions.Center;
            forgotPasswordLabel.Text = "فقدان كلمة المرور ؟";
            forgotPasswordLabel.Padding = new Thickness(0, 4, 0, 0);
            forgotPasswordLabel.FontSize = 15;
            forgotPasswordLabel.TextColor = GetResource<Color>("ForgotPasswordcolor");
            forgotPasswordLabel.GestureRecognizers.Add(CommandTap("ForgotPasswordCommand"));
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

            var notRegisteredLabel = new Label();
            Grid.SetRow(notRegisteredLabel, 7);
            Grid.SetColumn(notRegisteredLabel, 1);
            notRegisteredLabel.Style = GetResource<Style>("RegularArabicText");
            notRegisteredLabel.Text = "مستخدم غير مسجل؟";
            notRegisteredLabel.TextColor = GetResource<Color>("ForgotPasswordcolor");
            notRegisteredLabel.HorizontalOptions = LayoutOptions.Center;
            notRegisteredLabel.VerticalOptions = LayoutOptions.Center;
            notRegisteredLabel.Padding = new Thickness(4, 8, 0, 0);
            notRegisteredLabel.FontSize = 13;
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
            signUpButton.GestureRecognizers.Add(CommandTap("SignUpCommand"));
            form.Children.Add(signUpButton);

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
            Grid.SetRow(ActivitySpinner, 9);
            Grid.SetColumn(ActivitySpinner, 1);
            form.Children.Add(ActivitySpinner);

            scroll.Content = form;
            root.Children.Add(scroll);

            // Alert popup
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
                BorderColor = GetResource<Color>("Theme_Color"),
                BackgroundColor = GetResource<Color>("Theme_Color"),
                CornerRadius = 5f,
                Padding = new Thickness(3),
                HasShadow = true,
                Margin = new Thickness(20, 5),
                HeightRequest = 270,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };

            var popupGrid = new Grid { BackgroundColor = Color.White };
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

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
            alertIcon.GestureRecognizers.Add(CommandTap("LoginIconCommand"));
            popupGrid.Children.Add(alertIcon);

            var alertTitle = new Label();
            alertTitle.Text = "تنبيه";
            Grid.SetRow(alertTitle, 1);
            alertTitle.HorizontalOptions = LayoutOptions.Fill;
            alertTitle.VerticalOptions = LayoutOptions.Center;
            alertTitle.Style = GetResource<Style>("RegularArabicText");
            alertTitle.FontSize = 20;
            alertTitle.TextColor = GetResource<Color>("Theme_Color");
            alertTitle.Margin = new Thickness(20, 0, 5, 0);
            alertTitle.HorizontalTextAlignment = TextAlignment.Center;
            popupGrid.Children.Add(alertTitle);

            poptext = new Label();
            poptext.StyleId = "poptext";
            poptext.Text = "تنبيه";
            Grid.SetRow(poptext, 2);
            poptext.HorizontalOptions = LayoutOptions.Fill;
            poptext.VerticalOptions = LayoutOptions.Center;
            poptext.Style = GetResource<Style>("RegularArabicText");
            poptext.FontSize = 15;
            poptext.TextColor = GetResource<Color>("Theme_Color");
            poptext.Margin = new Thickness(20, 0, 5, 5);
            poptext.HorizontalTextAlignment = TextAlignment.Center;
            popupGrid.Children.Add(poptext);

            var okFrame = new Frame
            {
                BackgroundColor = GetResource<Color>("Theme_Color"),
                CornerRadius = 5f,
                HasShadow = false,
                Padding = new Thickness(0),
                Margin = new Thickness(20, 5)
            };
            Grid.SetRow(okFrame, 3);
            var okTap = new TapGestureRecognizer();
            okTap.Tapped += PopUpOkButton;
            okFrame.GestureRecognizers.Add(okTap);

            var okLabel = new Label
            {
                Text = "موافق",
                TextColor = Color.White
            };
            okLabel.Style = GetResource<Style>("RegularArabicText");
            okLabel.HorizontalOptions = LayoutOptions.Center;
            okLabel.VerticalOptions = LayoutOptions.Center;
            okFrame.Content = okLabel;
            popupGrid.Children.Add(okFrame);

            popupFrame.Content = popupGrid;
            popup.Children.Add(popupFrame);
            root.Children.Add(popup);

            Content = root;
        }

        /// <summary>
        /// Loads the page's XAML markup and fills the same six control fields by their x:Name, as
        /// InitializeComponent sets them.
        /// </summary>
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(loginpage));
            this.entry_username = this.FindByName<DrasaVel.CustomRenderer.CustomEntry>("entry_username");
            this.entry_password = this.FindByName<DrasaVel.CustomRenderer.CustomEntry>("entry_password");
            this.Btn_signin = this.FindByName<global::FFImageLoading.Svg.Forms.SvgCachedImage>("Btn_signin");
            this.ActivitySpinner = this.FindByName<global::Xamarin.Forms.ActivityIndicator>("ActivitySpinner");
            this.popup = this.FindByName<global::Xamarin.Forms.Grid>("popup");
            this.poptext = this.FindByName<global::Xamarin.Forms.Label>("poptext");
        }
    }
}
