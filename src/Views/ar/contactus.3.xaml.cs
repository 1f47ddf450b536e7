using DrasaVel.CustomRenderer;
using DrasaVel.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Svg.Forms;
using Acr.UserDialogs;
using DrasaVel.ViewModel;
using System.Text.RegularExpressions;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class contactus : ContentPage
    {
        public contactus()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        SvgCachedImage loading;
        private Regex regex = new Regex(@"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*@((([\-\w]+\.)+[a-zA-Z]{2,4})|(([0-9]{1,3}\.){3}[0-9]{1,3}))$");
        async void SendData(object sender, EventArgs e)
        {
            try
            {
                if (ValidData())
                {
                    ActivityIndicator loader = new ActivityIndicator { IsRunning = true, Color = Color.FromHex("#393D61") };

                    string layoutpath = "resource://DrasaVel.SvgImages.filledloading.svg";
                    string assemblyName = GetType().Assembly.FullName;
                    var assembly = typeof(App).Assembly;
                    Models.ChatManager model = new Models.ChatManager();
                    this.poptext.Text = "شكرا جزيلا لإهتمامك.. نأمل أن يتم الرد في أسرع وقت";
                    // The popup is shown before the send starts, so the thank-you text appears
                    // even while the request is still running.
                    this.popup.IsVisible = true;
                    var currentuserid = Preferences.Get("userid", defaultValue: "");
                    // ConfigureAwait(false) lets the rest of this method resume off the UI thread,
                    // so every view change after the send is marshalled back through
                    // BeginInvokeOnMainThread.
                    var result = await model.FacilitateChatbetweenUsertoStaff(currentuserid, this.subject.Text, this.message.Text, GlobalModel.CurrentLanguage, Convert.ToInt32(this.phone.Text), this.email.Text, this.name.Text).ConfigureAwait(false);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // loading is set only by Startloading, so it can still be null here.
                        if (loading != null)
                        {
                            loading.IsVisible = false;
                        }
                        // Keeps the thank-you popup on screen for two seconds before the
                        // confirmation page is pushed.
                        await Task.Delay(2000);
                        this.popup.IsVisible = false;
                        await Navigation.PushAsync(new contactussuccesspage());
                    });
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        private void Startloading()
        {

            try
            {
                string layoutpath = "resource://DrasaVel.SvgImages.filledloading.svg";
                string assemblyName = GetType().Assembly.FullName;
                var assembly = typeof(App).Assembly;
                // Spans the popup over a 3x3 grid area so the overlay covers the form.
                Grid.SetRowSpan(this.popup, 3);
                Grid.SetColumnSpan(this.popup, 3);
                loading = new SvgCachedImage();
                loading.HorizontalOptions = LayoutOptions.CenterAndExpand;
                loading.VerticalOptions = LayoutOptions.CenterAndExpand;
                loading.HeightRequest = 200;
                loading.Aspect = Aspect.Fill;
                loading.Source = layoutpath;
                // A repeat count of -1 keeps the animation looping until it is hidden.
                loading.RepeatCount = -1;
                this.popup.Children.Add(loading);
                this.popup.IsVisible = true;
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        bool ValidData()
        {
            try
            {
                // Every check runs instead of returning at the first failure, so all invalid
                // fields show their error labels at once.
                bool isdataValid = true;
                if (string.IsNullOrEmpty(this.name.Text))
                {
                    isdataValid = false;
                    this.name.ShowErrorMessage(label =>
                    {
                        label.TranslationX = 10;
                    });
                }
                else if(!string.IsNullOrEmpty(this.email.Text))
                {
                    if(!regex.IsMatch(this.email.Text))
                    {
                        isdataValid = false;
                        this.email.ShowErrorMessage(label =>
                        {
                            label.TranslationX = 10;
                        });
                    }
                    
                }
                
                // Phone, subject and message are required; a value of only spaces passes these
                // checks.
                if (string.IsNullOrEmpty(this.phone.Text))
                {
                    isdataValid = false;
                    this.phone.ShowErrorMessage(label =>
                    {
                        label.TranslationX = 10;
                    });
                }
                if (string.IsNullOrEmpty(this.subject.Text))
                {
                    isdataValid = false;
                    this.subject.ShowErrorMessage(label =>
                    {
                        label.TranslationX = 10;
                    });
                }
                if (string.IsNullOrEmpty(this.message.Text))
                {
                    isdataValid = false;
                    this.message.ShowErrorMessage(label =>
                    {
                        label.TranslationX = 10;
                    });
                }
                return isdataValid;
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
                // Any failure during validation counts as invalid, so nothing is sent.
                return false;
            }
        }
    }
}
