/*
 * Loads the signed-in user's order list when the view model is built and labels each order as
 * confirmed or not confirmed. If the service returns no list, one renewal starts from the latest
 * stored settings. A Google user with a stored id gets a new Google token. A user with no saved
 * credentials, or no stored record at all, is sent to the login page in the current language.
 * Otherwise the saved credentials are traded for a new token. After a successful renewal the list
 * is fetched again, and labelling then runs over whatever list is held.
 */
using System;
using DrasaVel.Models;
using System.Collections.ObjectModel;
using DrasaVel.Models.ecommerce;
using DrasaVel.Data;
using Xamarin.Forms;
using DrasaVel.Views.en;
using DrasaVel.Views.ar;
namespace DrasaVel.ViewModel
{
   public class ordersviewmodel: parentviewmodel
    {
        public ObservableCollection<orders> OrdersList { get; set; }
        public ordersviewmodel() {
            try { 
            restservice restservice = new restservice();

                    OrdersList = restservice.ListOrders();
                    // Only null starts renewal; an empty collection is treated as a valid, empty
                    // order history.
                    if (OrdersList == null)
                    {
                        
                        dbconnection dbconnection = new dbconnection();
                        settings settings = new settings();
                        if (dbconnection != null)
                        {
                            settings = dbconnection.GetLatest();
                            if (settings != null)
                            {
                                bool remember = settings.remember;
                                string userName = settings.userName;
                                string password = settings.password;

                                // The Google check comes first, so a Google account never falls
                                // through to the username and password test below.
                                if (settings.is_google_user)
                                {
                                    user user = new user();
                                    user.Id = settings.googleuserid;
                                    if (user.Id != null && user.Id != "")
                                    {
                                        dbconnection dbgoogle = new dbconnection();
                                        // The returned access token and user id are saved before
                                        // the orders are fetched again.
                                        user = restservice.GetGoogleToken(user);
                                        if (dbgoogle != null)
                                        {
                                            dbgoogle.UpdateGoogleAccessToken(user.access_token, user.userid);

                                        }
                                        OrdersList = restservice.ListOrders();
                                    }
                                    else
                                    {
                                        // With no stored Google id there is nothing to renew with.
                                        // The push is not awaited, so the constructor goes on with
                                        // OrdersList still null.
                                        if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                                        {
                                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.loginpage());
                                        }
                                        else
                                        {
                                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.loginpage());
                                        }

                                    }

                                }
                                else if ((settings.userName == null || settings.userName == "") || (settings.password == null || settings.password == ""))// remember me is disabled
                                {

                                    if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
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

                                    // remember is read before this call because settings is
                                    // replaced by the token result. If GetToken returns null,
                                    // OrdersList stays null and no page is pushed.
                                    settings = restservice.GetToken(userName, password);
                                    if (settings != null)
                                    {
                                        settings.remember = remember;
                                        dbconnection.AddorupdateToken(settings);
                                        OrdersList = restservice.ListOrders();
                                    }

                                } 
                            }
                            else
                            {
                                // A missing stored record also leads to the login page, since
                                // there is nothing to sign in with.
                                if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                                {
                                    Application.Current.MainPage.Navigation.PushAsync(new Views.en.loginpage());
                                }
                                else
                                {
                                    Application.Current.MainPage.Navigation.PushAsync(new Views.ar.loginpage());
                                }
                            }
                        }

                    }

                    // Labelling runs only when a list was obtained, whether on the first fetch or
                    // after renewal.
                    if (OrdersList != null)
                    {
                        foreach (var order in OrdersList)
                        {
                            // Only is_confirmed 1 counts as confirmed: a value of 1 gives
                            // confirmed, while 0 or any other value gives not confirmed.
                            if (order.is_confirmed == 1)
                            {
                                order.confirmed_status = "confirmed";
                            }
                            else
                            {
                                order.confirmed_status = "not confirmed";
                            }

                        }
                    }

                
            } catch (Exception e) {
                throw e;

            }
        }
    }
}
