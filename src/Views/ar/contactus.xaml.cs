/*
 * An Arabic, right-to-left contact form page whose whole layout is built in code by
 * InitializeComponent, which also fills the entry, editor and popup fields the handlers read.
 * OnAppearing sends the user to a network error page when there is no internet, and otherwise
 * binds a new contactusviewmodel. Tapping send runs contact, which checks the fields in a fixed
 * order and shows the first failing field's message in an overlay popup. When every field passes,
 * it posts a Contact through restservice. The popup's OK tap only hides the overlay again.
 */
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Acr.UserDialogs;
using System.Threading.Tasks;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class contactus : ContentPage
    {
        public contactusviewmodel model;
        private DrasaVel.CustomRenderer.CustomEntry name;
        private DrasaVel.CustomRenderer.CustomEntry phone;
        private DrasaVel.CustomRenderer.CustomEntry email;
        private DrasaVel.CustomRenderer.CustomEntry subject;
        private DrasaVel.CustomRenderer.CustomEditor message;
        private Grid popup;
        private Label poptext;
        public contactus()
        {
            try
            {
                // InitializeComponent must run first, because it creates popup and every form
                // field.
                InitializeComponent(); popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Because this is async void, a failure inside it cannot reach a caller, so the catch
        /// turns it into an alert.
        /// </summary>
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                //Interner Check Function
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());

                }
                else
                {
                    model = new contactusviewmodel();
                    BindingContext = model;
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Wired to the send frame's tap. Each failure shows the popup and returns, so at most one
        /// message appears per tap.
        /// </summary>
        async public void contact(object sender, EventArgs e)
        {
            try
            {
                //Interner Check Function
                // Connectivity is checked again at send time because the connection may have
                // dropped after the page appeared.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }


                int eissuccess = 0;
                Regex mail = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
                //Set email string rule
                string vemail = email.Text;
                // With a null email, eissuccess stays 0, and the null is caught later by the
                // empty-email branch.
                if (vemail != null)
                {
                    //Define if matches the rule
                    if (mail.IsMatch(vemail))
                    {
                        eissuccess = 0;
                    }
                    else
                    {
                        eissuccess = 1;
                    }
                }
                if (name.Text == null || phone.Text == null || email.Text == null || subject.Text == null || message.Text == null || eissuccess == 1 || name.Text == "" || phone.Text == "" || email.Text == "" || subject.Text == "" || message.Text == "")
                {
                    // The branches run in order: name, phone, empty email, bad email, subject,
                    // message. With an empty name and a bad email, only the name message shows.
                    if (name.Text == null || name.Text == "")
                    {
                        poptext.Text = "يرجى ادخال الاسم";
                        popup.IsVisible = true;
                        return;
                    }
                    else if (phone.Text == null || phone.Text == "")
                    {
                        poptext.Text = "يرجى ادخال رقم الاتصال";
                        popup.IsVisible = true;
                        return;
                    }
                    else if (email.Text == null || email.Text == "")
                    {
                        poptext.Text = "يرجى ادخال بريد الكتروني صحيح";
                        popup.IsVisible = true;
                        return;

                    }
                    else if (eissuccess == 1)
                    {
                        poptext.Text = "يرجى ادخال بريد الكتروني صحيح";
                        popup.IsVisible = true;
                        return;
                    }
                    else if (subject.Text == null || subject.Text == "")
                    {
                        poptext.Text = "يرجى ادخال الموضوع";
                        popup.IsVisible = true;
                        return;
                    }
                    else if (message.Text == null || message.Text == "")
                    {
                        poptext.Text = "يرجى ادخال الرسالة";
                        popup.IsVisible = true;
                        return;

                    }
                }
                else
                {
                    //Submit Contact
                    restservice _restservice = new restservice();
                    DrasaVel.Models.ecommerce.Contact contact = new DrasaVel.Models.ecommerce.Contact();
                    contact.name = name.Text;
                    contact.phone = phone.Text;
                    // The email is lower-cased before sending, and lang marks the request as
                    // coming from the Arabic page.
                    contact.email = email.Text.ToLower();
                    contact.subject = subject.Text;
                    contact.message = message.Text;
                    contact.lang = "ar";
                    var SubmitContact = await _restservice.SubmitContact(contact);
                    // Only a true result navigates away. Otherwise the form stays as filled.
                    if (SubmitContact)
                    {
                        await Navigation.PushAsync(new contactussuccesspage());
                    }


                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        async public void PopUpOkButton(object sender, EventArgs e)
        {
            try
            {
                popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// It shows the loading dialog and waits one second but never hides it, so whoever calls it
        /// must call HideLoader.
        /// </summary>
        async private void LoadData()
        {
            try
            {
                ShowLoader();
                await Task.Delay(1000);
            }
            catch (Exception ex)
            {

                throw ex;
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

                throw ex;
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
                throw ex;
            }
        }

        /// <summary>
        /// The form grid has 13 rows. Labels sit in odd rows 1 to 9, and each input shares the next
        /// even row with its outline. Row 11 is a spacer and row 12 holds the send button, all in
        /// column 1 between two 15-wide margins. The popup is added to the main grid last and spans
        /// both rows, so when visible it is drawn over the header and form. Its 0.8-opacity white
        /// BoxView dims everything beneath it. The icon's tap command binds to LoginIconCommand on
        /// the page's BindingContext.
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
            header.SetValue(DrasaVel.Controls.CustomHeaderDarkArabic.TitleTextProperty, "اتصل بنا");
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

            formGrid.Children.Add(CreateFieldLabel("اتصل بنا", headerColor, regularArabicText, Device.GetNamedSize(NamedSize.Large, typeof(Label)), false), 1, 0);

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

        /// <summary>
        /// Builds a start-aligned caption label. Bold is applied only when requested.
        /// </summary>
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
        /// Returns a transparent, 1-wide bordered button placed in the same cell as an input.
        /// Because it is added first, it sits beneath the input and acts only as its outline.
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

        /// <summary>
        /// Builds a single-line input with the given character limit: 100 for name, 60 for phone
        /// and email, and 200 for subject. It is centred vertically within its outline.
        /// </summary>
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
