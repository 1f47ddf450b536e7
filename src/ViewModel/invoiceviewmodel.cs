/*
 * Loads the invoice list from the REST service when the view model is built and, if no list comes
 * back, tries one login renewal before fetching again. Renewal reads the latest stored settings
 * from the local database and picks one path. A Google user with a stored Google id gets a fresh
 * Google token. A user with no saved username or password is sent to the login page for the
 * current language. Any other user has the saved credentials traded for a new token, which is
 * saved. Each successful renewal fetches the list again.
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
   public class invoiceviewmodel: parentviewmodel
    {
        public ObservableCollection<invoices> InvoiceList { get; set; }
        public invoiceviewmodel() {
            try { 
            restservice restservice = new restservice();

                    InvoiceList = restservice.ListInvoices();
                    // Only a null list starts renewal; an empty collection counts as success and
                    // is kept.
                    if (InvoiceList == null)
                    {
                        
                        dbconnection dbconnection = new dbconnection();
                        settings settings = new settings();
                        if (dbconnection != null)
                        {
                            // With no stored record the blank settings made above is kept. Its
                            // is_google_user is false and its userName is null, so the flow
                            // reaches the login page instead of failing on null.
                            settings = dbconnection.GetLatest() ?? settings;

                            bool remember = settings.remember;
                            string userName = settings.userName;
                            string password = settings.password;

                            // Google accounts are checked first, so they never reach the username
                            // and password test below. The returned access token and user id are
                            // written back before the list is fetched again.
                            if (settings.is_google_user)
                            {
                                user user = new user();
                                user.Id = settings.googleuserid;
                                if(user.Id!= null && user.Id != "")
                                {
                                    dbconnection dbgoogle = new dbconnection();
                                    user = restservice.GetGoogleToken(user);
                                    if (dbgoogle != null) {
                                        dbgoogle.UpdateGoogleAccessToken(user.access_token, user.userid);
                                       
                                    }
                                    InvoiceList = restservice.ListInvoices();
                                }
                                else
                                {
                                    // With no stored Google id there is nothing to renew with. The
                                    // push is not awaited, so the constructor finishes and
                                    // InvoiceList stays null.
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

                                // remember is read before this call because settings is replaced
                                // by the result, and it is restored before saving. If GetToken
                                // returns null, InvoiceList stays null and no page is pushed.
                                settings = restservice.GetToken(userName, password);
                                if(settings!= null)
                                {
                                    settings.remember = remember;
                                    dbconnection.AddorupdateToken(settings);
                                    InvoiceList = restservice.ListInvoices();
                                }
                                
                            }

                        }

                    }

                
            } catch (Exception e) {
                throw e;

            }
        }
    }
}
