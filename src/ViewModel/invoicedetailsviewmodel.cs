/*
 * Loads one invoice by its id from the REST service when the view model is built, tries one login
 * renewal if the service flags an error, and sets a readable label for the payment method. The
 * constructor fetches the invoice first. If the response carries errorflag 1, it reads the latest
 * stored settings from the local database. With no saved username or password it pushes the login
 * page for the current language. Otherwise it trades the saved credentials for a new token, saves
 * it and fetches the invoice again.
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
   public class invoicedetailsviewmodel: parentviewmodel
    {
        public  invoice_details invoicedetails { get; set; }
        public invoicedetailsviewmodel(string id)
        {
            try {
                restservice restservice = new restservice();

                invoicedetails = restservice.InvoiceDetails(id);
                // errorflag 1 is the only value that starts the renewal; any other value keeps the
                // first response as it is.
                if (invoicedetails.errorflag == 1)
                {
                    dbconnection dbconnection = new dbconnection();
                    settings settings = new settings();
                    if (dbconnection != null)
                    {
                        settings = dbconnection.GetLatest();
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

                            // remember is read before this call because settings is replaced by
                            // GetToken's result, and it is copied back so the saved record keeps
                            // the user's choice. A null result leaves the first, flagged invoice
                            // in place.
                            settings = restservice.GetToken(userName, password);
                            if (settings != null)
                            {
                                settings.remember = remember;
                                dbconnection.AddorupdateToken(settings);
                                invoicedetails = restservice.InvoiceDetails(id);
                            }
                        }
                    }



                   
                }
                // Only payment_method 2 reads as cash on delivery; every other value, 0 included,
                // is labelled as credit card.
                if(invoicedetails.payment_method== 2)
                {
                    invoicedetails.payment_method_text = "Cash on Delivery";
                }
                else
                {
                    invoicedetails.payment_method_text = "Credit Card";
                }
            } catch (Exception e) {
                throw e;

            }

            }

    }
}
