using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using DrasaVel.Data;

namespace DrasaVel.Models
{
    /// <summary>
    /// The request methods either block on .Result for synchronous callers or await for the async
    /// ones, and each wraps its work in a try/catch that rethrows. A network failure, a timeout, a
    /// JSON parse error or a server error message therefore reaches the caller as an exception,
    /// except where a method returns false, null or 0 for a non-success status code.
    /// </summary>
    public class restservice
    {
        /// <summary>
        /// Configured by the constructor. The request methods below declare a local variable also
        /// named client inside a using block, so within those methods the name refers to the local
        /// instance and not to this field.
        /// </summary>
        HttpClient client;
        /// <summary>
        /// Base address for every relative path below. The paths begin with "/", so a path such as
        /// "/api/login" is resolved from the root of this host when a client's BaseAddress is set
        /// to it.
        /// </summary>
        public static string URI = "https://www.counsel-app.example/";
        /// <summary>
        /// Joined by plain string concatenation to the relative image and document paths the server
        /// returns. It has no trailing slash, so a returned path such as "/img/a.png" becomes this
        /// host followed directly by "/img/a.png".
        /// </summary>
        public static string imguri = "http://www.counsel-app.example";
        /// <summary>
        /// Sent with most requests, either appended as the applicationid query parameter or copied
        /// into the applicationid property of the object that is serialized into the request body.
        /// The version checks are the exception and send no application id.
        /// </summary>
        public const string ApplicationId = "YOUR-APPLICATION-ID";
        public restservice()
        {
            // Caps how much of a response body this client will buffer at 25600 * 10 = 256000
            // bytes. Reading a larger reply through this client fails instead of growing the
            // buffer.
            client = new HttpClient();
            client.MaxResponseContentBufferSize = 25600 * 10;
            // This Accept value belongs to the field's default headers. The local clients created
            // in the request methods start with their own empty header sets, so the value does not
            // reach their requests.
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/x-www-form-urlencoded"));
        }
        #region Login
        /// <summary>
        /// Logs in by calling the static GetToken, which posts the credentials and returns a
        /// settings record. The record is marked with the remember flag and stored locally only
        /// when the server reports the "Registered" role. Returns true when the token was stored
        /// and false for any other role. A rejected login does not return false: GetToken throws
        /// with the server's message, and the catch here rethrows it.
        /// </summary>
        public bool Login(string username, string password, bool rem)
        {
            var db = new dbconnection();
            try
            {
                // Throws when the server rejects the credentials, so a wrong password reaches the
                // caller as an exception carrying the reply body rather than as a false result.
                var model = GetToken(username, password);
                model.remember = rem;
                if (model != null && db != null)
                {
					// Ordinal, case-sensitive string comparison. A rolename of "registered" or
					// null takes the else branch, returns false and leaves any previously stored
					// token untouched.
					if (model.rolename == "Registered")
					{
						// Stores the settings, now carrying the password and the remember flag, as
						// the token that the authenticated methods later read back through
						// db.GetToken.
						db.AddorupdateToken(model);
						return true;
					}
					else
					{
						return false;
					}
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Performs a password-grant login. It posts grant_type, username and password as a
        /// form-encoded body and blocks until the reply arrives. On success it deserializes the
        /// JSON reply into a settings record and copies the supplied password onto it. Any
        /// non-success status throws an Exception whose message is the reply body. Being static, it
        /// can be called without an instance, and it stores nothing itself; Login decides whether
        /// to persist the result.
        /// </summary>
        public static ecommerce.settings GetToken(string username, string password)
        {
            var db = new dbconnection();
            try
            {
                // A fresh client per call. Setting BaseAddress is what lets the relative
                // "/api/login" below resolve; without it, HttpClient rejects a relative request
                // URI.
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // FormUrlEncodedContent percent-encodes each value and sends the body as
                    // application/x-www-form-urlencoded, so special characters in the username or
                    // password reach the server intact.
                    HttpContent content = new FormUrlEncodedContent(new[]
                             {
                    new KeyValuePair<string, string>("grant_type", "password"),
                    new KeyValuePair<string, string>("username", username),
                    new KeyValuePair<string, string>("password", password)
                });

                    // Reading .Result blocks the calling thread until the POST has completed and
                    // the response body has been buffered.
                    var response = client.PostAsync("/api/login", content).Result;

                    if (response.IsSuccessStatusCode)
                    {

                        // Newtonsoft fills the settings properties whose names match JSON keys.
                        // Properties missing from the reply keep their default values.
                        var token = JsonConvert.DeserializeObject<ecommerce.settings>(response.Content.ReadAsStringAsync().Result);
                        // Puts the plain password on the returned record so that it is saved with
                        // the token when Login calls AddorupdateToken. ChangePassword later
                        // overwrites this value with the new password after a successful change.
                        token.password = password;
                        return token;
                    }
                    else
                    {
                        // The reply body, for example a JSON error description from the server,
                        // becomes the exception message that the caller shows or logs.
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region items
        /// <summary>
        /// Fetches the featured item list with a GET that carries only the application id. The
        /// reply is returned as an ObservableCollection ready for data binding. A non-success
        /// status throws with the reply body as message.
        /// </summary>
        public ObservableCollection<ecommerce.items> ListFeaturedItems()
        {
            var db = new dbconnection();
            var items = new ObservableCollection<ecommerce.items>();
            try
            {
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // The application id is appended to the query string as-is, giving a request
                    // such as "/api/items/Listfeatureditems?applicationid=" followed by the id.
                    var response = client.GetAsync("/api/items/Listfeatureditems?applicationid=" + applicationid).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        // Replaces the empty collection created above. A reply body of JSON null
                        // deserializes to null, and that null is what the caller then receives.
                        items = JsonConvert.DeserializeObject<ObservableCollection<ecommerce.items>>(response.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

                    }
                    // Unlike ListLatestItems and ListAllServices, this result keeps image paths
                    // and price fields exactly as the server sent them, so a view binding to
                    // img_file gets the server's path without the imguri prefix.
                    return items;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fetches the detail record of one item for a chosen pair of option ids, for example a
        /// variant picked from two option lists. It returns the server's single items object. A
        /// non-success status throws with the reply body as message.
        /// </summary>
        public ecommerce.items ListInventoryDetails(int id, int option1_id, int option2_id)
        {
            var db = new dbconnection();
            var items = new ObservableCollection<ecommerce.items>();
            var itemdetails = new ecommerce.items();
            try
            {
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // The integer arguments are formatted into the query string. For id 5,
                    // option1_id 2 and option2_id 0 the path is
                    // "/api/items/getinventorydetails?id=5&option1_id=2&option2_id=0&applicationid="
                    // followed by the application id.
                    var response = client.GetAsync("/api/items/getinventorydetails?id=" + id + "&option1_id="+ option1_id + "&option2_id="+ option2_id + "&applicationid=" + applicationid).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        // GetAsync buffers the whole body by default, so reading it here and again
                        // on the next line returns the same text both times.
                        var responseStr = response.Content.ReadAsStringAsync().Result;
                        itemdetails = JsonConvert.DeserializeObject<ecommerce.items>(response.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

                    }
                    // Returns the deserialized record, or null if the body was JSON null.
                    return itemdetails;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Fetches the detail record of one item by id without option selections. It follows the
        /// same GET, deserialize and throw-on-failure pattern as ListInventoryDetails.
        /// </summary>
        public ecommerce.items ListItemsDetails(int id)
        {
            var db = new dbconnection();
            var items = new ObservableCollection<ecommerce.items>();
            var itemdetails = new ecommerce.items();
            try
            {
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // For id 12 the path is "/api/items/getitemdetails?id=12&applicationid="
                    // followed by the application id.
                    var response = client.GetAsync("/api/items/getitemdetails?id=" + id + "&applicationid=" + applicationid).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var responseStr = response.Content.ReadAsStringAsync().Result;
                        itemdetails = JsonConvert.DeserializeObject<ecommerce.items>(response.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

                    }
                    return itemdetails;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Fetches the countries the shop ships to as an ObservableCollection for binding to a
        /// picker or list. A non-success status throws with the reply body as message.
        /// </summary>
        public ObservableCollection<ecommerce.Countries> Listshippingcountries()
        {
            var db = new dbconnection();
            var items = new ObservableCollection<ecommerce.Countries>();
            try
            {
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = client.BaseAddress = new Uri(URI);
                    // The Accept list is cleared and not filled again, so this request carries no
                    // Accept header. The reply is still parsed as JSON below.
                    client.DefaultRequestHeaders.Accept.Clear();
                    var response = client.GetAsync("/api/shipping/listshippingcountries?applicationid=" + applicationid).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        items = JsonConvert.DeserializeObject<ObservableCollection<ecommerce.Countries>>(response.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        items = null;
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

                    }
                    return items;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region user
        /// <summary>
        /// Registers a new account by posting the register object as JSON. The method returns true
        /// on success. A non-success status throws with the reply body as message, so a rejected
        /// registration reaches the caller as an exception and not as a false result.
        /// </summary>
        public async Task<bool> Registration(ecommerce.register register)
        {
            var db = new dbconnection();
            bool sucess = false;
            try
            {
                var applicationId = restservice.ApplicationId;
                // Writes the application id into the caller's own register object before
                // serializing it, so the caller sees the changed property after the call.
                register.applicationid = applicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    // The whole object is serialized using its property names as JSON keys, unless
                    // attributes on the model say otherwise. Renaming a property therefore changes
                    // the field the server receives.
                    HttpContent content = new StringContent(JsonConvert.SerializeObject(register));
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    var response = await client.PostAsync("/api/login/addnewuser", content);

                    if (response.IsSuccessStatusCode)
                    {
                        sucess = true;
                    }
                    else
                    {
                        sucess = false;
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    }
                    return sucess;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Loads the signed-in user's profile with the stored bearer token. The result depends on
        /// the token and the reply. With no stored token, or an access_token equal to the empty
        /// string, it returns null without a request. On success it returns the server's profile.
        /// On 401 it returns an empty register with errorflag 1, which lets the caller treat an
        /// expired session separately. Other failures throw with the reply body as message.
        /// </summary>
        public ecommerce.register Getprofiledetails()
        {
            var db = new dbconnection();
            try
            {
                var profile = new ecommerce.register();
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    if (db != null)
                    {
                        // Reads the settings record that Login stored. Its access_token authorizes
                        // the request below.
                        var model = db.GetToken();
                        if (model != null)
                        {
                            // Only the empty string is excluded here. When the check passes, the
                            // Authorization header is added before the Accept header for this
                            // request.
                            if (model.access_token != "")
                            {
                                // The header is added to this short-lived client's defaults, so it
                                // accompanies only requests made through this client.
                                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + model.access_token);
                                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                                var response = client.GetAsync("/api/login/getprofiledetails?applicationid=" + applicationid).Result;
                                if (response.IsSuccessStatusCode)
                                {
                                    profile = JsonConvert.DeserializeObject<ecommerce.register>(response.Content.ReadAsStringAsync().Result);
                                }
                                else
                                {
                                    var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                                    // Compares the enum name of the status code.
                                    // HttpStatusCode.Unauthorized (401) formats as "Unauthorized",
                                    // so only that status takes this branch and every other
                                    // failure code throws.
                                    if (response.StatusCode.ToString() == "Unauthorized")
                                    {
                                        // The profile object is the empty instance created at the
                                        // start of the method. The caller gets it back with only
                                        // errorflag set.
                                        profile.errorflag = 1;
                                    }
                                    else
                                    {
                                        throw new Exception(errString);
                                    }
                                }

                                // Reached both on success and on 401. Callers check errorflag to
                                // tell the two apart.
                                return profile;
                            }

                        }
                    }
                    // Reached when no token is stored or access_token is empty. Null means "not
                    // signed in", which differs from the 401 case above.
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Posts the edited profile with the stored bearer token. Returns true on success. Returns
        /// false on 401 and also when no usable token is stored, so the caller cannot tell an
        /// expired session from a missing login by this result. Other failure statuses throw with
        /// the reply body as message.
        /// </summary>
        public async Task<bool> UpdateProfile(ecommerce.register register)
        {
            var db = new dbconnection();
            try
            {
                var applicationId = restservice.ApplicationId;
                register.applicationid = applicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    if (db != null)
                    {
                        var model = db.GetToken();
                        if (model != null)
                        {
                            if (model.access_token != "")
                            {
                                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + model.access_token);
                                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                                HttpContent content = new StringContent(JsonConvert.SerializeObject(register));
                                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                                // Awaited, so the calling thread is not blocked while the POST is
                                // in flight. The reply body on failure is still read synchronously
                                // below.
                                var response = await client.PostAsync("/api/login/updateprofile", content);

                                if (response.IsSuccessStatusCode)
                                {
                                    return true;
                                }
                                else
                                {
                                    var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                                    if (response.StatusCode.ToString() == "Unauthorized")
                                    {
                                        // A 401 is reported as false instead of an exception,
                                        // which lets the caller send the user back to the login
                                        // screen.
                                        return false;
                                    }
                                    else
                                    {
                                        throw new Exception(errString);
                                    }

                                }

                            }

                        }
                    }
                    // No token was found, so no request was sent.
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Changes the password using the stored bearer token, posting the register object whose
        /// NewPassword holds the new value. After a successful reply it also updates the locally
        /// stored password so that the saved credentials match the account. Returns false on 401 or
        /// when no usable token exists, and throws on other failures.
        /// </summary>
        public async Task<bool> ChangePassword(ecommerce.register register)
        {
            var db = new dbconnection();
            try
            {
                var applicationId = restservice.ApplicationId;
                register.applicationid = applicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    if (db != null)
                    {
                        var model = db.GetToken();
                        if (model != null)
                        {
                            if (model.access_token != "")
                            {
                                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + model.access_token);
                                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                                HttpContent content = new StringContent(JsonConvert.SerializeObject(register));
                                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                                // The same register object carries both the application id set
                                // above and the password fields the server expects.
                                var response = await client.PostAsync("/api/login/changepassword", content);

                                if (response.IsSuccessStatusCode)
                                {
                                    // Replaces the password kept in the stored token with the new
                                    // one. Without this step the local record would keep the old
                                    // password after the server has accepted the change.
                                    model.password = register.NewPassword;
                                    // Writes the updated settings back through the same store
                                    // method that Login uses.
                                    db.AddorupdateToken(model);
                                    return true;
                                }
                                else
                                {
                                    var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                                    if (response.StatusCode.ToString() == "Unauthorized")
                                    {
                                        return false;
                                    }
                                    else
                                    {
                                        throw new Exception(errString);
                                    }

                                }

                            }

                        }
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region orders
        /// <summary>
        /// Lists the signed-in user's orders with the stored bearer token. The server identifies
        /// the user from the token, because the query carries only the application id. Returns null
        /// both on 401 and when no usable token is stored, and throws on other failure statuses.
        /// </summary>
        public ObservableCollection<ecommerce.orders> ListOrders()
        {
            var db = new dbconnection();
            var items = new ObservableCollection<ecommerce.orders>();
            try
            {
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    if (db != null)
                    {
                        var model = db.GetToken();
                        if (model != null)
                        {
                            if (model.access_token != "")
                            {
                                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + model.access_token);
                                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                                // The path names the user, but no user id appears in the query.
                                // The Authorization header above identifies the account.
                                var response = client.GetAsync("/api/login/listordersbyuserid?applicationid=" + applicationid).Result;
                                if (response.IsSuccessStatusCode)
                                {
                                    items = JsonConvert.DeserializeObject<ObservableCollection<ecommerce.orders>>(response.Content.ReadAsStringAsync().Result);
                                }
                                else
                                {
                                    var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                                    if (response.StatusCode.ToString() == "Unauthorized")
                                    {
                                        // Null here signals an expired or rejected token. Callers
                                        // that bind the result must handle null as well as an
                                        // empty collection.
                                        items = null;
                                    }
                                    else
                                    {
                                        throw new Exception(errString);
                                    }

                                }

                                return items;
                            }

                        }
                    }
                    // No token was found, so no request was sent.
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Lists the signed-in user's invoices, following exactly the token, 401 and error handling
        /// of ListOrders.
        /// </summary>
        public ObservableCollection<ecommerce.invoices> ListInvoices()
        {
            var db = new dbconnection();
            var items = new ObservableCollection<ecommerce.invoices>();
            try
            {
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    if (db != null)
                    {
                        var model = db.GetToken();
                        if (model != null)
                        {
                            if (model.access_token != "")
                            {
                                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + model.access_token);
                                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                                // As with orders, the account comes from the bearer token and only
                                // the application id is in the query.
                                var response = client.GetAsync("/api/login/listinvoicesbyuserid?applicationid=" + applicationid).Result;
                                if (response.IsSuccessStatusCode)
                                {
                                    items = JsonConvert.DeserializeObject<ObservableCollection<ecommerce.invoices>>(response.Content.ReadAsStringAsync().Result);
                                }
                                else
                                {
                                    var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                                    if (response.StatusCode.ToString() == "Unauthorized")
                                    {
                                        items = null;
                                    }
                                    else
                                    {
                                        throw new Exception(errString);
                                    }

                                }

                                return items;
                            }

                        }
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Loads one order of the signed-in user by its order_sid. Returns the server's order on
        /// success and a new empty order with errorflag 1 on 401. Returns null when no usable token
        /// is stored, and throws on other failure statuses.
        /// </summary>
        public ecommerce.orders OrderDetails(string order_sid)
        {
            var db = new dbconnection();
            var order = new ecommerce.orders();
            try
            {
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    if (db != null)
                    {
                        var model = db.GetToken();
                        if (model != null)
                        {
                            if (model.access_token != "")
                            {
                                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + model.access_token);
                                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                                // The order_sid string is concatenated into the query as given.
                                // For order_sid "ABC" the path is
                                // "/api/login/getorderdetailsbyuserid?order_sid=ABC&applicationid="
                                // followed by the application id.
                                var response = client.GetAsync("/api/login/getorderdetailsbyuserid?order_sid=" + order_sid + "&applicationid=" + applicationid).Result;
                                if (response.IsSuccessStatusCode)
                                {
                                    var responseStr = response.Content.ReadAsStringAsync().Result;
                                    order = JsonConvert.DeserializeObject<ecommerce.orders>(response.Content.ReadAsStringAsync().Result);
                                }
                                else
                                {
                                    var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                                    if (response.StatusCode.ToString() == "Unauthorized")
                                    {
                                        // The caller gets the empty order created at the start of
                                        // the method, marked with errorflag 1, and can tell a
                                        // lapsed session from a real result.
                                        order.errorflag = 1;
                                    }
                                    else
                                    {
                                        throw new Exception(errString);
                                    }

                                }

                                return order;
                            }

                        }
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Loads one invoice of the signed-in user. It uses the same token, 401 and error handling
        /// as OrderDetails, but returns an invoice_details model.
        /// </summary>
        public ecommerce.invoice_details InvoiceDetails(string invoice_sid)
        {
            var db = new dbconnection();
            var invoice = new ecommerce.invoice_details();
            try
            {
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    if (db != null)
                    {
                        var model = db.GetToken();
                        if (model != null)
                        {
                            if (model.access_token != "")
                            {
                                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + model.access_token);
                                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                                // The argument is named invoice_sid, but the server receives it
                                // under the query key invoice_id.
                                var response = client.GetAsync("/api/login/getinvoicedetailsbyuserid?invoice_id=" + invoice_sid + "&applicationid=" + applicationid).Result;
                                if (response.IsSuccessStatusCode)
                                {
                                    var responseStr = response.Content.ReadAsStringAsync().Result;
                                    invoice = JsonConvert.DeserializeObject<ecommerce.invoice_details>(response.Content.ReadAsStringAsync().Result);
                                }
                                else
                                {
                                    var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                                    if (response.StatusCode.ToString() == "Unauthorized")
                                    {
                                        invoice.errorflag = 1;
                                    }
                                    else
                                    {
                                        throw new Exception(errString);
                                    }

                                }

                                return invoice;
                            }

                        }
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region shopping cart
        /// <summary>
        /// Fetches the cart for the user and session identifiers carried by the given item, without
        /// a bearer token. The reply is an orders object whose detail lines are adjusted before it
        /// is returned: each line's image path gets the imguri prefix, and the cart takes its
        /// order_sid from the lines. A non-success status throws with the reply body as message.
        /// </summary>
        public ecommerce.orders Getshoppingcartdetails(ecommerce.items item)
        {
            var db = new dbconnection();
            try
            {
                {
                    var applicationId = restservice.ApplicationId;
                    // The application id is written into the caller's item and then read back from
                    // it when the query is built.
                    item.applicationid = applicationId;

                    using (var client = new HttpClient())
                    {
                        client.BaseAddress = new Uri(URI);
                        client.DefaultRequestHeaders.Accept.Clear();
                        client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                        // The values are concatenated as given. For session_id G and user "u1" the
                        // query is "session_sid=G&user=u1&applicationid=" followed by the id; a
                        // null user contributes an empty value.
                        var response = client.GetAsync("/api/shoppingCart/getshoppingcartdetails?session_sid=" + item.session_id + "&user=" + item.user + "&applicationid=" + item.applicationid).Result;
                        if (response.IsSuccessStatusCode)
                        {
                            var responseStr = response.Content.ReadAsStringAsync().Result;
                            var cart = JsonConvert.DeserializeObject<ecommerce.orders>(response.Content.ReadAsStringAsync().Result);
                            // A cart without lines comes back with OrderDetailsList null, and the
                            // cart is then returned without adjustments.
                            if (cart.OrderDetailsList != null)
                            {
                                foreach (var order in cart.OrderDetailsList)
                                {
                                    // Turns the relative image path into a full URL that an image
                                    // view can load, for example "/img/a.png" becomes imguri
                                    // followed by "/img/a.png".
                                    order.itemmodel.img_file = imguri + order.itemmodel.img_file;
                                    // Assigned once per line, so the cart ends up with the
                                    // order_sid of the last line. All lines of one cart are
                                    // expected to share it.
                                    cart.order_sid = order.order_sid;
                                }
                            }
                            return cart;
                        }
                        else
                        {
                            throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fetches the signed-in user's cart, sending the bearer token together with the user id
        /// and session stored in the token record. On success, each line gets the imguri image
        /// prefix and English and Arabic price strings built from the currency names. On 401 it
        /// returns a new empty orders object with errorflag 1, and with no usable token it returns
        /// null. Other failures throw with the reply body as message.
        /// </summary>
        public ecommerce.orders Getshoppingcartdetailsforloggeduser()
        {
            var db = new dbconnection();
            try
            {
                {
                    var applicationId = restservice.ApplicationId;
                 
                    using (var client = new HttpClient())
                    {
                        if (db != null)
                        {
                            var model = db.GetToken();
                            if (model != null)
                            {
                                if (model.access_token != "")
                                {
                                    client.DefaultRequestHeaders.Accept.Clear();
                                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + model.access_token);
                                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                                    // BaseAddress must be set before the relative GetAsync below.
                                    // HttpClient refuses a relative request URI when no base
                                    // address is present.
                                    client.BaseAddress = new Uri(URI);
                                    // Uses the userid and session_sid from the stored token, not
                                    // values passed in by the caller. The cart therefore follows
                                    // whatever Addtocart or a guest checkout last saved.
                                    var response = client.GetAsync("/api/shoppingCart/getshoppingcartdetailsforloggeduser?user=" + model.userid + "&session_id=" + model.session_sid + "&applicationid=" + applicationId).Result;
                                    if (response.IsSuccessStatusCode)
                                    {
                                        var responseStr = response.Content.ReadAsStringAsync().Result;
                                        var cart = JsonConvert.DeserializeObject<ecommerce.orders>(response.Content.ReadAsStringAsync().Result);
                                        if (cart.OrderDetailsList != null)
                                        {
                                            foreach (var order in cart.OrderDetailsList)
                                            {
                                                order.itemmodel.img_file = imguri + order.itemmodel.img_file;
                                                cart.order_sid = order.order_sid;
                                                // The currency name is placed directly in front of
                                                // the amount, with no space between them. A
                                                // currencyname_en of "USD" and a total_price of 12.5
                                                // produce "USD12.5"; the grand-total strings and the
                                                // Arabic variants follow the same pattern.
                                                order.total_price_str_en = order.currencyname_en + order.total_price.ToString();
                                                order.total_price_str_ar = order.currencyname_ar + order.total_price.ToString();
                                                order.grand_total_str_en = order.currencyname_en + order.grand_total.ToString();
                                                order.grand_total_str_ar = order.currencyname_ar + order.grand_total.ToString();
                                            }
                                        }

                                        return cart;
                                    }
                                    else
                                    {
                                        var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                                        var expiredCart = new ecommerce.orders();
                                        if (response.StatusCode.ToString() == "Unauthorized")
                                        {

                                            // A fresh orders object carries only errorflag 1, so
                                            // the caller can tell an expired session from an empty
                                            // cart.
                                            expiredCart.errorflag = 1;
                                            return expiredCart;
                                        }
                                        else
                                        {
                                            throw new Exception(errString);
                                        }

                                    }
                                }
                            }
                        }
                        // No token was found, so no request was sent.
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Removes a line from the cart by posting the order_details as JSON without a bearer
        /// token. It returns true on success and false on any non-success status, discarding the
        /// reply body. Only transport or serialization errors throw.
        /// </summary>
        public async Task<bool> deletefromcart(ecommerce.order_details order)
        {
            var db = new dbconnection();
            try
            {
                {
                    var applicationId = restservice.ApplicationId;
                    // The application id goes into the caller's own order_details object before
                    // serialization.
                    order.applicationid = applicationId;
                    using (var client = new HttpClient())
                    {
                        client.BaseAddress = new Uri(URI);
                        client.DefaultRequestHeaders.Accept.Clear();
                        HttpContent content = new StringContent(JsonConvert.SerializeObject(order));
                        content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                        var response = await client.PostAsync("/api/ShoppingCart/removeitem", content);

                        if (response.IsSuccessStatusCode)
                        {
                            var responseStr = response.Content.ReadAsStringAsync().Result;
                            return true;
                        }
                        else
                        {
                            var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                            // The error text is read but not passed on. The caller only learns
                            // that the removal failed.
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Posts changed cart line values, such as a new quantity, as JSON without a bearer token.
        /// Like deletefromcart, it returns false on any non-success status instead of throwing.
        /// </summary>
        public async Task<bool> Updatecart(ecommerce.order_details order)
        {
            var db = new dbconnection();
            try
            {
                {
                    var applicationId = restservice.ApplicationId;
                    order.applicationid = applicationId;
                    using (var client = new HttpClient())
                    {
                        client.BaseAddress = new Uri(URI);
                        client.DefaultRequestHeaders.Accept.Clear();
                        HttpContent content = new StringContent(JsonConvert.SerializeObject(order));
                        content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                        var response = await client.PostAsync("/api/ShoppingCart/updateshoppingcart", content);

                        if (response.IsSuccessStatusCode)
                        {
                            var responseStr = response.Content.ReadAsStringAsync().Result;
                            return true;
                        }
                        else
                        {
                            var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                            // The failure reason is dropped, and the caller sees only false.
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Builds shipping details for an order from the profile data the server returns for the
        /// given order_sid and user. Shipping name, city and address fall back to the profile's
        /// general name, city and address when the shipping-specific value is null. The result is a
        /// new orders object holding only these contact and shipping fields. A non-success status
        /// throws with the reply body as message.
        /// </summary>
        public ecommerce.orders GetShippingDetails(string order_sid, string user)
        {
            var db = new dbconnection();
            var shippingDetails = new ecommerce.orders();
            try
            {
                {
                    var applicationId = restservice.ApplicationId;

                    using (var client = new HttpClient())
                    {
                        client.BaseAddress = new Uri(URI);
                        client.DefaultRequestHeaders.Accept.Clear();
                        client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                        var response = client.GetAsync("/api/Shipping/GetShippingDetails?order_sid=" + order_sid + "&user=" + user  + "&applicationid=" + applicationId).Result;
                        if (response.IsSuccessStatusCode)
                        {
                            var responseStr = response.Content.ReadAsStringAsync().Result;
                            // The reply is read as a register (profile) record, not as an order.
                            // Its fields are copied into the orders object below.
                            var profile = JsonConvert.DeserializeObject<ecommerce.register>(response.Content.ReadAsStringAsync().Result);
                            shippingDetails.is_cashondelivery = profile.is_cashondelivery;
                            shippingDetails.shipping_name = profile.shipping_name;
                            // Only null triggers the fallback; an empty string is kept. For
                            // example, shipping_name null and full_name_en "A B" give "A B".
                            if(profile.shipping_name == null)
                            {
                                shippingDetails.shipping_name = profile.full_name_en;
                            }
                            shippingDetails.shipping_city = profile.shipping_city;
                            if (profile.shipping_city == null)
                            {
                                shippingDetails.shipping_city = profile.city;
                            }
                            // The country id is copied without any fallback, so it stays at its
                            // default when the profile lacks it.
                            shippingDetails.country_id = profile.country_id;
                            shippingDetails.shipping_address = profile.shipping_address;
                            if (profile.shipping_address == null)
                            {
                                shippingDetails.shipping_address = profile.address_en;
                            }
                            shippingDetails.email = profile.Email;
                            if (profile.Email == null)
                            {
                                shippingDetails.email = profile.Email;
                            }
                            // The country display name always comes from the English country name
                            // of the profile.
                            shippingDetails.shipping_country = profile.country_name_en;
                            shippingDetails.phone_number = profile.phone;


                        }
                        else
                        {
                            throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

                        }
                    }
                    // Returns the partly filled orders object. Fields not set above keep their
                    // default values.
                    return shippingDetails;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Asks the server to price the signed-in user's order, sending the order as JSON with the
        /// bearer token. On success it copies the computed totals, tax, coupon, shipping charge and
        /// currency onto the caller's own order and returns that same instance. Other fields stay
        /// as the caller set them. A 401 returns the same order with errorflag 1, a missing token
        /// returns null, and other failures throw.
        /// </summary>
        public async Task<ecommerce.orders> CreateOrderCalculationsforloginuser(ecommerce.orders order)
        {
            var db = new dbconnection();
            try
            {
                var applicationId = restservice.ApplicationId;
                // The caller's order object is modified in place, first with the application id
                // and later with the computed amounts.
                order.applicationid = applicationId;
                {
                    using (var client = new HttpClient())
                    {
                        if (db != null)
                        {
                            var model = db.GetToken();
                            if (model != null)
                            {
                                if (model.access_token != "")
                                {
                                    client.DefaultRequestHeaders.Accept.Clear();
                                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + model.access_token);
                                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                                    // Set before the relative PostAsync below, which would
                                    // otherwise be rejected as a request with a relative URI.
                                    client.BaseAddress = new Uri(URI);
                                    HttpContent content = new StringContent(JsonConvert.SerializeObject(order));
                                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                                    var response = await client.PostAsync("/api/ShoppingCart/createordercalculation", content);

                                    if (response.IsSuccessStatusCode)
                                    {
                                        var responseStr = response.Content.ReadAsStringAsync().Result;
                                        var orders = JsonConvert.DeserializeObject<ecommerce.orders>(response.Content.ReadAsStringAsync().Result);
                                        // Only these seven pricing fields are taken from the
                                        // reply. Anything else the server returns is discarded.
                                        order.total_price = orders.total_price;
                                        order.grand_total = orders.grand_total;
                                        order.is_tax = orders.is_tax;
                                        order.tax_amount = orders.tax_amount;
                                        order.coupon_price = orders.coupon_price;
                                        order.shipping_charge = orders.shipping_charge;
                                        order.currency_name = orders.currency_name;
                                        return order;
                                    }
                                    else
                                    {
                                        var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                                        if (response.StatusCode.ToString() == "Unauthorized")
                                        {
                                            // The caller's order comes back flagged instead of an
                                            // exception being thrown, so the checkout screen can
                                            // ask the user to sign in again.
                                            order.errorflag = 1;
                                            return order;
                                        }
                                        else
                                        {
                                            throw new Exception(errString);
                                        }

                                    }
                                }
                            }
                        }
                        // No token was found, so no request was sent.
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Prices an order for a guest without a bearer token. On success it copies the server's
        /// guest_user_id, pricing fields and shipping contact fields onto the caller's order. It
        /// then saves the guest user id in the local token store, so later cart calls reuse it. On
        /// a non-success status it returns null and discards the reply body.
        /// </summary>
        public async Task<ecommerce.orders> CreateOrderCalculationsGuest(ecommerce.orders order)
        {
            var tokendb = new dbconnection();
            try
            {
                var applicationId = restservice.ApplicationId;
                order.applicationid = applicationId;
                {
                    using (var client = new HttpClient())
                    {
                        client.BaseAddress = new Uri(URI);
                        client.DefaultRequestHeaders.Accept.Clear();
                        HttpContent content = new StringContent(JsonConvert.SerializeObject(order));
                        content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                        // The guest endpoint takes the full order, including the shipping fields
                        // the user entered, and answers with computed totals.
                        var response = await client.PostAsync("/api/ShoppingCart/createordercalculationforguest", content);

                        if (response.IsSuccessStatusCode)
                        {
                            var responseStr = response.Content.ReadAsStringAsync().Result;
                            var orders = JsonConvert.DeserializeObject<ecommerce.orders>(response.Content.ReadAsStringAsync().Result);
                            // The server assigns or confirms a guest user id. This value is the
                            // one Addtocart later reads back as the stored userid.
                            var userid = orders.guest_user_id;
                            order.guest_user_id = userid;
                            order.total_price = orders.total_price;
                            order.grand_total = orders.grand_total;
                            order.is_tax = orders.is_tax;
                            order.tax_amount = orders.tax_amount;
                            order.coupon_price = orders.coupon_price;
                            order.shipping_charge = orders.shipping_charge;
                            order.currency_name = orders.currency_name;
                            order.shipping_name = orders.shipping_name;
                            order.country_id = orders.country_id;
                            order.shipping_city = orders.shipping_city;
                            order.email = orders.email;
                            order.phone_number = orders.phone_number;
                            order.shipping_address = orders.shipping_address;
                            // A new settings record carrying only the user id is handed to
                            // updateuserid, which records the guest id in the local store.
                            var token = new ecommerce.settings();
                            token.userid = userid;
                            tokendb.updateuserid(token);
                            token = tokendb.GetToken();
                            return order;
                        }
                        else
                        {
                            var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                            
                            // Unlike the signed-in variant, any failure status yields null here
                            // rather than an exception.
                            return null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Applies the coupon carried by the order, without a bearer token. On success it copies
        /// the guest id, recomputed pricing and the is_coupon_used and invalid_coupon flags onto
        /// the caller's order and returns it. On a non-success status it returns null.
        /// </summary>
        public async Task<ecommerce.orders> ApplyCouponCode(ecommerce.orders order)
        {
            var db = new dbconnection();
            try
            {
                var applicationId = restservice.ApplicationId;
                order.applicationid = applicationId;
                {
                    using (var client = new HttpClient())
                    {
                        client.BaseAddress = new Uri(URI);
                        client.DefaultRequestHeaders.Accept.Clear();
                        HttpContent content = new StringContent(JsonConvert.SerializeObject(order));
                        content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                        // The server recomputes totals with the coupon, and the reply is read
                        // below.
                        var response = await client.PostAsync("/api/ShoppingCart/ApplyCoupon", content);

                        if (response.IsSuccessStatusCode)
                        {
                            var responseStr = response.Content.ReadAsStringAsync().Result;
                            var orders = JsonConvert.DeserializeObject<ecommerce.orders>(response.Content.ReadAsStringAsync().Result);
                            order.guest_user_id = orders.guest_user_id;
                            order.total_price = orders.total_price;
                            order.grand_total = orders.grand_total;
                            order.is_tax = orders.is_tax;
                            order.tax_amount = orders.tax_amount;
                            order.coupon_price = orders.coupon_price;
                            order.shipping_charge = orders.shipping_charge;
                            order.currency_name = orders.currency_name;
                            // These two flags report whether the server accepted the coupon. The
                            // caller uses them to tell an invalid code from a successful discount.
                            order.is_coupon_used = orders.is_coupon_used;
                            order.invalid_coupon = orders.invalid_coupon;
                            return order;
                        }
                        else
                        {
                            var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                            // A failed request is reported as null. An unaccepted coupon instead
                            // arrives as a successful reply with invalid_coupon set.
                            return null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Submits the order for checkout as JSON without a bearer token. It returns the server's
        /// order as a new object; the instance passed in only gains the application id. Any
        /// non-success status throws with the reply body as message.
        /// </summary>
        public async Task<ecommerce.orders> Placeorder(ecommerce.orders order)
        {
            var db = new dbconnection();
            try
            {
                var applicationId = restservice.ApplicationId;
                order.applicationid = applicationId;
                {
                    using (var client = new HttpClient())
                    {
                        client.BaseAddress = new Uri(URI);
                        client.DefaultRequestHeaders.Accept.Clear();
                        HttpContent content = new StringContent(JsonConvert.SerializeObject(order));
                        content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                        var response = await client.PostAsync("/api/ShoppingCart/CheckOut", content);

                        if (response.IsSuccessStatusCode)
                        {
                            // Reassigning the parameter does not affect the caller's variable. The
                            // result reaches the caller only through the return value.
                            order = JsonConvert.DeserializeObject<ecommerce.orders>(response.Content.ReadAsStringAsync().Result);
                            return order;
                        }
                        else
                        {
                            var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                            // The checkout error text becomes the exception message shown to the
                            // caller.
                            throw new Exception(errString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Adds an item to the cart after reconciling the user and session identifiers with the
        /// local token store. When the store already holds identifiers, they replace the item's
        /// own, so repeated adds stay on one cart session; when it holds none, the item's
        /// identifiers are saved. After a successful post, the session id returned by the server is
        /// written back to the store. The order returned has its user set to the stored userid. A
        /// non-success status throws with the reply body as message.
        /// </summary>
        public async Task<ecommerce.orders> Addtocart(ecommerce.items item)
        {
            var db = new dbconnection();
            var items = new ObservableCollection<ecommerce.items>();
            try
            {
                var applicationId = restservice.ApplicationId;
                item.applicationid = applicationId;
                var model = new ecommerce.settings();
                if (db != null)
                {
                    // Distinguishes a store that already has a token row from an empty one,
                    // because the two cases use different store calls below.
                    if (db.GetCount() > 0)
                    {
                        model = db.GetToken();
                        if (model != null)
                        {
                            // A row with no user id and an empty Guid session has no identity yet,
                            // so the item's own user and session_id are saved into it.
                            if (model.userid == null && model.session_sid == System.Guid.Empty)
                            {
                                db.AddUserid(item.user, item.session_id);
                            }
                            else
                            {
                                // Existing identifiers win. For example, a stored userid "u7" with
                                // session G1 turns an item that arrived with session G2 into one
                                // sent with "u7" and G1.
                                item.user = model.userid;
                                item.session_id = model.session_sid;
                            }
                        }
                    }
                    else
                    {
                        // With no row present, the item's identifiers are passed to
                        // AddUseridwithnorowcheck and the token is read back, so model reflects
                        // what was just stored.
                        db.AddUseridwithnorowcheck(item.user, item.session_id);
                        model = db.GetToken();
                    }
                }
                else
                {
                    db.AddUserid(item.user, item.session_id);
                    model = db.GetToken();
                }
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    HttpContent content = new StringContent(JsonConvert.SerializeObject(item));
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    // The item goes out with the identifiers settled above, so the server adds it
                    // to the matching cart.
                    var response = await client.PostAsync("/api/items/addtocart", content);

                    if (response.IsSuccessStatusCode)
                    {
                        var orders = JsonConvert.DeserializeObject<ecommerce.orders>(response.Content.ReadAsStringAsync().Result);
                        // The server's session id is authoritative. It is written back through
                        // updatesession so the next call to this method or to the cart lookups
                        // uses it.
                        var session_id = orders.session_id;
                        var modelsettings = new ecommerce.settings();
                        // The order's user is taken from the token read before the request, not
                        // from the reply.
                        orders.user = model.userid;
                        modelsettings.session_sid = session_id;
                        
                        var sessiondb = new dbconnection();
                        sessiondb.updatesession(modelsettings);
                        return orders;
                    }
                    else
                    {
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Asks whether cash on delivery is offered for a country. The reply body is read as an
        /// integer status. A non-success status returns 0 instead of throwing, so 0 covers both
        /// "not available" and "request failed".
        /// </summary>
        public int CheckIsCashonDeliveryAvailable(int country_id)
        {
            var db = new dbconnection();
            try
            {
                int status = 0;
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var response = client.GetAsync("/api/Shipping/CheckIsCashOnDeliveryAvailable?applicationid=" + applicationid + "&country_id=" + country_id).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        // Convert.ToInt32 parses the body text, so the server must answer with a
                        // plain integer such as "1". A quoted or non-numeric body throws, and the
                        // catch rethrows it.
                        status = Convert.ToInt32(response.Content.ReadAsStringAsync().Result);
                        return status;
                    }
                    // Reached only on a non-success status, returning the initial 0.
                    return status;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region latest
        /// <summary>
        /// Fetches the latest arrivals and prepares them for display. Each item's image path gets
        /// the imguri prefix, and the current and original prices are formatted with English and
        /// Arabic currency names. A non-success status throws with the reply body as message.
        /// </summary>
        public ObservableCollection<ecommerce.items> ListLatestItems()
        {
            var db = new dbconnection();
            var items = new ObservableCollection<ecommerce.items>();
            try
            {
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var response = client.GetAsync("/api/items/listlatestarrivals?applicationid=" + applicationid).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        items = JsonConvert.DeserializeObject<ObservableCollection<ecommerce.items>>(response.Content.ReadAsStringAsync().Result);
                        if (items != null)
                        {
                            foreach (var m in items)
                            {
                                m.img_file = imguri + m.img_file;
                                // The amount comes first, followed by a space and the currency
                                // name. A price of 10 with currency_name "USD" gives "10 USD",
                                // which is a different layout from the cart strings in
                                // Getshoppingcartdetailsforloggeduser.
                                m.price_currency_en = m.price.ToString() + " " + m.currency_name;
                                m.price_currency_ar = m.price.ToString() + " " + m.currency_name_ar;
                                // The original-price strings here are built from price_orginal.
                                m.price_orginalcurrency_ar = m.price_orginal.ToString() + " " + m.currency_name_ar;
                                m.price_orginalcurrency_en = m.price_orginal.ToString() + " " + m.currency_name;
                            }
                        }

                    }
                    else
                    {
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

                    }
                    return items;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion



        /// <summary>
        /// Fetches all items with the same display preparation as ListLatestItems. The one
        /// difference is that the original-price strings are built from old_price.
        /// </summary>
        public ObservableCollection<ecommerce.items> ListAllServices()
        {
            var db = new dbconnection();
            var items = new ObservableCollection<ecommerce.items>();
            try
            {
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var response = client.GetAsync("/api/items/ListAllItems?applicationid=" + applicationid).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        items = JsonConvert.DeserializeObject<ObservableCollection<ecommerce.items>>(response.Content.ReadAsStringAsync().Result);
                        if (items != null)
                        {
                            foreach (var m in items)
                            {
                                m.img_file = imguri + m.img_file;
                                m.price_currency_en= m.price.ToString() + " " + m.currency_name;
                                m.price_currency_ar = m.price.ToString() + " " + m.currency_name_ar;
                                // Uses old_price, whereas ListLatestItems uses price_orginal for
                                // the same two strings.
                                m.price_orginalcurrency_ar = m.old_price.ToString() + " " + m.currency_name_ar;
                                m.price_orginalcurrency_en = m.old_price.ToString() + " " + m.currency_name;
                            }
                        }

                    }
                    else
                    {
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

                    }
                    return items;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fetches the featured news catalogue. The catalogue id is fixed at 1 in the query, so
        /// only that catalogue is requested. A non-success status throws with the reply body as
        /// message.
        /// </summary>
        public ecommerce.CatalogueVM GetLatestFeauturedNews()
        {
            var db = new dbconnection();
            var catal = new ecommerce.CatalogueVM();
            try
            {
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // catalogue_id=1 is fixed in the path string; a different catalogue needs a
                    // changed query here.
                    var response = client.GetAsync("/api/cms/GetLatestFeauturedNews?catalogue_id=1&applicationid=" + applicationid).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var responseStr = response.Content.ReadAsStringAsync().Result;
                       
                         catal = JsonConvert.DeserializeObject<ecommerce.CatalogueVM>(response.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

                    }
                    return catal;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fetches the full news list of catalogue 1 as a CatalogueVM, throwing with the reply body
        /// on a non-success status.
        /// </summary>
        public ecommerce.CatalogueVM GetAllNews()
        {
            var db = new dbconnection();
            var catal = new ecommerce.CatalogueVM();
            try
            {
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var response = client.GetAsync("/api/cms/GetallNews?catalogue_id=1&applicationid=" + applicationid).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var responseStr = response.Content.ReadAsStringAsync().Result;

                        catal = JsonConvert.DeserializeObject<ecommerce.CatalogueVM>(response.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

                    }
                    return catal;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sends the same GetLatestFeauturedNews request, with catalogue 1 and the application id,
        /// as GetLatestFeauturedNews does. Both methods therefore return the same data for the same
        /// server state.
        /// </summary>
        public ecommerce.CatalogueVM GetAllFeauturedNews()
        {
            var db = new dbconnection();
           
            try
            {
                var applicationid = restservice.ApplicationId;
                var catal = new ecommerce.CatalogueVM();
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var response = client.GetAsync("/api/cms/GetLatestFeauturedNews?catalogue_id=1&applicationid=" + applicationid).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var responseStr = response.Content.ReadAsStringAsync().Result;

                        catal = JsonConvert.DeserializeObject<ecommerce.CatalogueVM>(response.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

                    }
                    return catal;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Fetches one news entry of the catalogue by its id and returns it as a Catalogue_Items
        /// record. A non-success status throws with the reply body as message.
        /// </summary>
        public ecommerce.Catalogue_Items GetCatalogueNewDetails(int newsid)
        {
            var db = new dbconnection();
            try
            {
                var applicationid = restservice.ApplicationId;
                var catal = new ecommerce.Catalogue_Items();
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // The news id is sent under the query key "item". For newsid 4 the path is
                    // "/api/cms/GetCatalogueItemDetails?item=4&applicationid=" followed by the
                    // application id.
                    var response = client.GetAsync("/api/cms/GetCatalogueItemDetails?item=" + newsid + "&applicationid=" + applicationid).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var responseStr = response.Content.ReadAsStringAsync().Result;
                        catal = JsonConvert.DeserializeObject<ecommerce.Catalogue_Items>(response.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

                    }
                    return catal;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Fetches a document record and its attached files. Each file URL in list gets the imguri
        /// prefix, and the record's own url is set to one of them. A non-success status throws with
        /// the reply body as message.
        /// </summary>
        public ecommerce.Documents GetDocumentdetails(int id)
        {
            var db = new dbconnection();
            try
            {
                var applicationid = restservice.ApplicationId;
                var documents = new ecommerce.Documents();
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var response = client.GetAsync("/api/cms/GetDocumentDetails?id=" + id + "&applicationid=" + applicationid).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var responseStr = response.Content.ReadAsStringAsync().Result;
                        documents = JsonConvert.DeserializeObject<ecommerce.Documents>(response.Content.ReadAsStringAsync().Result);
                        // Runs once per attached file. With an empty list nothing changes, and
                        // documents.url keeps the value the server sent.
                        foreach (var document in documents.list)
                        {
                            document.url = imguri + document.url;
                            // Overwritten on each pass, so the record ends with the last file's
                            // full URL. For files "/a.pdf" and "/b.pdf", documents.url becomes
                            // imguri followed by "/b.pdf".
                            documents.url = document.url;
                        }
                    }
                    else
                    {
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

                    }
                    return documents;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Posts the order to switch it to the user's own address for shipping, without a bearer
        /// token. It returns true on success and false on any non-success status, discarding the
        /// reply body.
        /// </summary>
        public async Task<bool> UpdateShipToMyAddressinOrder(ecommerce.orders order)
        {
            var db = new dbconnection();
            try
            {
                var applicationId = restservice.ApplicationId;
                order.applicationid = applicationId;
                {
                    using (var client = new HttpClient())
                    {
                        client.BaseAddress = new Uri(URI);
                        client.DefaultRequestHeaders.Accept.Clear();
                        HttpContent content = new StringContent(JsonConvert.SerializeObject(order));
                        content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                        var response = await client.PostAsync("/api/ShoppingCart/UpdateShipToMyAddressinOrder", content);

                        if (response.IsSuccessStatusCode)
                        {
                            var responseStr = response.Content.ReadAsStringAsync().Result;
                            return true;
                        }
                        else
                        {
                            var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                            // The caller learns only that the update failed, not why.
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Fetches the contact locations as an ObservableCollection for binding, throwing with the
        /// reply body on a non-success status.
        /// </summary>
        public ObservableCollection<ecommerce.Locations> GetContactInfo()
        {
            var db = new dbconnection();
            var items = new ObservableCollection<ecommerce.Locations>();
            try
            {
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var response = client.GetAsync("/api/contact/GetContactDetails?applicationid=" + applicationid).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        items = JsonConvert.DeserializeObject<ObservableCollection<ecommerce.Locations>>(response.Content.ReadAsStringAsync().Result);

                    }
                    else
                    {
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

                    }
                    return items;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Posts a contact form as JSON after copying the application id into it. It returns true
        /// on success. A failure status throws with the reply body as message, so false does not
        /// reach the caller.
        /// </summary>
        public async Task<bool> SubmitContact(ecommerce.Contact model)
        {
            var db = new dbconnection();
            bool suc = false;
            try
            {
                var applicationid = restservice.ApplicationId;
                model.applicationid = applicationid;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    HttpContent content = new StringContent(JsonConvert.SerializeObject(model));
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    var response = await client.PostAsync("/api/contact/SubmitContact", content);
                    if (response.IsSuccessStatusCode)
                    {
                        var responseStr = response.Content.ReadAsStringAsync().Result;
                        suc = true;
                    }
                    else
                    {
                        var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        suc = false;
                        // The server's error text becomes the exception message, for example a
                        // validation message about a missing field.
                        throw new Exception(errString);

                    }
                    return suc;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        // Login with Google

        public static user GetGoogleToken(user model)
        {
            // Exchanges the given user model for a server-issued login by posting it as JSON and
            // blocking for the reply. It returns the deserialized user on success and null on a
            // non-success status. Unlike Login, it stores nothing locally, so the caller must
            // persist the result. Being static, it needs no instance.
            var db = new dbconnection();
            try
            {
                var applicationId = restservice.ApplicationId;
                model.applicationid = applicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    HttpContent content = new StringContent(JsonConvert.SerializeObject(model));
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    // .Result blocks until the reply has been received and buffered.
                    var response = client.PostAsync("/api/login/GetGoogleloginToken", content).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        user usermodel = JsonConvert.DeserializeObject<user>(response.Content.ReadAsStringAsync().Result);
                        return usermodel;
                    }
                    else
                    {
                        var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();                      
                        // The error body is read but not passed on, so a rejected sign-in only
                        // shows up as null.
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        // Login with Google Ends here
        public string GetLatestSessionbyUserid(string userid)
        {
            // Asks the server for the latest session id of a user, authenticated with the stored
            // bearer token. The reply is a JSON string, which is unwrapped to plain text. Any
            // non-success status throws, including 401, and no usable token yields null without a
            // request.
            var db = new dbconnection();
            try
            {
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    if (db != null)
                    {
                        var model = db.GetToken();
                        if (model != null)
                        {
                            if (model.access_token != "")
                            {
                                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + model.access_token);
                                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                                var response = client.GetAsync("/api/shoppingcart/GetLatestSessionbyUserid?userid=" + userid + "&applicationid=" + applicationid).Result;
                                if (response.IsSuccessStatusCode)
                                {
                                    var responseStr = response.Content.ReadAsStringAsync().Result;
                                    // The body is a JSON string literal, so deserializing to
                                    // string removes the quotes. For a body of "\"abc\"" the
                                    // result is abc.
                                    var items = JsonConvert.DeserializeObject<string>(response.Content.ReadAsStringAsync().Result);
                                    return items;
                                }
                                else
                                {
                                    var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                                    // Unlike the profile and order calls, a 401 here is not
                                    // softened into a flag. It throws like any other failure.
                                    throw new Exception(errString);
                                }

                            }

                        }
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Asks for the payment gateway status of an order with the stored bearer token. The status
        /// comes back as a JSON string that is unwrapped to plain text. Any non-success status
        /// throws, and no usable token yields null.
        /// </summary>
        public string GetPaymentStatus(string ordersid)
        {
            var db = new dbconnection();
            try
            {
                var applicationid = restservice.ApplicationId;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    if (db != null)
                    {
                        var model = db.GetToken();
                        if (model != null)
                        {
                            if (model.access_token != "")
                            {
                                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + model.access_token);
                                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                                // The order id is concatenated into the query as given, under the
                                // key order_sid.
                                var response = client.GetAsync("/api/shoppingcart/GetOrderstatusofpaymentGateway?order_sid=" + ordersid + "&applicationid=" + applicationid).Result;
                                if (response.IsSuccessStatusCode)
                                {
                                    var responseStr = response.Content.ReadAsStringAsync().Result;
                                    var items = JsonConvert.DeserializeObject<string>(response.Content.ReadAsStringAsync().Result);
                                    return items;
                                }
                                else
                                {
                                    var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                                    throw new Exception(errString);
                                }

                            }

                        }
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Posts a changed shipping address for an order as JSON without a bearer token. Returns
        /// true on success and throws with the reply body on any non-success status.
        /// </summary>
        public async Task<bool> UpdateShippingAddress(ecommerce.orders order)
        {
            var db = new dbconnection();
            try
            {
                var applicationId = restservice.ApplicationId;
                order.applicationid = applicationId;
                var sucess = false;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    HttpContent content = new StringContent(JsonConvert.SerializeObject(order));
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    var response = await client.PostAsync("/api/ShoppingCart/UpdateShippingAddress", content);

                    if (response.IsSuccessStatusCode)
                    {
                        sucess = true;

                    }
                    else
                    {
                        var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        sucess = false;
                        // The server's message becomes the exception message, so the caller can
                        // show why the address was rejected.
                        throw new Exception(errString);

                    }
                    return sucess;

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Fetches the settings that list document ids for the app and returns them as a
        /// settingsdocumentapimodel. A non-success status throws with the reply body as message.
        /// </summary>
        public ecommerce.settingsdocumentapimodel GetDocumentIDs()
        {
            var db = new dbconnection();
            try
            {
                var applicationid = restservice.ApplicationId;
                var documentIds = new ecommerce.settingsdocumentapimodel();
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var response = client.GetAsync("/api/cms/GetDocumentInfo?applicationid=" + applicationid).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        documentIds = JsonConvert.DeserializeObject<ecommerce.settingsdocumentapimodel>(response.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        throw new Exception(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

                    }
                    return documentIds;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Checks whether the given app version is still accepted, using the general endpoint;
        /// ValidateAppVersionforios is the iOS variant. No application id and no Accept header are
        /// sent. Returns the server's ApplicationViewModel on success and null on a non-success
        /// status.
        /// </summary>
        public ecommerce.ApplicationViewModel ValidateAppVersion(string vers)
        {
            try
            {
                var items = new ecommerce.ApplicationViewModel();
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    // The version string is concatenated into the query as given. For vers "2.1"
                    // the path is "/api/administration/VerifyMandatoryAppVersion?vers=2.1".
                    var response = client.GetAsync("/api/administration/VerifyMandatoryAppVersion?vers=" + vers).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        items = JsonConvert.DeserializeObject<ecommerce.ApplicationViewModel>(response.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        var error = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        // A failed check yields null rather than an exception. Callers must
                        // therefore handle null separately from a reply that reports an outdated
                        // version.
                        items = null;
                    }

                    return items;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same check as ValidateAppVersion against the iOS endpoint, with the same null result on
        /// a non-success status.
        /// </summary>
        public ecommerce.ApplicationViewModel ValidateAppVersionforios(string vers)
        {
            try
            {
                var items = new ecommerce.ApplicationViewModel();
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    var response = client.GetAsync("/api/administration/VerifyMandatoryAppVersionforios?vers=" + vers).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        items = JsonConvert.DeserializeObject<ecommerce.ApplicationViewModel>(response.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        var error = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        items = null;
                    }

                    return items;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Starts password recovery for an email address with a GET request. Returns true on
        /// success and throws with the reply body on a non-success status, so false does not reach
        /// the caller.
        /// </summary>
        public bool PasswordRecovery(string email)
        {
            var db = new dbconnection();
            try
            {
                var applicationId = restservice.ApplicationId;
                var sucess = false;
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(URI);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var response = client.GetAsync("/api/login/ForgotPassword?email=" + Uri.EscapeDataString(email ?? "") + "&applicationid=" + applicationId).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        sucess = true;

                    }
                    else
                    {
                        var errString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        sucess = false;
                        // The server's reason, for example an unknown address, becomes the
                        // exception message.
                        throw new Exception(errString);
                    }
                    return sucess;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
