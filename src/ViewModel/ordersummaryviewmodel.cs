/*
 * Extends the cart view model for the order summary page. The constructor loads the cart through
 * FillshoppingcartDetails. If the cart still comes back with errorflag 1, it tries one more login
 * renewal and loads the cart again. The renewal checks the same cases in the same order as the
 * cart loader: Google token for a Google user with an id, login page when no credentials are
 * saved, otherwise sign-in with username and password. The count, subtotal and button-visibility
 * properties are plain auto-properties and raise no change notice when set.
 */
using System;
using Xamarin.Forms;
using Syncfusion.SfNavigationDrawer.XForms;
using DrasaVel.Data;
using DrasaVel.Models.ecommerce;
using DrasaVel.Models;
using DrasaVel.Views.ar;
using DrasaVel.Views.en;

namespace DrasaVel.ViewModel
{
   public class ordersummaryviewmodel:itemviewmodel
    {
        public string OrdersCountText { get; set; }
        public bool IsListDataAvailable { get; set; }
        public string OrdersSubTotalText { get; set; }
        public bool IsButtonDisabledVisible { get; set; }
        public bool IsButtonEnabledVisible { get; set; }
        public ordersummaryviewmodel()
        {
            try { 
            FillshoppingcartDetails();
            // FillshoppingcartDetails already tries one renewal of its own, so this block runs
            // only if the cart is still flagged after that. A null cart skips the block.
            if (shoppingcartitems != null&& shoppingcartitems.errorflag == 1 )
            {
                    dbconnection dbconnection = new dbconnection();
                    settings settings = new settings();

                    if (dbconnection != null)
                    {

                        // A null record skips renewal entirely and leaves the flagged cart in
                        // shoppingcartitems.
                        settings = dbconnection.GetLatest();

                        if (settings != null)
                        {
                            bool remember = settings.remember;
                            string userName = settings.userName;
                            string password = settings.password;
                            if (settings.is_google_user)
                            {
                                user user = new user();
                                user.Id = settings.googleuserid;
                                if (user.Id != null && user.Id != "")
                                {
                                    dbconnection dbgoogle = new dbconnection();
                                    user = restservice.GetGoogleToken(user);
                                    if (dbgoogle != null)
                                    {
                                        dbgoogle.UpdateGoogleAccessToken(user.access_token, user.userid);

                                    }
                                    // Reloading replaces shoppingcartitems and runs the whole cart
                                    // flow again, including its own renewal and the paid or
                                    // cancelled reset.
                                    FillshoppingcartDetails();
                                }
                                else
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

                                // The remember flag read before this call is copied onto the new
                                // token record, so saving it keeps the user's choice.
                                settings = restservice.GetToken(userName, password);
                                if (settings != null)
                                {
                                    settings.remember = remember;
                                    dbconnection.AddorupdateToken(settings);
                                    FillshoppingcartDetails();
                                }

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
