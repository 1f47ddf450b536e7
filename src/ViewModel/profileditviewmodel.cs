/*
 * Prepares the profile edit page in its constructor. It loads the shipping countries, then
 * refreshes the stored session before fetching the profile, and the latest settings row decides
 * the route. A Google user with a stored id gets a new Google token, saved through
 * UpdateGoogleAccessToken. A password user with both credentials gets a new token, saved through
 * AddorupdateToken. Missing credentials push the login page. When a profile is fetched, its index
 * is set to the country's position in CountryList.
 */
using System;
using DrasaVel.Helpers;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using DrasaVel.Views;
using DrasaVel.Data;
using DrasaVel.Models.ecommerce;
using DrasaVel.Models;

namespace DrasaVel.ViewModel
{
    public class profileditviewmodel : parentviewmodel
    {
        public ObservableCollection<DrasaVel.Models.ecommerce.Countries> CountryList { get; set; }
        public register profiledetails { get; set; }

        public profileditviewmodel()
        {

            try
            {
                DrasaVel.Models.restservice restservice = new DrasaVel.Models.restservice();


                // The list comes from the service's shipping countries, not the embedded XML, and
                // must be loaded before the index lookup at the end.
                CountryList = restservice.Listshippingcountries();
                int countryId;
                DrasaVel.Data.dbconnection db = new DrasaVel.Data.dbconnection();
                DrasaVel.Models.ecommerce.settings UserInfo = new DrasaVel.Models.ecommerce.settings();
                {
                    if (db != null)
                    {
                        UserInfo = db.GetLatest();
                        if (UserInfo != null)
                        {
                            // These are copied out before UserInfo is replaced by the GetToken
                            // result, so the stored remember flag can be set on the new object.
                            bool remember = UserInfo.remember;
                            string userName = UserInfo.userName;
                            string password = UserInfo.password;
                            if (UserInfo.is_google_user)
                            {
                                DrasaVel.Models.user user = new DrasaVel.Models.user();
                                user.Id= UserInfo.googleuserid;
                              
                               
                                // A null or empty Google id is treated like missing credentials
                                // and sends the user to login without a token request.
                                if (user.Id != null && user.Id != "")
                                {
                                    DrasaVel.Data.dbconnection dbgoogle = new DrasaVel.Data.dbconnection();

                                    // The refreshed Google token is saved before Getprofiledetails
                                    // is called, which takes no credentials as arguments.
                                    user = DrasaVel.Models.restservice.GetGoogleToken(user);
                                    if (dbgoogle != null)
                                    {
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
                                // If GetToken returns null, nothing is saved and profiledetails
                                // stays null, so the index step is skipped and no login page is
                                // pushed.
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
                // Skipped on the paths that pushed the login page and left profiledetails unset.
                if (profiledetails != null)
                {
                    countryId = profiledetails.country_id;
                    // The loop continues after a match, so with duplicate ids the last position
                    // wins. For example, country_id 5 at positions 2 and 7 gives index 7. With no
                    // match, index keeps the value Getprofiledetails returned.
                    foreach (var country in CountryList)
                    {
                        if (country.country_id == countryId)
                        {
                            int result = CountryList.IndexOf(country);
                            profiledetails.index = result;
                        }
                    }
                }


            }

            catch (Exception e)
            {

                throw e;
            }




        }



    }
}
