using DrasaVel.Controls;
using DrasaVel.CustomRenderer;
using FFImageLoading.Svg.Forms;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class contactus : ContentPage
    {
        public contactus()
        {
            InitializeComponent();
            // The Material visual is set after the layout is built. It applies to this page and
            // its children.
            this.Visual = VisualMarker.Material;
            this.SetValue(NavigationPage.HasNavigationBarProperty, false);
        }

        private void InitializeComponent()
        {
            this.SetValue(NavigationPage.HasNavigationBarProperty, false);
            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            Grid root = new Grid();
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            CustomHeaderDark header = new CustomHeaderDark();
            header.SetValue(CustomHeaderDark.TitleTextProperty, "SUPPORT");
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
                Text = "SUPPORT",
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

        private static T GetResource<T>(string key)
        {
            // The cast throws if the key is missing or holds a different type. Every style and
            // colour key used here must be in the application resources.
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

        private static SfButton FieldBorder(int row, double height)
        {
            SfButton border = new SfButton
            {
                HeightRequest = height,
                BorderColor = GetResource<Color>("HeaderColor"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The bordered button only draws the field frame behind each entry. It has no tap
            // handler and sits in the same cell as the entry.
            border.SetValue(SfButton.BackgroundColorProperty, Color.Transparent);
            border.SetValue(SfButton.BorderWidthProperty, 1d);
            Grid.SetRow(border, row);
            Grid.SetColumn(border, 1);
            return border;
        }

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

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The profile values overwrite whatever the user typed each time the page appears,
            // including on return from another page.
            name.Text = Tools.UD.fullname;
            if (string.IsNullOrEmpty(name.Text))
                name.Focus();
            phone.Text = Tools.UD.phone;
            email.Text = Tools.UD.email;
        }

        private void PopUpOkButton(object sender, EventArgs e)
        {
            // Navigation to the root happens before the popup is hidden. Both run on every OK tap.
            DependencyService.Get<INavigationPage>().NavigateToRoot();
            PopPopUpMessageUi(false);
        }
        private async void contact(object sender, EventArgs e)
        {
            try
            {
              
                    Validate(this.name);
                    Validate(this.phone);
                    Validate(this.email);
                    Validate(this.subject);
                    Validate(this.message);

                    // If name, phone or email is empty, the whole block is skipped and nothing
                    // happens on screen beyond the Validate calls. Subject and message may be
                    // empty and are still sent.
                    if (!string.IsNullOrEmpty(name.Text) && !string.IsNullOrEmpty(phone.Text) && !string.IsNullOrEmpty(email.Text))
                    {
                        // The email pattern has no start anchor, so text before a valid-looking
                        // address still matches. The top-level domain must be 2 to 4 letters or 1
                        // to 3 digits.
                        Match match = new Regex(@"([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
                        @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" +
                        @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$").Match(email.Text);

                    // Digits-only is checked only when the number is exactly 10 characters long.
                    // Any other length, up to the 20-character entry limit, is sent without this
                    // check.
                    if (phone.Text.Length == 10)
                    {
                        Match match1 = new Regex(@"^[0-9]{10}$").Match(phone.Text);
                        if (!match1.Success)
                        {
                            await App_Common_Resources.Controls.AlertDialog.ShowAlert(AppResource.invalidphonenumber);
                            return;
                        }
                    }
                   

                    if (match.Success)
                        {
                            // The server form is built from alternating key and value entries. The
                            // order must stay key first, then value, for each pair.
                            List<string> contactlist = new List<string>();
                            contactlist.Add("name");
                            contactlist.Add(name.Text);
                            contactlist.Add("phone");
                            contactlist.Add(phone.Text);
                            contactlist.Add("email");
                            contactlist.Add(email.Text);
                            contactlist.Add("subject");
                            contactlist.Add(subject.Text);
                            contactlist.Add("message");
                            contactlist.Add(message.Text);

                            string uri = AppConstants.BaseURL + AppConstants.URL_Contactus;
                            var postData = Tools.RestApiExtensions.FormUrlEncodedContent(contactlist);


                                Acr.UserDialogs.UserDialogs.Instance.ShowLoading(AppResource.sending_mail);
                                var data = await DrasaVelAPIs.Client.PostNewtonsoftJsonAsync<string>(uri, postData);
                                // A failed post throws past this line, so the loading indicator
                                // may stay up while the catch shows the error.
                                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                                    // Only the exact success constant opens the popup. Any other
                                    // reply, including null, is treated as a communication error.
                                    if (data == AppConstants.Constant_Success)
                                    {
                                        PopPopUpMessageUi(true);
                                    }
                                    else
                                    await App_Common_Resources.Controls.ErrorDialog.ShowError(AppResource.msg_error_communicationerror);
                        
                        }
                        else
                        {
                        // This alert is reached only when the email pattern fails. Focus then
                        // moves back to the email field.
                        await App_Common_Resources.Controls.AlertDialog.ShowAlert(AppResource.name_displayname);
                        email.Focus();
                        }
                    }
            }
            catch (Exception ex)
            {
                await App_Common_Resources.Controls.ErrorDialog.ShowError(ex.Message);
            }

        }
    }
}
