using DrasaVel.ViewModel;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Essentials;
using Newtonsoft.Json;
using DrasaVel.Helpers;
namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class contactus : ContentPage
    {
        /// <summary>
        /// Page for the contact form. The title comes from the localization resource, so it follows
        /// the current app language.
        /// </summary>
        public contactus()
        {
            try
            {
                this.Title = Constants.LocalizationResource.GetValue("Name");

            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Tap handler. Name, subject, message and phone must be non-empty before anything is sent.
        /// Email is not checked and may be empty.
        /// </summary>
        public void Submitform(object s, EventArgs args)
        {
            try
            {
                if (string.IsNullOrEmpty(name.Text) || string.IsNullOrEmpty(subject.Text) || string.IsNullOrEmpty(message.Text) || string.IsNullOrEmpty(phone.Text))
                {
                    DisplayAlert(Constants.LocalizationResource.GetValue("ErrMsg"), Constants.LocalizationResource.GetValue("ErrOops"), Constants.LocalizationResource.GetValue("OKMSG"));
                }
                else
                {
                    // This call is not awaited, so this handler returns before the request
                    // finishes. Errors inside it are caught by its own try block, not by the catch
                    // below.
                    submitContactForm();

                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Posts the form to the backend and reacts to the reply status: "success", "expired" or
        /// anything else. Every path hides the wait popup, including the catch.
        /// </summary>
        public async void submitContactForm()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    poptext.Text = Constants.LocalizationResource.GetValue("WaitMSG");
                    popup.IsVisible = true;
                    using (var httpClient = new HttpClient())
                    {
                        // Language value 0 sends "en". Any other value sends "ar", so the backend
                        // replies in the user's language.
                        if ((int)App.AppCurrentLanguage == 0)
                            httpClient.DefaultRequestHeaders.Add("lang", "en");
                        else
                            httpClient.DefaultRequestHeaders.Add("lang", "ar");
                        var uri = new Uri(Constants.serverpath + "api/v1/contactus");
                        httpClient.DefaultRequestHeaders.Accept.Add(MediaTypeWithQualityHeaderValue.Parse("application/json"));
                        var postData = new FormUrlEncodedContent(new[] {
                                                                new KeyValuePair<string, string>("subject",  subject.Text ),
                                                                new KeyValuePair<string, string>("message",  message.Text),
                                                                new KeyValuePair<string, string>("phone_number",  phone.Text),
                                                                new KeyValuePair<string, string>("email",  email.Text),
                                                                new KeyValuePair<string, string>("name",  name.Text)
                                                            });
                        var response = await httpClient.PostAsync(uri, postData);
                        var content = await response.Content.ReadAsStringAsync();
                        // If the body is not valid JSON, or deserializes to null, the status check
                        // below throws. The catch then shows the exception message.
                        var model = JsonConvert.DeserializeObject<Commonresponse>(content);
                        if (model.status == "success")
                        {
                            // The fields are cleared only after the alert is dismissed, so the
                            // user sees the message before the form empties.
                            await DisplayAlert(Constants.LocalizationResource.GetValue("SCCMSG"), Constants.LocalizationResource.GetValue("ContMSG"), Constants.LocalizationResource.GetValue("OKMSG"));
                            popup.IsVisible = false;
                            name.Text = "";
                            subject.Text = "";
                            phone.Text = "";
                            email.Text = "";
                            message.Text = "";

                        }
                        else if (model.status == "expired")
                        {
                            await DisplayAlert(Constants.LocalizationResource.GetValue("AtsMSG"), Constants.LocalizationResource.GetValue("LogMSG"), Constants.LocalizationResource.GetValue("OKMSG"));
                            popup.IsVisible = false;
                            // An expired session replaces the whole navigation stack with the
                            // login page, so the user cannot go back to this form.
                            var loginPage = new LoginSignupPage();
                            App.Current.MainPage = new NavigationPage(loginPage);

                        }
                        else
                        {
                            await DisplayAlert(Constants.LocalizationResource.GetValue("ErrMsg"), Constants.LocalizationResource.GetValue("Tech"), Constants.LocalizationResource.GetValue("OKMSG"));
                            popup.IsVisible = false;
                        }
                    }
                }
                else
                {
                    // Without internet access no request is made. The popup was never shown on
                    // this path, so hiding it changes nothing.
                    await DisplayAlert(Constants.LocalizationResource.GetValue("ExtMSG"), Constants.LocalizationResource.GetValue("InternetMSG"), Constants.LocalizationResource.GetValue("OKMSG"));
                    popup.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert(Constants.LocalizationResource.GetValue("ErrMsg"), ex.Message, Constants.LocalizationResource.GetValue("OKMSG"));
                popup.IsVisible = false;
            }
        }
    }

}
