/*
 * Holds the cart, order-calculation, placed-order and shipping-detail results that checkout pages
 * bind to; each is fetched through a new restservice and kept in a public property.
 * FillshoppingcartDetails reads the stored token from the local database to choose between two
 * carts: the guest cart, keyed by a session GUID, and the logged-user cart. It renews an expired
 * login and fetches again, then clears the stored session when the cart comes back paid or
 * cancelled. The async methods await one service call, store the result in the matching property
 * and return that same object.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.Data;
using Xamarin.Forms;
using DrasaVel.Views.en;
using DrasaVel.Views.ar;
namespace DrasaVel.ViewModel
{
    public class itemviewmodel : parentviewmodel
    {
        public ObservableCollection<Countries> CountryList { get; set; }
        /// <summary>
        /// Set only by FillshoppingcartDetails. It is null when no token record is stored or the
        /// cart was paid or cancelled, and holds whatever the service returned otherwise.
        /// </summary>
        public orders shoppingcartitems { get; set; }
        /// <summary>
        /// Written by createordercalculationforloggeduser, applycouponcode and listshippingdetails,
        /// so the last of them to run decides its content.
        /// </summary>
        public orders calculationlistforloggeduser { get; set; }
        public items itemdetails { get; set; }
        /// <summary>
        /// Written by createordercalculationforguest and by applycouponcode.
        /// </summary>
        public orders calculationlistforguest { get; set; }
        public orders ordersummarylist { get; set; }
        public items searchitemList { get; set; }

        public void FillshoppingcartDetails()
        {
            try
            {
                restservice restservice = new restservice();
                dbconnection dbconnection = new dbconnection();
                settings settings = new settings();


                if (dbconnection != null)
                {
                    dbconnection.GetCount();

                    // The stored token record supplies both the cart session and the login state;
                    // with no record the cart is set to null and nothing is fetched.
                    settings = dbconnection.GetToken();
             

                    if (settings == null)
                    {
                        shoppingcartitems = null;
                    }
                    else
                    {
                        items item = new items();

                        // An empty session GUID means no cart session is stored, so a new one is
                        // made for this request. This method does not write it back to the
                        // database.
                        if (settings.session_sid == Guid.Empty)
                        {
                            item.session_id = System.Guid.NewGuid();
                        }
                        else
                        {
                            item.session_id = settings.session_sid;
                        }

                        item.user = settings.userid;
                        if (settings != null ) { 

                            // An empty or null access token marks a guest, whose cart is looked up
                            // by session id and user id. Any token selects the logged-user cart,
                            // whose service call takes no arguments.
                            if (settings.access_token == "" || settings.access_token == null)
                            {
                                shoppingcartitems = restservice.Getshoppingcartdetails(item);
                            }
                            else
                            {
                                shoppingcartitems = restservice.Getshoppingcartdetailsforloggeduser();
                                // An expired session on the cart just fetched signs in again.
                                if (shoppingcartitems != null && shoppingcartitems.errorflag == 1)
                                {
                                    // The renewal reads the latest stored settings and tries these
                                    // paths in order: Google renewal, then the login page when no
                                    // credentials are saved, then sign-in with the saved username
                                    // and password.
                                    dbconnection renewdb = new dbconnection();
                                    settings stored = new settings();
                                    if (renewdb != null)
                                    {
                                        stored = renewdb.GetLatest();
                                        if (stored != null)
                                        {
                                            // These values are copied out first because stored is
                                            // replaced by GetToken's result below, and remember
                                            // must carry over to the record that gets saved.
                                            bool remember = stored.remember;
                                            string userName = stored.userName;
                                            string password = stored.password;
                                            if (stored.is_google_user)
                                            {
                                                user user = new user();
                                                user.Id = stored.googleuserid;
                                                if (user.Id != null && user.Id != "")
                                                {
                                                    dbconnection dbgoogle = new dbconnection();
                                                    // The stored Google id is exchanged for a new access
                                                    // token. The token and the returned user id are
                                                    // saved before the cart is fetched again.
                                                    user = restservice.GetGoogleToken(user);
                                                    if (dbgoogle != null)
                                                    {
                                                        dbgoogle.UpdateGoogleAccessToken(user.access_token, user.userid);
                                                    }
                                                    shoppingcartitems = restservice.Getshoppingcartdetailsforloggeduser();
                                                }
                                                else
                                                {
                                                    // With no Google id to renew with, the login page is
                                                    // pushed for the current language. PushAsync is not
                                                    // awaited, so the method carries on with the flagged
                                                    // cart still in shoppingcartitems.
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
                                            else if ((stored.userName == null || stored.userName == "") || (stored.password == null || stored.password == ""))// remember me is disabled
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

                                                stored = restservice.GetToken(userName, password);
                                                // A null token leaves the flagged cart, still
                                                // carrying errorflag 1, in shoppingcartitems for the
                                                // caller to see.
                                                if (stored != null)
                                                {
                                                    stored.remember = remember;
                                                    renewdb.AddorupdateToken(stored);
                                                    shoppingcartitems = restservice.Getshoppingcartdetailsforloggeduser();
                                                }

                                            }

                                        }
                                        else
                                        {
                                            // With no stored settings there is no way to sign in
                                            // again, so only the login page is shown.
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
                            }
                        }
                        else
                        {
                            shoppingcartitems = restservice.Getshoppingcartdetails(item);
                        }

                        // A paid cart ends the session. The stored row gets an empty session GUID
                        // and blank shipping fields, and the property is set to null. Example:
                        // is_paid 1 with one stored row resets that row, so the next call here
                        // makes a new GUID at the session check above. With zero rows, only the
                        // property is cleared.
                        if (shoppingcartitems != null && shoppingcartitems.is_paid == 1)
                        {
                            dbconnection paiddb = new dbconnection();
                            if (paiddb.GetCount() > 0)
                            {
                                settings paidsettings = paiddb.GetToken();
                                paidsettings.session_sid = System.Guid.Empty;
                                paidsettings.shipping_address = "";
                                paidsettings.country_id = 0;
                                paidsettings.shipping_city = "";
                                paidsettings.shipping_address = "";
                                paidsettings.phone_number = "";
                                paidsettings.personal_email = "";
                                paiddb.updatesession(paidsettings);

                            }
                            shoppingcartitems = null;
                        }

                        // A cancelled cart is reset the same way. A paid cart has already set the
                        // property to null, so its null test skips this block.
                        if (shoppingcartitems != null && shoppingcartitems.is_cancelled == 1)
                        {
                            dbconnection cancelleddb = new dbconnection();
                            if (cancelleddb.GetCount() > 0)
                            {
                                settings cancelledsettings = cancelleddb.GetToken();
                                cancelledsettings.session_sid = System.Guid.Empty;
                                cancelledsettings.shipping_address = "";
                                cancelledsettings.country_id = 0;
                                cancelledsettings.shipping_city = "";
                                cancelledsettings.shipping_address = "";
                                cancelledsettings.phone_number = "";
                                cancelledsettings.personal_email = "";
                                cancelleddb.updatesession(cancelledsettings);

                            }
                            shoppingcartitems = null;
                        }
                    }

                }
                else
                {

                    shoppingcartitems = null;
                }
            }
            catch (Exception e)
            {
                throw e;

            }



        }
        /// <summary>
        /// Calculates totals for a logged user and keeps the result in
        /// calculationlistforloggeduser.
        /// </summary>
        public async Task<orders> createordercalculationforloggeduser(orders order)
        {
            try
            {
                restservice restservice = new restservice();


                // The awaited result replaces the order that was passed in, so the caller gets the
                // server's totals. The same object is kept for binding.
                orders orders = await restservice.CreateOrderCalculationsforloginuser(order);
                calculationlistforloggeduser = orders;
                order = orders;
                return order;
            }
            catch (Exception e)
            {
                throw e;

            }
        }
        public async Task<orders> applycouponcode(orders order)
        {
            try
            {
              

                restservice restservice = new restservice();
                
               
                    // The coupon result is written to both calculation properties, so either the
                    // guest totals or the logged-user totals then show the discounted figures.
                    orders orders = await restservice.ApplyCouponCode(order);
                calculationlistforguest = orders;
                calculationlistforloggeduser = orders;
                    order = orders;
                    return order;
                
            }
            catch (Exception e)
            {
                throw e;

            }
        }
        public async Task<orders> placeyourorder(orders order)
        {
            try
            {


                restservice restservice = new restservice();


                // The placed order is returned and is also kept in ordersummarylist.
                orders orders = await restservice.Placeorder(order);
                ordersummarylist  = orders;
                order = orders;
                return order;

            }
            catch (Exception e)
            {
                throw e;

            }
        }
        public void listshippingdetails(string ordersid)
        {
            try
            {
              



                string userid = "";
                dbconnection dbconnection = new dbconnection();
                // With no stored row the user id stays an empty string and is still sent;
                // otherwise the stored token's user id is used.
                if (dbconnection.GetCount() > 0)
                {
                    userid = dbconnection.GetToken().userid;
                }
                    restservice restservice = new restservice();

               
                // The shipping details go into calculationlistforloggeduser and replace any
                // calculation already held there.
                calculationlistforloggeduser = restservice.GetShippingDetails(ordersid, userid);

                

            }
            catch (Exception e)
            {
                throw e;

            }
        }
        public async Task<orders> createordercalculationforguest(orders order)
        {
            try { 



            restservice restservice = new restservice();
           
                // Same pattern as the logged-user calculation, but it calls the guest endpoint and
                // stores the result in calculationlistforguest.
                orders orders = await restservice.CreateOrderCalculationsGuest(order);
                calculationlistforguest = orders;
                order = orders;
                return order;
            
            }
            catch(Exception e)
            {
                throw e;
            }
        }
        public void UpdateShipppingAddress()
        {
            
        }
    }
}
