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
        public contactus()
        {
            try
            {
                // The popup stays hidden until a validation failure sets its text.
                InitializeComponent(); popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                //Interner Check Function
                var current = Connectivity.NetworkAccess;
                if (current != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());

                }
                else
                {
                    // A new view model is bound each time the page appears. When offline, the page
                    // instead pushes the network error page and leaves the binding context
                    // unchanged.
                    model = new contactusviewmodel();
                    BindingContext = model;
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        async public void contact(object sender, EventArgs e)
        {
            try
            {
                //Interner Check Function
                var current = Connectivity.NetworkAccess;
                // Connectivity is checked again at send time because the connection may have
                // dropped after the page appeared.
                if (current != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }


                // 1 means the email is present but does not match the pattern. It stays 0 when the
                // email is null, so a missing email is reported by the empty-email branch instead.
                int eissuccess = 0;
                Regex mail = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$");
                //Set email string rule
                string vemail = email.Text;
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
                // Any empty field or a failed email pattern leads here. The else-if order decides
                // which single problem the popup shows, and each branch returns before anything is
                // sent.
                if (name.Text == null || phone.Text == null || email.Text == null || subject.Text == null || message.Text == null || eissuccess == 1 || name.Text == "" || phone.Text == "" || email.Text == "" || subject.Text == "" || message.Text == "")
                {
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
                    Contact contact = new Contact();
                    contact.name = name.Text;
                    contact.phone = phone.Text;
                    // The email is lower-cased only in the submitted data. The text field keeps
                    // what the user typed.
                    contact.email = email.Text.ToLower();
                    contact.subject = subject.Text;
                    contact.message = message.Text;
                    contact.lang = "ar";
                    var SubmitContact = await _restservice.SubmitContact(contact);
                    // On a false result nothing is shown and the user stays on the form with the
                    // fields still filled.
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
                // Hiding the popup clears nothing; the next tap on send validates all fields again
                // from the start.
                popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        async private void LoadData()
        {
            try
            {
                ShowLoader();
                // The loading dialog is still shown after the delay. Only HideLoader removes it.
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
                // This uses the shared UserDialogs instance, so only one loading dialog is shown
                // at a time across the app.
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
    }
}
