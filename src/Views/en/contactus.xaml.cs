using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using DrasaVel.Models.ecommerce;
using DrasaVel.Models;
using System.Text.RegularExpressions;
using DrasaVel.ViewModel;
using Xamarin.Essentials;


namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class contactus : ContentPage
    {
        public contactusviewmodel model;
        public contactus()
        {
            try
            {
                InitializeComponent();
                // The popup starts hidden and is shown only by a validation failure, then hidden
                // again by its Ok button.
                popup.IsVisible = false;
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "Ok");
            }
        }
        protected async override void OnAppearing()
        {
            try
            {
               
                base.OnAppearing();
                // The network check runs before the view model is created, so with no internet the
                // binding context stays unset while the error page is pushed.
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
        public async void contact(object sender, System.EventArgs e)
        {
            try
            {
                
                // Connectivity is checked again at submit time, because access can drop after the
                // page has appeared.
                var current = Connectivity.NetworkAccess;
                if (current != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    int checkvalue = 0;
                    Regex reg = new Regex("^([\\w\\.\\-]+)@([\\w\\-]+)((\\.(\\w){2,3})+)$");
                    string email1 = email.Text;
                    // A null email skips the regex and leaves checkvalue at 0; the null check
                    // below still rejects it, so a format error is only reported for non-empty
                    // text.
                    if (email1 != null)
                    {
                        if (reg.IsMatch(email1))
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
                        // Only the first failing field is reported, in the order name, phone,
                        // email, email format, subject, message. Whitespace-only text is not empty
                        // here, so it counts as filled in.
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
                        restservice rastService = new restservice();
                        Contact CN = new Contact();
                        CN.name = name.Text;
                        CN.phone = phone.Text;
                        // The email is lowercased only in the submitted copy; the field on screen
                        // keeps what the user typed.
                        CN.email = email.Text.ToLower();
                        CN.subject = subject.Text;
                        CN.message = message.Text;
                        CN.lang = "en";
                        // On a false result the page neither navigates nor shows a message, so the
                        // user stays on the form with their input intact.
                        if (await rastService.SubmitContact(CN))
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
        public void ShowLoader()
        {

            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Loading..");
        }
        public void HideLoader()
        {
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
        }
    }
}
