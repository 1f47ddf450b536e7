using DrasaVel.CustomRenderer;
using DrasaVel.Views;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class loginpage : ContentPage
    {
        public loginpage ()
		{
			InitializeComponent ();
		}

		static T Resource<T> (string key)
		{
			// Throws if the key is absent from the application resources or holds another type.
			// Every key used here must therefore be defined before the page is constructed.
			return (T)Application.Current.Resources[key];
		}

		static ImageSource SvgResource (string path)
		{
			return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter ().ConvertFromInvariantString (path);
		}

		void InitializeComponent ()
		{
			// The page draws its own header bar, so the navigation bar is hidden to avoid showing
			// two bars.
			NavigationPage.SetHasNavigationBar (this, false);
			// On iOS this keeps content out from under the notch and home indicator. Other
			// platforms ignore this setting.
			SetValue (Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

			// Rows: header 50, then 60, then the scrolling form. Nothing is placed in row 1, so it
			// serves only as a 60-unit gap below the header.
			var root = new Grid {
				BackgroundColor = Color.White,
				RowDefinitions = {
					new RowDefinition { Height = 50 },
					new RowDefinition { Height = 60 },
					new RowDefinition { Height = GridLength.Star }
				}
			};

			// Header bar
			var header = new Grid {
				ColumnSpacing = 4,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				BackgroundColor = Resource<Color> ("HeaderColor"),
				Padding = new Thickness (5, 5, 5, 5),
				ColumnDefinitions = {
					new ColumnDefinition { Width = 50 },
					new ColumnDefinition { Width = 50 },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = 50 },
					new ColumnDefinition { Width = 50 }
				}
			};

			var backIcon = new SvgCachedImage {
				Aspect = Aspect.Fill,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Fill,
				Source = SvgResource ("resource://DrasaVel.SvgImages.back_icon.svg")
			};
			var backTap = new TapGestureRecognizer ();
			// Command bindings resolve against the page's BindingContext, which this code never
			// sets. Until something assigns it, these taps do nothing.
			backTap.SetBinding (TapGestureRecognizer.CommandProperty, "Back1Command");
			backIcon.GestureRecognizers.Add (backTap);
			Grid.SetColumn (backIcon, 0);
			header.Children.Add (backIcon);

			var titleLabel = new Label {
				Style = Resource<Style> ("RegularText"),
				FontSize = 13,
				LineBreakMode = LineBreakMode.TailTruncation,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				Text = "LOGIN",
				TextColor = Resource<Color> ("TabSelectionColor"),
				HeightRequest = 40
			};
			// Column 2 is the only star column, so the title takes whatever width the four 50-wide
			// icon columns and the 4-unit spacing leave.
			Grid.SetColumn (titleLabel, 2);
			header.Children.Add (titleLabel);

			var loginIcon = new SvgCachedImage {
				Aspect = Aspect.Fill,
				HeightRequest = 28,
				WidthRequest = 28,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Source = SvgResource ("resource://DrasaVel.SvgImages.login.svg")
			};
			var loginIconTap = new TapGestureRecognizer ();
			loginIconTap.SetBinding (TapGestureRecognizer.CommandProperty, "LoginIconCommand");
			loginIcon.GestureRecognizers.Add (loginIconTap);
			// The column, not the order of adding, decides placement. The login icon sits in
			// column 1, left of the title in column 2.
			Grid.SetColumn (loginIcon, 1);
			header.Children.Add (loginIcon);

			var orderIcon = new SvgCachedImage {
				Aspect = Aspect.Fill,
				HorizontalOptions = LayoutOptions.End,
				HeightRequest = 28,
				WidthRequest = 28,
				VerticalOptions = LayoutOptions.Center,
				Source = SvgResource ("resource://DrasaVel.SvgImages.order.svg")
			};
			var orderTap = new TapGestureRecognizer ();
			orderTap.SetBinding (TapGestureRecognizer.CommandProperty, "MyOrderIconCommand");
			orderIcon.GestureRecognizers.Add (orderTap);
			Grid.SetColumn (orderIcon, 3);
			header.Children.Add (orderIcon);

			var arabicIcon = new SvgCachedImage {
				Aspect = Aspect.Fill,
				Source = SvgResource ("resource://DrasaVel.SvgImages.arabic_icon_white_op.svg"),
				HeightRequest = 35,
				WidthRequest = 50,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center
			};
			var arabicTap = new TapGestureRecognizer ();
			arabicTap.SetBinding (TapGestureRecognizer.CommandProperty, "ArabicIconCommand");
			arabicIcon.GestureRecognizers.Add (arabicTap);
			Grid.SetColumn (arabicIcon, 4);
			header.Children.Add (arabicIcon);

			Grid.SetRow (header, 0);
			root.Children.Add (header);

			// Login form
			var form = new Grid {
				BackgroundColor = Color.White,
				Margin = new Thickness (0),
				Padding = new Thickness (0),
				RowSpacing = 6,
				RowDefinitions = {
					new RowDefinition { Height = 26 },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = 6 },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = 30 },
					new RowDefinition { Height = 48 },
					new RowDefinition { Height = 48 },
					new RowDefinition { Height = 28 },
					new RowDefinition { Height = 48 },
					new RowDefinition { Height = 50 }
				},
				ColumnDefinitions = {
					new ColumnDefinition { Width = 20 },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = 20 }
				}
			};

			var pleaseLoginLabel = new Label {
				Text = "PLEASE LOGIN TO USE OUR SERVICES",
				TextColor = Resource<Color> ("HeaderColor"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				FontSize = 13,
				Padding = new Thickness (6, 0, 6, 0),
				Style = Resource<Style> ("BoldText")
			};
			// Children.Add(view, left, top) takes the column first and then the row. Column 1 is
			// the star column between two 20-unit margins.
			form.Children.Add (pleaseLoginLabel, 1, 0);

			var usernameBorder = new Syncfusion.XForms.Buttons.SfButton {
				BackgroundColor = Color.Transparent,
				BorderColor = Resource<Color> ("HeaderColor"),
				BorderWidth = 1,
				HeightRequest = 31,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			// The border and the entry share cell (1,1). The border is added first so the entry
			// draws on top of it and receives focus when tapped.
			form.Children.Add (usernameBorder, 1, 1);

			entry_username = new CustomEntry {
				TextColor = Resource<Color> ("HeaderColor"),
				Placeholder = "Username",
				FontFamily = "Montserrat-Regular.otf#Montserrat-Regular",
				PlaceholderColor = Resource<Color> ("PlaceholderColor"),
				FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Entry)),
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				Keyboard = Keyboard.Email,
				Margin = new Thickness (10, 0, 0, 0)
			};
			// Two-way binding writes typed text back to settinginfo.userName on the binding
			// context. If settinginfo is null, the write is dropped.
			entry_username.SetBinding (Entry.TextProperty, "settinginfo.userName", BindingMode.TwoWay);
			form.Children.Add (entry_username, 1, 1);

			var passwordBorder = new Syncfusion.XForms.Buttons.SfButton {
				BackgroundColor = Color.Transparent,
				BorderColor = Resource<Color> ("HeaderColor"),
				BorderWidth = 1,
				HeightRequest = 31,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			// Tapping the area around the password field invokes LoginCommand. The entry is added
			// after it in the same cell, so taps on the text itself go to the entry.
			passwordBorder.SetBinding (Syncfusion.XForms.Buttons.SfButton.CommandProperty, "LoginCommand");
			form.Children.Add (passwordBorder, 1, 3);

			entry_password = new CustomEntry {
				Placeholder = "Password",
				FontFamily = "Montserrat-Regular.otf#Montserrat",
				FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Entry)),
				PlaceholderColor = Resource<Color> ("PlaceholderColor"),
				TextColor = Resource<Color> ("HeaderColor"),
				VerticalTextAlignment = TextAlignment.Center,
				Keyboard = Keyboard.Default,
				VerticalOptions = LayoutOptions.Center,
				IsPassword = true,
				Margin = new Thickness (10, 0, 0, 0)
			};
			// Two-way binding writes the password back to settinginfo.password.
			entry_password.SetBinding (Entry.TextProperty, "settinginfo.password", BindingMode.TwoWay);
			// This must stay after passwordBorder, for the same layering reason as the username
			// field.
			form.Children.Add (entry_password, 1, 3);

			var forgotPasswordLabel = new Label {
				HorizontalOptions = LayoutOptions.Start,
				Style = Resource<Style> ("RegularText"),
				VerticalOptions = LayoutOptions.Center,
				Text = "Forgot your password ?",
				Padding = new Thickness (0, 4, 0, 0),
				FontSize = 15,
				TextColor = Resource<Color> ("ForgotPasswordcolor")
			};
			var forgotPasswordTap = new TapGestureRecognizer ();
			forgotPasswordTap.SetBinding (TapGestureRecognizer.CommandProperty, "ForgotPasswordCommand");
			forgotPasswordLabel.GestureRecognizers.Add (forgotPasswordTap);
			form.Children.Add (forgotPasswordLabel, 1, 4);

			Btn_signin = new SvgCachedImage {
				HeightRequest = 48,
				Aspect = Aspect.Fill,
				Source = SvgResource ("resource://DrasaVel.SvgImages.Login_button_login-page.svg"),
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Center,
				IsEnabled = true
			};
			var signInTap = new TapGestureRecognizer ();
			// Sign-in goes through a Tapped handler on the page rather than a bound command, so it
			// works even without a BindingContext.
			signInTap.Tapped += SignIn;
			Btn_signin.GestureRecognizers.Add (signInTap);
			form.Children.Add (Btn_signin, 1, 5);

			var googleButton = new SvgCachedImage {
				Aspect = Aspect.Fill,
				HeightRequest = 48,
				Source = SvgResource ("resource://DrasaVel.SvgImages.Google_button_login.svg"),
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Center
			};
			var googleTap = new TapGestureRecognizer ();
			// Google sign-in also uses a page handler rather than a command binding.
			googleTap.Tapped += OnGoogleLoginClicked;
			googleButton.GestureRecognizers.Add (googleTap);
			form.Children.Add (googleButton, 1, 6);

			var noAccountLabel = new Label {
				Style = Resource<Style> ("RegularText"),
				Text = "Don't have an account?",
				TextColor = Resource<Color> ("ForgotPasswordcolor"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness (4, 8, 0, 0),
				FontSize = 13
			};
			form.Children.Add (noAccountLabel, 1, 7);

			var signUpButton = new SvgCachedImage {
				HeightRequest = 48,
				Aspect = Aspect.Fill,
				Source = SvgResource ("resource://DrasaVel.SvgImages.signup_button_login-page.svg"),
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Center
			};
			var signUpTap = new TapGestureRecognizer ();
			signUpTap.SetBinding (TapGestureRecognizer.CommandProperty, "SignUpCommand");
			signUpButton.GestureRecognizers.Add (signUpTap);
			form.Children.Add (signUpButton, 1, 8);

			// The spinner is already running but hidden, so showing progress only means toggling
			// IsVisible. The 800x800 request is bounded by its 50-high form row.
			ActivitySpinner = new ActivityIndicator {
				WidthRequest = 800,
				HeightRequest = 800,
				Color = Color.Red,
				IsRunning = true,
				IsVisible = false,
				IsEnabled = true
			};
			form.Children.Add (ActivitySpinner, 1, 9);

			// The form scrolls so that lower controls stay reachable on short screens or when the
			// keyboard covers part of the page.
			var scroll = new ScrollView { Content = form };
			Grid.SetRow (scroll, 2);
			root.Children.Add (scroll);

			// Warning popup
			popup = new Grid {
				IsVisible = false,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill
			};

			// This translucent white veil fills the whole popup layer. It dims the page and keeps
			// taps from reaching the controls underneath.
			popup.Children.Add (new BoxView {
				BackgroundColor = Color.White,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				Opacity = 0.8
			});

			var popupContent = new Grid {
				BackgroundColor = Color.White,
				RowDefinitions = {
					new RowDefinition { Height = 100 },
					new RowDefinition { Height = 30 },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = 50 }
				}
			};

			var warningIcon = new SvgCachedImage {
				Aspect = Aspect.Fill,
				HeightRequest = 90,
				WidthRequest = 90,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Source = SvgResource ("resource://DrasaVel.SvgImages.exclamatory_icon-01.svg")
			};
			Grid.SetRow (warningIcon, 0);
			popupContent.Children.Add (warningIcon);

			var warningTitle = new Label {
				Text = "WARNING",
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Center,
				Style = Resource<Style> ("BoldText"),
				FontSize = 20,
				TextColor = Resource<Color> ("Theme_Color"),
				Margin = new Thickness (20, 0, 5, 0),
				HorizontalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow (warningTitle, 1);
			popupContent.Children.Add (warningTitle);

			// The message placeholder is meant to be replaced with the actual warning before the
			// popup is shown. Longer text is limited by the popup's fixed height.
			poptext = new Label {
				Text = "warning.",
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Center,
				Style = Resource<Style> ("RegularText"),
				FontSize = 15,
				TextColor = Resource<Color> ("Theme_Color"),
				Margin = new Thickness (20, 0, 5, 5),
				HorizontalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow (poptext, 2);
			popupContent.Children.Add (poptext);

			var okFrame = new Frame {
				BackgroundColor = Resource<Color> ("Theme_Color"),
				CornerRadius = 5,
				HasShadow = false,
				Padding = new Thickness (0),
				Margin = new Thickness (20, 5),
				Content = new Label {
					Text = "OK",
					TextColor = Color.White,
					Style = Resource<Style> ("RegularText"),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				}
			};
			var okTap = new TapGestureRecognizer ();
			// The OK frame's Tapped event goes to PopUpOkButton, which should hide the popup
			// again.
			okTap.Tapped += PopUpOkButton;
			okFrame.GestureRecognizers.Add (okTap);
			Grid.SetRow (okFrame, 3);
			popupContent.Children.Add (okFrame);

			// The popup has a fixed height of 270. Its rows use 100 + 30 + 50 = 180, which leaves
			// about 90, minus padding and margins, for the message text.
			var popupFrame = new Frame {
				BorderColor = Resource<Color> ("Theme_Color"),
				BackgroundColor = Resource<Color> ("Theme_Color"),
				CornerRadius = 5,
				Padding = new Thickness (3),
				HasShadow = true,
				Margin = new Thickness (20, 5),
				HeightRequest = 270,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Center,
				Content = popupContent
			};
			popup.Children.Add (popupFrame);

			Grid.SetRow (popup, 0);
			// The popup spans all three root rows and is added last, so it draws above the header
			// and form. It is the only layer that takes taps while visible.
			Grid.SetRowSpan (popup, 3);
			root.Children.Add (popup);

			Content = root;
		}
	}
}
