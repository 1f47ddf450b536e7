/*
 * Loads one order by its sid when the view model is built, tries one login renewal if the service
 * flags an error, and sets a readable payment-method label. On errorflag 1 it reads the latest
 * stored settings from the local database. With no saved username or password it pushes the login
 * page. Otherwise it trades the saved credentials for a new token, saves it and fetches the order
 * again.
 */
using System;
using DrasaVel.Models;
using  DrasaVel.Data;
using DrasaVel.Models.ecommerce;

using Xamarin.Forms;
using DrasaVel.Views.en;
using DrasaVel.Views.ar;
namespace DrasaVel.ViewModel
{
   public class orderdetailsviewmodel: parentviewmodel
    {
        public  orders orderdetails { get; set; }
        public orderdetailsviewmodel(string order_sid)
        {
            try { 
            restservice restservice = new restservice();

                    orderdetails = restservice.OrderDetails(order_sid);
                    if(orderdetails.errorflag == 1)
                    {
                        dbconnection dbconnection = new dbconnection();
                        settings settings = new settings();
                        if (dbconnection != null)
                        {
                            settings = dbconnection.GetLatest();
                            // With no stored settings, the English login page is pushed; this
                            // branch does not check the app language.
                            if(settings != null) { 

                            bool remember = settings.remember;
                            string userName = settings.userName;
                            string password = settings.password;
                            if ((settings.userName == null || settings.userName == "") || (settings.password == null || settings.password == ""))// remember me is disabled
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
                                // by the result. A null result keeps the first order, which still
                                // carries errorflag 1.
                                settings = restservice.GetToken(userName, password);
                                if(settings != null)
                                {
                                    settings.remember = remember;
                                    dbconnection.AddorupdateToken(settings);
                                    orderdetails = restservice.OrderDetails(order_sid);
                                }
                            } 
                            }
                            else
                            {
                                Application.Current.MainPage.Navigation.PushAsync(new Views.en.loginpage());
                            }
                        }

                        
                       
                    }
                    // Value 2 maps to cash on delivery; any other value, 0 included, maps to
                    // credit card.
                    if(orderdetails.payment_method == 2)
                {
                    orderdetails.payment_method_text = "Cash on Delivery";
                }
                else
                {
                    orderdetails.payment_method_text = "Credit Card";
                }

            } catch (Exception e) {
                throw e;

            }

            }

    }
}
