using System;
using System.Threading.Tasks;
using System.Net.Http;
using Xamarin.Forms;
using DrasaVel.Views.en.TabPages;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Xamarin.Essentials;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Forms;
using Xamarin.Forms.Xaml;
namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class loginpage : ContentPage
    {

        /// <summary>
        /// Sign-in page; a stored email is taken as proof of an earlier sign-in, and the
        /// constructor then swaps the whole app root to the English home view.
        /// </summary>
        public loginpage()
        {
            InitializeComponent();
            // Any non-empty "up_Email" skips sign-in, so clearing this key is what forces the user
            // back to this page.
            if (Preferences.Get("up_Email", "") != "")
            {
                Application.Current.MainPage = new DrasaVel.Views.en.TabPages.HomeView();

            }
        }
        public async void Signin(object sender, EventArgs e)
        {
            // Only null fields are rejected here; an empty or all-space entry passes and is
            // trimmed to an empty string before encryption.
            if (entry_username.Text != null && entry_password.Text != null)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    Btn_signin.IsEnabled = false;
                    ActivitySpinner.IsVisible = true;
                    ActivitySpinner.IsRunning = true;
                    // Both values are trimmed before encryption, so leading or trailing spaces
                    // typed by the user never reach the server.
                    SigninModel userDetails = new SigninModel() {UserName = EncriptionHelper.Encrypt(entry_username.Text?.Trim()), Password = EncriptionHelper.Encrypt(entry_password.Text?.Trim()) };
                    string userinformation = JsonConvert.SerializeObject(userDetails);
                    // InvokeClient is given a factory rather than a request, and its result is
                    // used directly as a string, so this call blocks until the reply arrives.
                    string data = ApiServices.InvokeClient(() =>
                    {
                        var request = new HttpRequestMessage(HttpMethod.Post, string.Format(Resourcelocator.LoginApi));
                        request.Headers.TryAddWithoutValidation("api_key", ApiServices.Api_key);
                        request.Content = new StringContent(userinformation, Encoding.UTF8, "application/json");//CONTENT-TYPE header
                        return request;
                    });
                    // An empty or whitespace reply means no usable answer; the button is
                    // re-enabled so the user can try again.
                    if (string.IsNullOrWhiteSpace(data))
                    {
                        Btn_signin.IsEnabled = true;
                        ActivitySpinner.IsVisible = false;
                        ActivitySpinner.IsRunning = false;
                        popup.IsVisible = true;
                        poptext.TextColor = Color.FromHex("#D8000C");
                        poptext.Text = "Please try again later after sometime";

                    }
                    else if (data == ApiServices.response)
                    {
                        Btn_signin.IsEnabled = true;
                        ActivitySpinner.IsVisible = false;
                        ActivitySpinner.IsRunning = false;
                        Application.Current.MainPage = new networkerror();
                    }
                    else
                    {
                        var data2 = JsonConvert.DeserializeObject<LoginModel>(data);
                        // A null userName in the reply marks a rejected sign-in; the server's own
                        // message is then shown in the popup.
                        if (data2.result.homeDetail.userData.userName == null)
                        {
                            Btn_signin.IsEnabled = true;
                            ActivitySpinner.IsVisible = false;
                            ActivitySpinner.IsRunning = false;
                            popup.IsVisible = true;
                            poptext.TextColor = Color.FromHex("#D8000C");
                            poptext.Text = data2.result.homeDetail.message;
                        }
                        else
                        {
                            Btn_signin.IsEnabled = true;
                            ActivitySpinner.IsVisible = false;
                            ActivitySpinner.IsRunning = false;
                            // A missing city limit is stored as 0.
                            Preferences.Set("Max_citiesSelect", data2.result.homeDetail.userData.noOfItemsToSelect_DSM??0);
                            // The new-orders count is kept both in preferences, which outlive the
                            // process, and in App for the running session.
                            Preferences.Set("IsDataReadayForFetch", data2.result.homeDetail.userData.newOrdersCount);
                            App.IsDataReadayForFetch = data2.result.homeDetail.userData.newOrdersCount;
                            // The birth date is stored as text such as "05 Mar 1990", formatted
                            // with the device's current culture.
                            SaveToPreferences(data2.result.userId, data2.result.homeDetail.userData.salutation, data2.result.homeDetail.userData.displayName, data2.result.homeDetail.userData.firstName, data2.result.homeDetail.userData.middleName, data2.result.homeDetail.userData.lastName, data2.result.homeDetail.userData.userName, data2.result.homeDetail.userData.dateofBirth.ToString("dd MMM yyyy"), data2.result.homeDetail.userData.gender??default(GenderTypes), data2.result.homeDetail.userData.mobilePrimaryCountryCode, data2.result.homeDetail.userData.mobilePrimary, data2.result.homeDetail.userData.emailPrimary, data2.result.homeDetail.userData.availableForLeadFindersTag);
                            // The city fetch runs on a worker thread and is awaited, so it
                            // finishes before SubscriptionCities starts.
                            await Task.Run(async () => await new UserSubscribedCities().UserSubscribedCity(ApiServices.SubscribedCities, data2.result.homeDetail.userData.id));
                            // Not awaited: it runs up to its first await, and the home page below
                            // can be set while the city list is still being written.
                            SubscriptionCities();
                            // Language codes 0 to 4 each map to their own home page; any other
                            // value leaves the sign-in page showing with the spinner stopped.
                            if ((int)App.AppCurrentLanguage == 0)
                            {
                                // The root change is queued on the UI thread, so it happens after
                                // this handler returns.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    Application.Current.MainPage = new DrasaVel.Views.en.TabPages.HomeView();
                                });
                            }
                            else if ((int)App.AppCurrentLanguage == 1)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    Application.Current.MainPage = new  DrasaVel.Views.ar.homepage();
                                });
                            }
                            else if ((int)App.AppCurrentLanguage == 2)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    Application.Current.MainPage = new  DrasaVel.Views.it.TabPages.HomeView();
                                });
                            }
                            else if ((int)App.AppCurrentLanguage == 3)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {

                                    Application.Current.MainPage = new DrasaVel.Views.fr.TabPages.HomeView();
                                });
                            }
                            else if ((int)App.AppCurrentLanguage == 4)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {

                                    Application.Current.MainPage = new HomeView_sp();
                                });

                            }
                        }

                    }
                }
                else
                {
                    // Without a connection the button and spinner are never touched, so the page
                    // stays usable.
                    popup.IsVisible = true;
                    poptext.Text = "Please check your internet connection!";
                    return;
                }
            }
            else
            {
                popup.IsVisible = true;
                poptext.Text = "Please enter your email and password";
            }

        }
        /// <summary>
        /// Writes the signed-in profile to device preferences; "up_Email" is the key the
        /// constructor checks to skip sign-in on the next launch.
        /// </summary>
        public void SaveToPreferences(int userId, string Salutation, string DisplayName, string FirstName, string MiddleName, string lastName, string Username, string DateofBirth, GenderTypes GenderType, string MobilePrimaryCountryCode, string Mobile, string UserEmail, string AvailableForLeadFindersTag)
        {
            Preferences.Set("up_userid", userId);
            // The role is always stored as User, whatever the server returned.
            Preferences.Set("up_userrole", (int)UserRoles.User);
            Preferences.Set("up_Salutation", Salutation);
            Preferences.Set("up_DisplayName", DisplayName);
            Preferences.Set("up_FirstName", FirstName);
            Preferences.Set("up_MiddleName", MiddleName);
            Preferences.Set("up_lastName", lastName);
            Preferences.Set("up_Email", UserEmail);
            Preferences.Set("up_Username", Username);
            Preferences.Set("up_phoneNmber", Mobile);
            Preferences.Set("up_Gender", (int)GenderType);
            Preferences.Set("up_Date_of_birth", DateofBirth);
            Preferences.Set("up_PrimaryCountryCode", MobilePrimaryCountryCode);
            Preferences.Set("up_LeadfinderAvailable", AvailableForLeadFindersTag);

        }
        /// <summary>
        /// Fetches the user's subscribed cities and stores them in the local database, using the id
        /// and token already saved in preferences.
        /// </summary>
        public async void SubscriptionCities()
        {
            // dict1 is a brand-new dictionary, so Contains is false and the Remove below never
            // runs.
            ResourceDictionary dict1 = new ResourceDictionary();
            bool doesresourceExistur = Application.Current.Resources.MergedDictionaries.Contains(dict1);
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    if (doesresourceExistur == true)
                    {
                        Application.Current.Resources.MergedDictionaries.Remove(dict1);
                    }
                    string data = ApiServices.InvokeClient(() =>
                    {
                        // The user id is sent both in the path and in the user_id header; the
                        // default of 0 is used when nothing has been saved yet.
                        var request = new HttpRequestMessage(HttpMethod.Get, ApiServices.SubscribedCities + "/" + Preferences.Get("up_userid", 0));
                        request.Headers.TryAddWithoutValidation("user_id", Preferences.Get("up_userid", 0).ToString());
                        request.Headers.TryAddWithoutValidation("api_key",
                        ApiServices.Api_key);
                        request.Headers.Authorization = new AuthenticationHeaderValue(
                        "Bearer", Preferences.Get("userToken", string.Empty));
                        return request;
                    });
                    // Only null is handled here, unlike the empty-string check in Signin; an empty
                    // reply goes on to deserialization instead.
                    if (data == null)
                    {
                        Acr.UserDialogs.UserDialogs.Instance.Alert("please try agin after sometime", "Error", "OK");
                    }
                    else if (data == ApiServices.response)
                    {
                        Application.Current.MainPage = new networkerror();
                    }
                    else
                    {
                        var cityModel = JsonConvert.DeserializeObject<SubscriptionCitiesModel>(data);
                        await Task.Run(async () => await new DatabaseConnectivityModel().LoadUserSubscribedCities(cityModel));

                    }
                }
                catch (Exception ex)
                {
                    Acr.UserDialogs.UserDialogs.Instance.Alert(ex.Message, "Error", "Ok");
                }
            }
            else
            {
                // Going offline during this step sends the user to the second retry screen,
                // networkerror2, not to networkerror.
                Application.Current.MainPage = new networkerror2();
            }
        }
    }
}
