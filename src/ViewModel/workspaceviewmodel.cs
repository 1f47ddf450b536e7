/*
 * Builds the account workspace. The constructor loads shipping countries, refreshes the stored
 * session and fetches the profile, then fills the profile's country index and English and Arabic
 * country names from CountryList. The latest settings row decides the session path. Google users
 * with an id get a new Google token, password users with both credentials get a new token saved
 * with their remember flag, and other cases leave the profile unset. A null profile pushes the
 * login page. The commands open profile, password, order and invoice pages for the current
 * language, and LogoutCommand clears stored settings before showing login.
 */
using System;
using DrasaVel.Helpers;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DrasaVel.Views;
using DrasaVel.Data;
using DrasaVel.Models.ecommerce;
using DrasaVel.Models;

namespace DrasaVel.ViewModel
{
    public class workspaceviewmodel : parentviewmodel
    {
        public ObservableCollection<DrasaVel.Models.ecommerce.Countries> CountryList { get; set; }
        public register profiledetails { get; set; }

        public workspaceviewmodel()
        {

            try
            {
                DrasaVel.Models.restservice restservice = new DrasaVel.Models.restservice();


                // Loaded first because the country matching at the end of the constructor iterates
                // this list.
                CountryList = restservice.Listshippingcountries();

                DrasaVel.Data.dbconnection db = new DrasaVel.Data.dbconnection();
                DrasaVel.Models.ecommerce.settings UserInfo = new DrasaVel.Models.ecommerce.settings();
                {
                    if (db != null)
                    {
                        // When GetLatest returns null, no token request is made and profiledetails
                        // stays null, which leads to the login page below.
                        UserInfo = db.GetLatest();
                        if (UserInfo != null)
                        {
                            // These are copied out before UserInfo is reassigned to the GetToken
                            // result, so the stored remember flag can be written onto the new
                            // settings.
                            bool remember = UserInfo.remember;
                            string userName = UserInfo.userName;
                            string password = UserInfo.password;


                            // Google users are checked before the credential check, so a Google
                            // row with an empty password still takes the Google token path.
                            if (UserInfo.is_google_user)
                            {
                                DrasaVel.Models.user user = new DrasaVel.Models.user();
                                user.Id = UserInfo.googleuserid;


                                if (user.Id != null && user.Id != "")
                                {
                                    DrasaVel.Data.dbconnection dbgoogle = new DrasaVel.Data.dbconnection();

                                    // Called on the class rather than the restservice instance.
                                    // The returned user supplies the access token and userid saved
                                    // next.
                                    user = DrasaVel.Models.restservice.GetGoogleToken(user);
                                    if (dbgoogle != null)
                                    {
                                        // The Google access token is stored before
                                        // Getprofiledetails is called, which takes no credentials
                                        // as arguments.
                                        dbgoogle.UpdateGoogleAccessToken(user.access_token, user.userid);

                                    }
                                    profiledetails = restservice.Getprofiledetails();



                                }
                                else
                                {
                                    if (App.AppCurrentLanguage == AppLanguage.English)
                                    {
                                        Application.Current.MainPage.Navigation.PushAsync(new Views.en.loginpage());
                                    }
                                    else
                                    {
                                        Application.Current.MainPage.Navigation.PushAsync(new Views.ar.loginpage());
                                    }
                                }
                            }
                            else if (UserInfo.userName == null || UserInfo.userName == "" || UserInfo.password == null || UserInfo.password == "")
                            {
                                if (App.AppCurrentLanguage == AppLanguage.English)
                                {
                                    Application.Current.MainPage.Navigation.PushAsync(new Views.en.loginpage());
                                }
                                else
                                {
                                    Application.Current.MainPage.Navigation.PushAsync(new Views.ar.loginpage());
                                }
                            }
                            else
                            {
                                // A null token result leaves the stored settings untouched and
                                // profiledetails null.
                                UserInfo = DrasaVel.Models.restservice.GetToken(userName, password);
                                if (UserInfo != null)
                                {
                                    UserInfo.remember = remember;
                                    db.AddorupdateToken(UserInfo);
                                    profiledetails = restservice.Getprofiledetails();
                                }
                            }
                        }

                    }
                   

                }
                // This check also covers the paths where GetLatest returned null or GetToken
                // failed, which set no profile and pushed no page earlier.
                if (profiledetails == null)
                {
                    if (App.AppCurrentLanguage == AppLanguage.English)
                    {
                        Application.Current.MainPage.Navigation.PushAsync(new Views.en.loginpage());
                    }
                    else
                    {
                        Application.Current.MainPage.Navigation.PushAsync(new Views.ar.loginpage());
                    }
                }

               if (profiledetails != null)
                {
                    int countryId = profiledetails.country_id;

                    // Each match overwrites index and both names, so duplicate ids resolve to the
                    // last match. For example, country_id 3 found at position 4 gives index 4 and
                    // that entry's country_en and country_ar. With no match, the fields keep the
                    // values Getprofiledetails returned.
                    foreach (var country in CountryList)
                    {
                        if (country.country_id == countryId)
                        {
                            int result = CountryList.IndexOf(country);
                            profiledetails.index = result;
                            profiledetails.country_name_en = country.country_en;
                            profiledetails.country_name_ar = country.country_ar;
                        }
                    }
                }

            }

            catch (Exception e)
            {

                throw e;
            }
        }

        /// <summary>
        /// Opens the edit profile page for the current language on top of the workspace.
        /// </summary>
        public ICommand EditProfileCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.editprofile());
                        }else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.editprofile());
                        }
                        

                    }
                    catch (Exception e)
                    {

                        throw e;
                    }
                });
            }
        }
        /// <summary>
        /// Stored settings are cleared through DeleteAllSettings before the login page is pushed.
        /// The page is pushed rather than set as root, so the workspace stays below it on the
        /// navigation stack.
        /// </summary>
        public ICommand LogoutCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        dbconnection db = new dbconnection();
                        db.DeleteAllSettings();
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.loginpage());
                        }else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.loginpage());
                        }
                        
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                });
            }
        }
        /// <summary>
        /// Pushes the change password page chosen by App.AppCurrentLanguage.
        /// </summary>
        public ICommand ChangePasswordCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.changepassword());
                        }else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.changepassword());
                        }
                        

                    }
                    catch (Exception e)
                    {

                        throw e;
                    }
                });
            }
        }
        /// <summary>
        /// Opens the order list, English or Arabic by the current language.
        /// </summary>
        public ICommand OrdersCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {

                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.orderlist());
                        }else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.orderlist());
                        }
                        

                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                });
            }
        }
        /// <summary>
        /// Opens the invoice list for the current language. The task from PushAsync is not awaited,
        /// so the catch block sees only errors thrown before the push starts, such as those from
        /// constructing the page.
        /// </summary>
        public ICommand InvoicesCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {

                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.invoicelist());
                        }else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.invoicelist());
                        }


                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                });
            }
        }

    }
}
