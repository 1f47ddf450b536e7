/*
 * Builds a contact form page in code, checks the network, validates what the user typed and
 * submits it through a REST service. InitializeComponent creates the header, five input fields and
 * a hidden warning popup, and keeps the controls in fields that the other methods read, so it has
 * to run before any of them. Each time the page appears, OnAppearing checks the network and binds
 * a new view model. Tapping the submit image runs contact, which either shows the first validation
 * problem in the popup or sends a Contact and opens the success page. Tapping OK hides the popup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using DrasaVel.Models.ecommerce;
using DrasaVel.Models;
using System.Text.RegularExpressions;
using DrasaVel.ViewModel;
using Xamarin.Essentials;
using DrasaVel.Controls;
using DrasaVel.CustomRenderer;
using FFImageLoading.Svg.Forms;
using Syncfusion.XForms.Buttons;


namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class contactus : ContentPage
    {
        /// <summary>
        /// Replaced with a new instance each time the page appears online; an offline appearance
        /// leaves the previous value in place.
        /// </summary>
        public contactusviewmodel model;
        private CustomEntry name;
        private CustomEntry phone;
        private CustomEntry email;
        private CustomEntry subject;
        private CustomEditor message;
        private Grid popup;
        private Label poptext;
        public contactus()
        {
            try
            {
                InitializeComponent();
                this.Visual = VisualMarker.Material;
                popup.IsVisible = false;
            }
            catch (Exception e)
            {
                // The constructor cannot await, so the alert is started and left to run.
                DisplayAlert("Error", e.Message, "Ok");
            }
        }
        /// <summary>
        /// Runs on first display and again whenever the page comes back into view. When offline, it
        /// pushes the network error page instead of binding a model.
        /// </summary>
        protected async override void OnAppearing()
        {
            try
            {
               
                base.OnAppearing();
                var current = Connectivity.NetworkAccess;
                if (current != NetworkAccess.Internet)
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
        /// Tap handler for the submit image. The network is checked again here because it may have
        /// dropped since the page appeared.
        /// </summary>
        public async void contact(object sender, System.EventArgs e)
        {
            try
            {
                
                var current = Connectivity.NetworkAccess;
                if (current != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    int checkvalue = 0;
                    Regex reg = new Regex("^([\\w\\.\\-]+)@([\\w\\-]+)((\\.(\\w){2,})+)$");
                    string emailText = email.Text;
                    // A null email leaves checkvalue at 0; the null case is caught by the explicit
                    // null test below.
                    if (emailText != null)
                    {
                        if (reg.IsMatch(emailText))
                            checkvalue = 0;
                        else
                            checkvalue = 1;
                    }
                    if (name.Text == null || phone.Text == null || email.Text == null ||
                          subject.Text == null || message.Text == null ||
                          checkvalue == 1 ||
                          name.Text == "" || phone.Text == "" || email.Text == "" ||
                          subject.Text == "" || message.Text == "")
                    {
                        // The else-if chain reports only the first failing field, in the order
                        // name, phone, empty email, email format, subject, message. Text made only
                        // of spaces counts as filled, because only null and "" are tested.
                        if (name.Text == null || name.Text == "")
                        {
                            poptext.Text = "Please enter name";
                            popup.IsVisible = true;
                        }
                        else if (phone.Text == null || phone.Text == "")
                        {
                            poptext.Text = "Please Enter  Contact Number";
                            popup.IsVisible = true;
                        }

                        else if (email.Text == null || email.Text == "")
                        {
                            poptext.Text = "Please enter valid email";
                            popup.IsVisible = true;
                        }
                        else if (checkvalue == 1)
                        {
                            poptext.Text = "Please enter valid email";
                            popup.IsVisible = true;
                        }

                        else if (subject.Text == null || subject.Text == "")
                        {
                            poptext.Text = "Please Enter  Subject";
                            popup.IsVisible = true;
                        }
                        else if (message.Text == null || message.Text == "")
                        {
                            poptext.Text = "Please Enter  Message";
                            popup.IsVisible = true;
                        }
                    }
                    else
                    {
                        restservice restService = new restservice();
                        DrasaVel.Models.ecommerce.Contact contact = new DrasaVel.Models.ecommerce.Contact();
                        contact.name = name.Text;
                        contact.phone = phone.Text;
                        // Only the email is lowercased; the other fields are sent exactly as
                        // typed.
                        contact.email = email.Text.ToLower();
                        contact.subject = subject.Text;
                        contact.message = message.Text;
                        contact.lang = "en";
                        // If the service returns false, the user stays on the form and no popup is
                        // shown.
                        if (await restService.SubmitContact(contact))
                        {
                            await Navigation.PushAsync(new contactussuccesspage());
                        }                   
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Bound to the OK frame's tap recognizer.
        /// </summary>
        public async void PopUpOkButton(object sender, System.EventArgs e)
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
        private async void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
        }
        /// <summary>
        /// Uses the Acr.UserDialogs singleton; the dialog stays up until HideLoader is called.
        /// </summary>
        public void ShowLoader()
        {

            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Loading..");
        }
        public void HideLoader()
        {
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// The form grid has 13 rows: labels sit on odd rows 1–9, inputs on even rows 2–10, row 11
        /// is a spacer and row 12 holds the submit image. Everything goes in column 1, between two
        /// 15-point gutters. The popup spans both root rows and is added last, so it draws over the
        /// header and the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetValue(NavigationPage.HasNavigationBarProperty, false);
            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            Grid root = new Grid();
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            CustomHeaderDark header = new CustomHeaderDark();
            header.SetValue(CustomHeaderDark.TitleTextProperty, "CONTACT US");
            Grid.SetRow(header, 0);
            root.Children.Add(header);

            Grid form = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 3,
                Padding = new Thickness(0)
            };
            Grid.SetRow(form, 1);
            GridLength[] formRows =
            {
                new GridLength(40), new GridLength(17), GridLength.Auto, new GridLength(17), GridLength.Auto,
                new GridLength(17), GridLength.Auto, new GridLength(17), GridLength.Auto, new GridLength(17),
                new GridLength(80), new GridLength(8), new GridLength(48)
            };
            foreach (GridLength height in formRows)
                form.RowDefinitions.Add(new RowDefinition { Height = height });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });

            Label title = new Label
            {
                Text = "CONTACT US",
                TextColor = GetResource<Color>("HeaderColor"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                Style = GetResource<Style>("RegularText")
            };
            Grid.SetRow(title, 0);
            Grid.SetColumn(title, 1);
            form.Children.Add(title);

            form.Children.Add(FieldLabel("Name:", 1, false));
            form.Children.Add(FieldBorder(2, 33));
            name = new CustomEntry();
            ConfigureEntry(name, 2, 100);
            form.Children.Add(name);

            form.Children.Add(FieldLabel("Contact Number:", 3, true));
            form.Children.Add(FieldBorder(4, 32));
            phone = new CustomEntry();
            ConfigureEntry(phone, 4, 20);
            phone.Keyboard = Keyboard.Numeric;
            form.Children.Add(phone);

            form.Children.Add(FieldLabel("Email:", 5, false));
            form.Children.Add(FieldBorder(6, 32));
            email = new CustomEntry();
            ConfigureEntry(email, 6, 60);
            email.Keyboard = Keyboard.Email;
            form.Children.Add(email);

            form.Children.Add(FieldLabel("Subject:", 7, false));
            form.Children.Add(FieldBorder(8, 32));
            subject = new CustomEntry();
            ConfigureEntry(subject, 8, 200);
            form.Children.Add(subject);

            form.Children.Add(FieldLabel("Message:", 9, false));
            form.Children.Add(FieldBorder(10, 80));
            message = new CustomEditor
            {
                FontFamily = "Montserrat-Regular.otf#Montserrat",
                MaxLength = 500,
                Margin = new Thickness(5, 0, 0, 0),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Editor)),
                TextColor = GetResource<Color>("HeaderColor")
            };
            Grid.SetRow(message, 10);
            Grid.SetColumn(message, 1);
            form.Children.Add(message);

            SvgCachedImage submit = new SvgCachedImage
            {
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://DrasaVel.SvgImages.Submit_button.svg"),
                Aspect = Aspect.Fill,
                HeightRequest = 48,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(submit, 12);
            Grid.SetColumn(submit, 1);
            TapGestureRecognizer submitTap = new TapGestureRecognizer();
            submitTap.Tapped += contact;
            submit.GestureRecognizers.Add(submitTap);
            form.Children.Add(submit);

            root.Children.Add(form);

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

            Frame popupFrame = new Frame
            {
                BorderColor = GetResource<Color>("Theme_Color"),
                BackgroundColor = GetResource<Color>("Theme_Color"),
                CornerRadius = 5,
                Padding = new Thickness(3),
                HasShadow = true,
                Margin = new Thickness(20, 5),
                HeightRequest = 270,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };

            Grid popupContent = new Grid { BackgroundColor = Color.White };
            popupContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            popupContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            popupContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            popupContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            SvgCachedImage icon = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                HeightRequest = 90,
                WidthRequest = 90,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://DrasaVel.SvgImages.exclamatory_icon-01.svg")
            };
            Grid.SetRow(icon, 0);
            popupContent.Children.Add(icon);

            Label warning = new Label
            {
                Text = "WARNING",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = GetResource<Style>("BoldText"),
                FontSize = 20,
                TextColor = GetResource<Color>("Theme_Color"),
                Margin = new Thickness(20, 0, 5, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(warning, 1);
            popupContent.Children.Add(warning);

            poptext = new Label
            {
                Text = "warning.",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = GetResource<Style>("RegularText"),
                FontSize = 15,
                TextColor = GetResource<Color>("Theme_Color"),
                Margin = new Thickness(20, 0, 5, 5),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(poptext, 2);
            popupContent.Children.Add(poptext);

            Frame okButton = new Frame
            {
                BackgroundColor = GetResource<Color>("Theme_Color"),
                CornerRadius = 5,
                HasShadow = false,
                Padding = new Thickness(0),
                Margin = new Thickness(20, 5)
            };
            Grid.SetRow(okButton, 3);
            TapGestureRecognizer okTap = new TapGestureRecognizer();
            okTap.Tapped += PopUpOkButton;
            okButton.GestureRecognizers.Add(okTap);
            okButton.Content = new Label
            {
                Text = "OK",
                TextColor = Color.White,
                Style = GetResource<Style>("RegularText"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            popupContent.Children.Add(okButton);

            popupFrame.Content = popupContent;
            popup.Children.Add(popupFrame);
            root.Children.Add(popup);

            Content = root;
        }

        /// <summary>
        /// A missing key or a value of another type throws; during construction, the constructor's
        /// catch turns that into an alert.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        private static Label FieldLabel(string text, int row, bool bold)
        {
            Label label = new Label
            {
                Text = text,
                TextColor = GetResource<Color>("HeaderColor"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = GetResource<Style>("RegularText"),
                FontSize = 13
            };
            if (bold)
                label.FontAttributes = FontAttributes.Bold;
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 1);
            return label;
        }

        /// <summary>
        /// The transparent button only draws a 1-point outline. Its entry is added to the same cell
        /// afterwards, so the entry sits on top and receives touches.
        /// </summary>
        private static SfButton FieldBorder(int row, double height)
        {
            SfButton border = new SfButton
            {
                HeightRequest = height,
                BorderColor = GetResource<Color>("HeaderColor"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            border.SetValue(SfButton.BackgroundColorProperty, Color.Transparent);
            border.SetValue(SfButton.BorderWidthProperty, 1d);
            Grid.SetRow(border, row);
            Grid.SetColumn(border, 1);
            return border;
        }

        /// <summary>
        /// Callers pass the length caps: name 100, phone 20, email 60, subject 200. The message
        /// editor sets its own cap of 500.
        /// </summary>
        private static void ConfigureEntry(Entry entry, int row, int maxLength)
        {
            entry.FontFamily = "Montserrat-Regular.otf#Montserrat";
            entry.MaxLength = maxLength;
            entry.Margin = new Thickness(5, 0, 0, 0);
            entry.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Entry));
            entry.TextColor = GetResource<Color>("HeaderColor");
            Grid.SetRow(entry, row);
            Grid.SetColumn(entry, 1);
        }
    }
}
