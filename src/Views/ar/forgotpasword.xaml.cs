/*
 * Code-behind for a password-recovery page that checks the typed email address and asks a REST
 * service to send a recovery message. OnAppearing and UpdateEmail first test for internet access
 * and push the networkerror page when offline. Two overlay panels in the XAML act as in-page
 * popups: popup carries validation warnings and popupright carries the success notice, and the two
 * button handlers hide them. ShowLoader and HideLoader wrap the shared Acr.UserDialogs loading
 * overlay.
 */
namespace DrasaVel.Views.ar
{
    using DrasaVel.Models;
    using DrasaVel.ViewModel;
    using System;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class forgotpasword : ContentPage
    {
        /// <summary>
        /// Replaced by a new instance on every OnAppearing, so the binding context is rebuilt each
        /// time the page is shown.
        /// </summary>
        public forgotpasswordviewmodel model;
        
        public forgotpasword()
        {
            try
            {
                this.InitializeComponent();
                // Both popup panels start hidden and appear only when UpdateEmail sets IsVisible.
                this.popup.IsVisible = false;
                this.popupright.IsVisible = false;
            }
            catch (Exception e)
            {
                this.DisplayAlert("Error", e.Message, "Ok");
            }
        }
        
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await this.Navigation.PushAsync(new networkerror());
                    return;
                }
                ShowLoader();
                this.model = new forgotpasswordviewmodel();
                // The continuation runs off the UI thread, so HideLoader is marshalled back to the
                // main thread; the loader stays up for roughly 250 ms before the binding context
                // is set.
                await Task.Delay(250).ContinueWith((arg) => Device.BeginInvokeOnMainThread(() => HideLoader()));
                this.BindingContext = model;
            }
            catch (Exception e)
            {
                await DisplayAlert("Error", e.Message, "Ok");
            }
        }
        
        public async void PopUpOkwarnButton(object sender, EventArgs e)
        {
            try
            {
                popup.IsVisible = false;
            }
            catch (Exception E)
            {
                await this.DisplayAlert("Error", E.Message, "Ok");
            }
        }

        public async void PopUpOkButton(object sender, EventArgs e)
        {
            try
            {
                popupright.IsVisible = false;
            }
            catch (Exception E)
            {
                await this.DisplayAlert("Error", E.Message, "Ok");
            }
        }

        private void UpdateEmail(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                    return;
                }
                var email= txtNewemail.Text;
                Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
                // A null Text is handled here because IsMatch throws on null input.
                if (email==null)
                {
                    poptext.Text = "يرجى ادخال بريد الكتروني صحيح";
                    popup.IsVisible = true;
                    return;
                }
                if (!regex.IsMatch(email))
                {
                    poptext.Text = "يرجى ادخال بريد الكتروني صحيح";
                    popup.IsVisible = true;
                    return;
                }
                restservice service = new restservice();
                // When PasswordRecovery returns false, the method ends without showing either
                // popup.
                if(service.PasswordRecovery(email))
                {
                    poprighttext.Text= "تم ارسال بريد الكتروني يحتوي على رابط لتغيير كلمة المرور";
                    popupright.IsVisible = true;
                    return;
                }
            }
            catch (Exception E)
            {
                this.DisplayAlert("Error", E.Message, "Ok");
            }
        }

        private async void LoadData()
        {
            try
            {
                ShowLoader();

                await Task.Delay(1000);
           
            }
            catch (Exception E)
            {

                throw E;
            }
        }
        public void ShowLoader()
        {
            try
            {
                // The global loading overlay stays until HideLoader is called, so each ShowLoader
                // needs a matching HideLoader.
                UserDialogs.Instance.ShowLoading("Loading..");
            }
            catch (Exception E)
            {

                throw E;
            }
        }

        public void HideLoader()
        {
            try
            {

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception E)
            {

                throw E;
            }
        }
    }
}
