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
    /// <summary>
    /// Holds cart, calculation, summary and search data; derived view models read these after
    /// calling its methods.
    /// </summary>
    public class itemviewmodel : parentviewmodel
    {
        public ObservableCollection<Countries> CountryList { get; set; }
        public orders shoppingcartitems { get; set; }
        public orders calculationlistforloggeduser { get; set; }
        public items itemdetails { get; set; }
        public orders calculationlistforguest { get; set; }
        public orders ordersummarylist { get; set; }
        public items searchitemList { get; set; }

        /// <summary>
        /// Fills shoppingcartitems from the server, as a guest by session id or as a logged user by
        /// token, and clears local session data once the cart is paid or cancelled.
        /// </summary>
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

                    settings = dbconnection.GetToken();
             

                    // Without a stored token row the cart is null, and the rest of the method is
                    // skipped.
                    if (settings == null)
                    {
                        shoppingcartitems = null;
                    }
                    else
                    {
                        items item = new items();

                        // An empty session id means no cart exists yet, so a new one is made for
                        // this request; it is not saved here.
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

                            // An empty or null access token means a guest, so the cart is looked
                            // up by session id and user.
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
                                    dbconnection dbconnection2 = new dbconnection();
                                    settings settingsX = new settings();
                                    if (dbconnection2 != null)
                                    {
                                        settingsX = dbconnection2.GetLatest();
                                        if (settingsX != null)
                                        {
                                            bool remember = settingsX.remember;
                                            string userName = settingsX.userName;
                                            string password = settingsX.password;
                                            // Google sign-in is tried before stored credentials,
                                            // as in the other view models.
                                            if (settingsX.is_google_user)
                                            {
                                                user user = new user();
                                                user.Id = settingsX.googleuserid;
                                                if (user.Id != null && user.Id != "")
                                                {
                                                    dbconnection p = new dbconnection();
                                                    user = restservice.GetGoogleToken(user);
                                                    if (p != null)
                                                    {
                                                        p.UpdateGoogleAccessToken(user.access_token, user.userid);
                                                    }
                                                    shoppingcartitems = restservice.Getshoppingcartdetailsforloggeduser();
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
                                            else if ((settingsX.userName == null || settingsX.userName == "") || (settingsX.password == null || settingsX.password == ""))// remember me is disabled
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

                                                settingsX = restservice.GetToken(userName, password);
                                                if (settingsX != null)
                                                {
                                                    settingsX.remember = remember;
                                                    dbconnection2.AddorupdateToken(settingsX);
                                                    shoppingcartitems = restservice.Getshoppingcartdetailsforloggeduser();
                                                }

                                            }

                                        }
                                        else
                                        {
                                            // No stored settings row at all sends the user to
                                            // login.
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

                        // A paid cart is finished, so the session id and shipping and contact
                        // fields are reset and the next visit starts a new cart.
                        if (shoppingcartitems != null && shoppingcartitems.is_paid == 1)
                        {
                            dbconnection dbconnection1 = new dbconnection();
                            // The reset runs only when a settings row exists, because GetToken is
                            // read and written back.
                            if (dbconnection1.GetCount() > 0)
                            {
                                settings settings1 = new settings();
                                settings1 = dbconnection1.GetToken();
                                settings1.session_sid = System.Guid.Empty;
                                settings1.shipping_address = "";
                                settings1.country_id = 0;
                                settings1.shipping_city = "";
                                settings1.shipping_address = "";
                                settings1.phone_number = "";
                                settings1.personal_email = "";
                                dbconnection1.updatesession(settings1);

                            }
                            // The cart is cleared even when no row exists, so a paid cart is never
                            // shown.
                            shoppingcartitems = null;
                        }

                        // A cancelled cart gets the same reset as a paid one.
                        if (shoppingcartitems != null && shoppingcartitems.is_cancelled == 1)
                        {
                            dbconnection dbconnection2 = new dbconnection();
                            if (dbconnection2.GetCount() > 0)
                            {
                                settings settings2 = new settings();
                                settings2 = dbconnection2.GetToken();
                                settings2.session_sid = System.Guid.Empty;
                                settings2.shipping_address = "";
                                settings2.country_id = 0;
                                settings2.shipping_city = "";
                                settings2.shipping_address = "";
                                settings2.phone_number = "";
                                settings2.personal_email = "";
                                dbconnection2.updatesession(settings2);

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
        /// <summary>
        /// A coupon result is kept for both guest and logged user, so either checkout path sees the
        /// discounted totals.
        /// </summary>
        public async Task<orders> applycouponcode(orders order)
        {
            try
            {
              

                restservice restservice = new restservice();
                
               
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
        /// <summary>
        /// Places the order and keeps the server's reply as the summary to show.
        /// </summary>
        public async Task<orders> placeyourorder(orders order)
        {
            try
            {


                restservice restservice = new restservice();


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
        /// <summary>
        /// An empty user id is sent when no settings row exists, so guest orders can still be
        /// looked up.
        /// </summary>
        public void listshippingdetails(string ordersid)
        {
            try
            {
              



                string userid = "";
                dbconnection dbconnection = new dbconnection();
                if (dbconnection.GetCount() > 0)
                {
                    userid = dbconnection.GetToken().userid;
                }
                    restservice restservice = new restservice();

               
                 orders calcultionlist = restservice.GetShippingDetails(ordersid, userid);
                calculationlistforloggeduser = calcultionlist;

                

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
