/*
 * Drives checkout through a host against the test server. Services go into the cart from their
 * details pages and are paid for either as a guest or as a user made by NewUser and logged in at
 * the checkout. Expected values come from the server's Store, which holds the services data, the
 * VAT rate, orders, users and session tokens. An order on screen is matched to the store through
 * the sid that SidOf reads from the card-payment page. Failures are caused by pointing the static
 * restservice.URI at the Unreachable address or by setting PHONE_NETWORK to none; the tests then
 * expect an alert or the network error page, with no loader left. Most tests end by asserting that
 * the host recorded no errors.
 */
using System;
using System.IO;
using System.Linq;
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using Phone;
using Xunit;

namespace DrasaVel.Tests
{
    // The cart, checkout as a guest and as a registered user, the card-payment
    // page and the payment status, driven through the pages from the home page.
    [Collection("Phone")]
    public class CheckoutTests : FreshInstall
    {
        // Each test is a fresh install.
        public CheckoutTests(PhoneFixture fixture) : base(fixture)
        {
        }

        /// <summary>
        /// The fixture server's store, read on each access; the tests compare its orders, users and
        /// tokens with what the screens show.
        /// </summary>
        CounselServer.Store Store => CounselServer.Server.StoreOf(fixture.Server);

        // The newest services, as the home page lists them.
        (string Name, decimal Price) Service(int n, string lang)
        {
            // Sorted by id with the highest first, so n = 0 is the newest service; the price is
            // read as a decimal for the total checks.
            var s = Store.Data["services"].AsArray().OrderByDescending(x => (int)x["id"]).ElementAt(n);
            return ((string)s["product_name_" + lang], (decimal)s["price"]);
        }

        // From the home page: the service's details, its request text, ORDER NOW.
        string AddToCart(Host host, int n, string lang, string request)
        {
            // The name with its trailing " |" matches the service's row as the home screen renders
            // it.
            PhoneFixture.Tap(host, Service(n, lang).Name + " |");
            // A single value fills the details page's request entry.
            PhoneFixture.Fill(host, request);
            return PhoneFixture.Tap(host, lang == "en" ? "ORDER NOW" : "أطلب الآن");
        }

        // A user made through the registration call (once the app has started).
        static string NewUser()
        {
            // A "c" followed by the first 10 hex digits of a new GUID gives an 11-character name
            // for each call, and the e-mail is built from that name.
            var name = "c" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // Awaited synchronously, so the user exists on the server once this returns.
            new restservice().Registration(new register { UserName = name, Email = name + "@example.com", Password = "Secret1!", ConfirmPassword = "Secret1!" }).GetAwaiter().GetResult();
            return name;
        }

        // From the cart: the pay button opens the checkout's login, where the user logs in.
        static void LogInAtCheckout(Host host, string lang, string name)
        {
            PhoneFixture.Tap(host, lang == "en" ? "payment_button_active-01.svg" : "payment-ar-button-01.svg");
            // With no stored login, the pay button leads to the login choice first; the name and
            // password then go into its two fields.
            Assert.Equal($"DrasaVel.Views.{lang}.chooselogin", host.TopPage.GetType().FullName);
            PhoneFixture.Fill(host, name, "Secret1!");
            PhoneFixture.Tap(host, lang == "en" ? "login_button_login-page.svg" : "login-button-login-page-01.svg");
        }

        /// <summary>
        /// Takes the one screen line that starts with "web: ", trims it and keeps what follows its
        /// last slash, so a line ending in payment/ and a sid yields that sid.
        /// </summary>
        static string SidOf(string screen) => screen.Split('\n').Single(l => l.StartsWith("web: ")).Trim().Split('/').Last();

        [Fact]
        public void CartListsTheLinesWithTotalsAndRemoveDropsOne()
        {
            using var host = PhoneFixture.StartIn("en");
            var (a, b) = (Service(0, "en"), Service(1, "en"));

            // Two backs after the first order return to the home page, so the second service can
            // be tapped there.
            AddToCart(host, 0, "en", "A notice to my tenant");
            host.Run("back");
            host.Run("back");
            var screen = AddToCart(host, 1, "en", "Our company memorandum");

            // ORDER NOW adds the line and leaves the cart page on top.
            Assert.IsType<Views.en.TabPages.OrderSummaryPage>(host.TopPage);
            Assert.Contains("2 orders", screen);
            Assert.Contains("| " + a.Name + " |", screen);
            Assert.Contains("Request: Our company memorandum", screen);
            // The grand total adds VAT to the subtotal: prices 100 and 200 at a rate of 5 give 300
            // * 105 / 100 = 315.
            var vat = (decimal)Store.Data["vat_rate"];
            Assert.Contains("Order Sub Total: AED " + (a.Price + b.Price), screen);
            Assert.Contains("Grand Total: AED " + (a.Price + b.Price) * (100 + vat) / 100, screen);

            // The Remove tapped drops service a's line, as the checks below show, and the app then
            // returns to the home page.
            PhoneFixture.Tap(host, "Remove");
            Assert.IsType<Views.en.TabPages.HomeView>(host.TopPage);
            // The cart icon reopens the cart so the remaining line can be checked; the count now
            // reads 1 order, singular.
            screen = PhoneFixture.Tap(host, "order.svg");
            Assert.Contains("1 order", screen);
            Assert.DoesNotContain(a.Name, screen);
            Assert.Contains("Order Sub Total: AED " + b.Price, screen);
            Assert.Empty(host.Errors);
        }

        // From the Arabic home page to the guest's payment page, with an e-mail whose ending has four letters.
        void ArabicGuestToPayment(Host host)
        {
            AddToCart(host, 0, "ar", "إنذار للمستأجر");
            // The guest icon on the login choice opens the guest details page, which is then
            // filled with five values.
            PhoneFixture.Tap(host, "payment-ar-button-01.svg");
            PhoneFixture.Tap(host, "gl-final-ar-01.svg");
            PhoneFixture.Fill(host, "سارة", "0501112222", "sara@example.info", "دبي", "شارع النخيل");
            PhoneFixture.Tap(host, "متابعة");
            Assert.IsType<Views.ar.paymentmethodforguest>(host.TopPage);
        }

        // While the server cannot be reached, paying or ticking the card shows the error, and the pay button is back.
        [Fact]
        public void ArabicGuestPaymentThatCannotReachTheServerCanBeTriedAgain()
        {
            using var host = PhoneFixture.StartIn("ar");
            ArabicGuestToPayment(host);
            // Edit: its constructor and its appearing each show the error.
            restservice.URI = "http://127.0.0.1:1/";
            PhoneFixture.Tap(host, "تعديل");
            Assert.IsType<Views.ar.editguestuser>(host.TopPage);
            Assert.NotNull(host.Alert);
            // Two cancels are needed, one for each alert: the first from the constructor and the
            // second from appearing.
            host.Run("cancel");
            Assert.DoesNotContain("... تحميل البيانات", host.Run("cancel"));
            restservice.URI = fixture.Api;
            host.Run("back");
            // Back on the payment page with the server reachable, the card option is ticked.
            PhoneFixture.Tap(host, "بطاقة ائتمان");

            // URI is static, so every call fails from here until it is set back to the fixture's
            // address.
            restservice.URI = "http://127.0.0.1:1/";
            PhoneFixture.Tap(host, "payment-ar-button-01.svg");
            Assert.NotNull(host.Alert);
            var screen = host.Run("cancel");
            Assert.DoesNotContain("... تحميل البيانات", screen);
            // The pay button is still on screen, so the payment can be tried again.
            Assert.Contains("payment-ar-button-01.svg", screen);
            // The first tap unticks the card ticked earlier and the second ticks it again, which
            // needs the server and so raises the error.
            PhoneFixture.Tap(host, "بطاقة ائتمان");
            PhoneFixture.Tap(host, "بطاقة ائتمان");
            Assert.NotNull(host.Alert);
            host.Run("cancel");
            Assert.Empty(host.Errors);

            restservice.URI = fixture.Api;
            PhoneFixture.Tap(host, "payment-ar-button-01.svg");
            // With the server back, paying reaches the card-payment page.
            Assert.IsType<Views.ar.ngeniuspaymentlink>(host.TopPage);
        }

        [Fact]
        public void ArabicRegisteredPaymentCanBeTriedAgainAndThePaidCartLeavesNoLoader()
        {
            using var host = PhoneFixture.StartIn("ar");
            var name = NewUser();
            AddToCart(host, 0, "ar", "إنذار للمستأجر");
            LogInAtCheckout(host, "ar", name);
            PhoneFixture.Fill(host, "عمر", "0509876543", name + "@example.info", "العين", "شارع الكورنيش");
            PhoneFixture.Tap(host, "متابعة");
            Assert.IsType<Views.ar.paymentforregistereduser>(host.TopPage);
            // With no network, Edit opens the network error page instead of the edit page, and no
            // loading text is left on screen.
            Environment.SetEnvironmentVariable("PHONE_NETWORK", "none");
            Assert.DoesNotContain("... تحميل البيانات", PhoneFixture.Tap(host, "تعديل"));
            Assert.IsType<Views.ar.networkerror>(host.TopPage);
            Environment.SetEnvironmentVariable("PHONE_NETWORK", null);
            // Three backs in all bring the flow to the details page; the last one is taken with
            // the server unreachable, so that page shows an alert.
            host.Run("back");
            host.Run("back");
            // Back on the details page while the server cannot be reached: an error, not a crash, and no loader.
            restservice.URI = "http://127.0.0.1:1/";
            host.Run("back");
            Assert.IsType<Views.ar.registereduserspersonalinfo>(host.TopPage);
            Assert.NotNull(host.Alert);
            Assert.DoesNotContain("... تحميل البيانات", host.Run("cancel"));
            Assert.Empty(host.Errors);
            restservice.URI = fixture.Api;
            // Continue, with the server back, returns to the payment page for the steps below.
            PhoneFixture.Tap(host, "متابعة");
            // Ticking the card once the session has expired renews it without a login page.
            lock (Store) Store.Tokens.Clear();
            PhoneFixture.Tap(host, "بطاقة ائتمان");
            // The payment page stays on top, so no login page is pushed to renew the session.
            Assert.IsType<Views.ar.paymentforregistereduser>(host.TopPage);

            restservice.URI = "http://127.0.0.1:1/";
            PhoneFixture.Tap(host, "payment-ar-button-01.svg");
            Assert.NotNull(host.Alert);
            var screen = host.Run("cancel");
            Assert.DoesNotContain("... تحميل البيانات", screen);
            Assert.Contains("payment-ar-button-01.svg", screen);

            restservice.URI = fixture.Api;
            screen = PhoneFixture.Tap(host, "payment-ar-button-01.svg");
            Assert.IsType<Views.ar.ngeniuspaymentlink>(host.TopPage);
            // Capture on the test server pays the order with that sid, and it must report success.
            Assert.True(CounselServer.Server.Capture(SidOf(screen)));
            // Back on the payment page the paid cart is empty: an error, and no loader left over it.
            host.Run("back");
            Assert.IsType<Views.ar.paymentforregistereduser>(host.TopPage);
            Assert.NotNull(host.Alert);
            Assert.DoesNotContain("... تحميل البيانات", host.Run("cancel"));
        }

        // Coming back to the status page shows only the gateway's latest state; offline, no loader stays up.
        [Fact]
        public void ArabicPaymentStatusShowsTheLatestStateOnlyAndNoLoaderOffline()
        {
            using var host = PhoneFixture.StartIn("ar");
            ArabicGuestToPayment(host);
            PhoneFixture.Tap(host, "بطاقة ائتمان");
            // The pay tap opens the card-payment page, and the sid is read from its web line.
            var sid = SidOf(PhoneFixture.Tap(host, "payment-ar-button-01.svg"));
            // Closing the card page before capture shows the status text for an order not yet
            // paid, the same text as the unpaid order further below.
            Assert.Contains("لم تكتمل عملية الدفع", PhoneFixture.Tap(host, "close-button-ar-01.svg"));
            Assert.True(CounselServer.Server.Capture(sid));
            // Leaving for another page and coming back makes the status page load again, this time
            // after capture.
            PhoneFixture.Tap(host, "الدعم");
            var screen = host.Run("back");
            Assert.IsType<Views.ar.paymentstatus>(host.TopPage);
            Assert.Contains("تمت عملية الدفع بنجاح", screen);
            // The earlier unpaid text must be gone rather than kept beside the new one.
            Assert.DoesNotContain("لم تكتمل عملية الدفع", screen);

            // Back returns to the card page; closing it with no network then leads to the network
            // error page.
            host.Run("back");
            Environment.SetEnvironmentVariable("PHONE_NETWORK", "none");
            screen = PhoneFixture.Tap(host, "close-button-ar-01.svg");
            Assert.IsType<Views.ar.networkerror>(host.TopPage);
            Assert.DoesNotContain("... تحميل البيانات", screen);
            Assert.Empty(host.Errors);
        }

        [Fact]
        public void GuestCheckoutPaysByCardAndThePaidCartIsEmptied()
        {
            using var host = PhoneFixture.StartIn("en");
            var a = Service(0, "en");

            AddToCart(host, 0, "en", "A notice to my tenant");
            PhoneFixture.Tap(host, "payment_button_active-01.svg");
            Assert.IsType<Views.en.chooselogin>(host.TopPage);
            PhoneFixture.Tap(host, "gl-final.svg");
            Assert.IsType<Views.en.guestpersonalinfo>(host.TopPage);
            // The five fields, in order, are name, phone, e-mail, city and address; the city is
            // the fourth, which the edit below changes.
            PhoneFixture.Fill(host, "Sara Guest", "0501234567", "sara@example.com", "Dubai", "12 Palm Street");
            var screen = PhoneFixture.Tap(host, "CONTINUE");
            Assert.IsType<Views.en.paymentmethodforguest>(host.TopPage);
            Assert.Contains("Sara Guest", screen);
            // For one service with VAT, a price of 200 at a rate of 5 gives 200 * 105 / 100 = 210.
            Assert.Contains("Grand Total: AED " + a.Price * (100 + (decimal)Store.Data["vat_rate"]) / 100, screen);

            PhoneFixture.Tap(host, "Edit");
            Assert.IsType<Views.en.editguestuser>(host.TopPage);
            // Only the fourth field, the city, is given a value; the nulls pass over the first
            // three.
            PhoneFixture.Fill(host, null, null, null, "Sharjah");
            screen = PhoneFixture.Tap(host, "SAVE");
            Assert.IsType<Views.en.paymentmethodforguest>(host.TopPage);
            Assert.Contains("Sharjah", screen);
            PhoneFixture.Tap(host, "Credit Card");
            screen = PhoneFixture.Tap(host, "payment_button_active-01.svg");

            Assert.IsType<Views.en.ngeniuspaymentlink>(host.TopPage);
            // The order is found by the sid from the card-payment screen, and exactly one order
            // must match.
            var order = Store.Orders.Single(o => o.order_sid == SidOf(screen));
            // The web line points at the API's payment path for this order's sid.
            Assert.Contains("web: " + fixture.Api + "payment/" + order.order_sid, screen);
            // The placed order is confirmed (1) and carries the edited city rather than the one
            // first typed.
            Assert.Equal((1, "Sharjah"), (order.is_confirmed, order.shipping_city));
            Assert.True(CounselServer.Server.Capture(order.order_sid));
            // After capture, closing the card page shows success together with the store's order
            // number.
            screen = PhoneFixture.Tap(host, "close-button.svg");
            Assert.IsType<Views.en.paymentstatus>(host.TopPage);
            Assert.Contains("PAYMENT SUCCESSFUL", screen);
            Assert.Contains("Order NO: " + order.order_id, screen);

            // The next visit finds the cart paid, and it is empty.
            PhoneFixture.Tap(host, "HOME");
            // Back on the home page, the cart icon shows that the paid line is no longer listed.
            Assert.IsType<Views.en.TabPages.HomeView>(host.TopPage);
            Assert.Contains("0 orders", PhoneFixture.Tap(host, "order.svg"));
            Assert.Empty(host.Errors);
        }

        [Fact]
        public void RegisteredCheckoutKeepsTheTypedDetailsAndShowsTheOrderUnpaid()
        {
            using var host = PhoneFixture.StartIn("ar");
            var name = NewUser();

            AddToCart(host, 0, "ar", "إنذار للمستأجر");
            LogInAtCheckout(host, "ar", name);
            Assert.IsType<Views.ar.registereduserspersonalinfo>(host.TopPage);
            // These are the same five fields as for a guest; here the e-mail equals the one used
            // at registration.
            PhoneFixture.Fill(host, "عمر", "0509876543", name + "@example.com", "العين", "شارع الكورنيش");
            var screen = PhoneFixture.Tap(host, "متابعة");
            Assert.IsType<Views.ar.paymentforregistereduser>(host.TopPage);
            Assert.Contains("العين", screen);

            PhoneFixture.Tap(host, "تعديل");
            Assert.IsType<Views.ar.editregistereduser>(host.TopPage);
            // This time only the fifth field, the address, is given a value.
            PhoneFixture.Fill(host, null, null, null, null, "شارع المطار");
            screen = PhoneFixture.Tap(host, "حفظ");
            Assert.Contains("شارع المطار", screen);
            PhoneFixture.Tap(host, "بطاقة ائتمان");
            screen = PhoneFixture.Tap(host, "payment-ar-button-01.svg");

            Assert.IsType<Views.ar.ngeniuspaymentlink>(host.TopPage);
            var order = Store.Orders.Single(o => o.order_sid == SidOf(screen));
            // The order belongs to the logged-in user, matched by the Id the store gave that user.
            Assert.Equal(Store.Users.Single(u => u.UserName == name).Id, order.user);
            // The city typed first is kept, while the edited address replaces the first one.
            Assert.Equal(("العين", "شارع المطار"), (order.shipping_city, order.shipping_address));
            // Closing without capture shows the unpaid text and the order's number.
            screen = PhoneFixture.Tap(host, "close-button-ar-01.svg");
            Assert.IsType<Views.ar.paymentstatus>(host.TopPage);
            Assert.Contains("لم تكتمل عملية الدفع", screen);
            Assert.Contains("رقم الطلب " + order.order_id, screen);

            // The login after the guest cart is remembered: My account opens without logging in again.
            PhoneFixture.Tap(host, "login.svg");
            Assert.IsType<Views.ar.workspace>(host.TopPage);
            // GetToken reads the stored login row, which holds the name and password typed at the
            // checkout login.
            var row = new dbconnection().GetToken();
            Assert.Equal((name, "Secret1!"), (row.userName, row.password));
            Assert.Empty(host.Errors);
        }

        // A session the server no longer knows is renewed with the stored login when the checkout reads the cart.
        [Fact]
        public void RegisteredCheckoutRenewsAnExpiredSession()
        {
            using var host = PhoneFixture.StartIn("en");
            var name = NewUser();
            // Logging in through the service first stores a login that the app finds at checkout,
            // so the pay button skips the login choice.
            Assert.True(new restservice().Login(name, "Secret1!", true));
            AddToCart(host, 0, "en", "A notice to my tenant");
            // Removing only this user's tokens on the server expires the session; ToList copies
            // the keys first so the tokens can be removed while looping.
            foreach (var token in Store.Tokens.Where(t => t.Value.UserName == name).Select(t => t.Key).ToList())
                Store.Tokens.Remove(token);

            PhoneFixture.Tap(host, "payment_button_active-01.svg");

            Assert.IsType<Views.en.paymentforregistereduser>(host.TopPage);
            // The stored access token is one the server now knows, which shows that the session
            // was renewed rather than reused.
            Assert.Contains(new dbconnection().GetToken().access_token, Store.Tokens.Keys);
            Assert.Empty(host.Errors);
        }

        // Edit, offline or with the server down, shows the network error page or the error with no loader over it.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EditOfflineOrWithTheServerDownShowsTheErrorWithoutTheLoader(bool registered)
        {
            using var host = PhoneFixture.StartIn("en");
            var name = NewUser();
            AddToCart(host, 0, "en", "A notice to my tenant");
            PhoneFixture.Tap(host, "payment_button_active-01.svg");
            // A registered user logs in on the login page, while a guest taps the guest icon to
            // reach the details page.
            if (registered)
            {
                PhoneFixture.Fill(host, name, "Secret1!");
                PhoneFixture.Tap(host, "login_button_login-page.svg");
            }
            else
                PhoneFixture.Tap(host, "gl-final.svg");
            PhoneFixture.Fill(host, "Omar", "0509876543", name + "@example.com", "Al Ain", "Corniche Street");
            PhoneFixture.Tap(host, "CONTINUE");
            // Registered and guest edits are separate views, so the expected edit page depends on
            // the branch.
            var edit = registered ? typeof(Views.en.editregistereduser) : typeof(Views.en.editguestuser);

            Environment.SetEnvironmentVariable("PHONE_NETWORK", "none");
            var screen = PhoneFixture.Tap(host, "Edit");
            Assert.IsType<Views.en.networkerror>(host.TopPage);
            Assert.DoesNotContain("... Loading", screen);
            // Back from the network error page shows the edit page under it, and the second back
            // returns to the payment page.
            Environment.SetEnvironmentVariable("PHONE_NETWORK", null);
            host.Run("back");
            Assert.IsType(edit, host.TopPage);
            host.Run("back");

            restservice.URI = "http://127.0.0.1:1/";
            screen = PhoneFixture.Tap(host, "Edit");
            Assert.IsType(edit, host.TopPage);
            // The alert appears in the screen text as a line reading -- alert: Error.
            Assert.Contains("-- alert: Error", screen);
            Assert.DoesNotContain("... Loading", screen);
            Assert.Empty(host.Errors);
        }

        // The checks on the way: no request text, no guest details, the card not ticked. Nothing is sent.
        [Fact]
        public void CheckoutStopsOnMissingRequestDetailsOrCard()
        {
            using var host = PhoneFixture.StartIn("ar");
            // The order count is taken before the steps, to prove that the first check adds no
            // order.
            var orders = Store.Orders.Count;

            PhoneFixture.Tap(host, Service(0, "ar").Name + " |");
            // ORDER NOW with no request text stays on the details page with an alert and adds no
            // order.
            var screen = PhoneFixture.Tap(host, "أطلب الآن");
            Assert.IsType<Views.ar.servicedetails>(host.TopPage);
            Assert.Contains("المعلومات المطلوبة", screen);
            Assert.Equal(orders, Store.Orders.Count);

            // The alert's button dismisses it before the request text is filled in.
            PhoneFixture.Tap(host, "موافق");
            PhoneFixture.Fill(host, "إنذار للمستأجر");
            PhoneFixture.Tap(host, "أطلب الآن");
            PhoneFixture.Tap(host, "payment-ar-button-01.svg");
            PhoneFixture.Tap(host, "gl-final-ar-01.svg");
            // Continue with the guest fields empty stays on the page and raises the alert asking
            // for the name.
            screen = PhoneFixture.Tap(host, "متابعة");
            Assert.IsType<Views.ar.guestpersonalinfo>(host.TopPage);
            Assert.Contains("يرجى ادخال الاسم", screen);

            PhoneFixture.Tap(host, "موافق");
            PhoneFixture.Fill(host, "سارة", "0501112222", "sara@example.com", "دبي", "شارع النخيل");
            PhoneFixture.Tap(host, "متابعة");
            // Pay without ticking the card stays on the payment page, and the last order remains
            // unconfirmed (0).
            screen = PhoneFixture.Tap(host, "payment-ar-button-01.svg");
            Assert.IsType<Views.ar.paymentmethodforguest>(host.TopPage);
            Assert.Contains("اختيار طريقة الدفع", screen);
            Assert.Equal(0, Store.Orders.Last().is_confirmed);
            Assert.Empty(host.Errors);
        }

        // A server that cannot be reached, as on a network failure.
        const string Unreachable = "http://127.0.0.1:1/";

        // The cart seen empty, then again after a service was added (here by the checkout's own call), lists it.
        [Theory]
        [InlineData("en", "0 orders", "1 order", typeof(Views.en.TabPages.OrderSummaryPage))]
        [InlineData("ar", "0 الطلبات", "1 الطلبات", typeof(Views.ar.ordersummarypage))]
        public void CartSeenEmptyListsTheServiceAddedSinceWhenItShowsAgain(string lang, string none, string one, Type cart)
        {
            using var host = PhoneFixture.StartIn(lang);
            // A service instance used directly, alongside the app, for the login and the cart
            // call.
            var rest = new restservice();
            var name = NewUser();
            Assert.True(rest.Login(name, "Secret1!", true));

            // The cart is opened once while it is empty, so the page has already been shown before
            // it comes back.
            Assert.Contains(none, PhoneFixture.Tap(host, "order.svg"));
            // The line is added through the service rather than the app, for the user id in the
            // stored token, with a new session_id GUID.
            rest.Addtocart(new items { id = 1, inventory_id = 101, quantity = 1, user = new dbconnection().GetToken().userid, session_id = Guid.NewGuid(), request_description = "A lease dispute" }).GetAwaiter().GetResult();
            PhoneFixture.Tap(host, "login.svg");
            // Leaving for the login icon's page and coming back shows the cart again, which must
            // now list the added line and its request text.
            var screen = host.Run("back");
            Assert.IsType(cart, host.TopPage);
            Assert.Contains(one, screen);
            Assert.Contains("A lease dispute", screen);
            Assert.Empty(host.Errors);
        }

        // A guest with a four-letter domain ending; the failures on the way are shown and leave no loader up.
        [Fact]
        public void GuestCheckoutShowsFailuresWithoutLeavingTheLoader()
        {
            using var host = PhoneFixture.StartIn("en");
            AddToCart(host, 0, "en", "A notice to my tenant");
            PhoneFixture.Tap(host, "payment_button_active-01.svg");
            PhoneFixture.Tap(host, "gl-final.svg");
            PhoneFixture.Fill(host, "Sara Guest", "0501234567", "sara@counsel.legal", "Dubai", "12 Palm Street");
            PhoneFixture.Tap(host, "CONTINUE");
            Assert.IsType<Views.en.paymentmethodforguest>(host.TopPage);

            // Ticking the card and placing the order while the server cannot be reached.
            restservice.URI = Unreachable;
            // Ticking the card needs the server, so with the address unreachable it raises the
            // error alert.
            Assert.Contains("-- alert: Error", PhoneFixture.Tap(host, "Credit Card"));
            host.Run("ok");
            var screen = PhoneFixture.Tap(host, "payment_button_active-01.svg");
            Assert.Contains("-- alert: Error", screen);
            Assert.DoesNotContain("... Loading", screen);
            // The pay button is back after the failure, ready for another try.
            Assert.Contains("payment_button_active-01.svg", screen);
            host.Run("ok");
            restservice.URI = fixture.Api;
            // Two taps with the server reachable leave the card ticked, as the payment that
            // follows goes through.
            PhoneFixture.Tap(host, "Credit Card");
            PhoneFixture.Tap(host, "Credit Card");
            PhoneFixture.Tap(host, "payment_button_active-01.svg");
            Assert.IsType<Views.en.ngeniuspaymentlink>(host.TopPage);

            // The card page, then the status page, shown offline; the status request failing.
            PhoneFixture.Tap(host, "close-button.svg");
            // Close leads to the status page; going back from it with no network lands on the
            // network error page, with no loader.
            Environment.SetEnvironmentVariable("PHONE_NETWORK", "none");
            screen = host.Run("back");
            Assert.IsType<Views.en.networkerror>(host.TopPage);
            Assert.DoesNotContain("... Loading", screen);
            Environment.SetEnvironmentVariable("PHONE_NETWORK", null);
            // Online again, back returns to the card page, whose close button is then tapped with
            // no network.
            host.Run("back");
            Environment.SetEnvironmentVariable("PHONE_NETWORK", "none");
            screen = PhoneFixture.Tap(host, "close-button.svg");
            Assert.IsType<Views.en.networkerror>(host.TopPage);
            Assert.DoesNotContain("... Loading", screen);
            Environment.SetEnvironmentVariable("PHONE_NETWORK", null);
            // Back from the network error page shows the status page, whose status request fails
            // on the unreachable address and raises the alert.
            restservice.URI = Unreachable;
            screen = host.Run("back");
            Assert.IsType<Views.en.paymentstatus>(host.TopPage);
            Assert.Contains("-- alert: Error", screen);
            Assert.DoesNotContain("... Loading", screen);
            host.Run("ok");
            restservice.URI = fixture.Api;

            // The placed order is confirmed, so the cart cannot remove it, and says so.
            PhoneFixture.Tap(host, "HOME");
            PhoneFixture.Tap(host, "order.svg");
            screen = PhoneFixture.Tap(host, "Remove");
            Assert.IsType<Views.en.TabPages.OrderSummaryPage>(host.TopPage);
            Assert.Contains("You cannot delete Confirmed Order", screen);
            Assert.Empty(host.Errors);
        }

        // A registered user: details left empty are asked for, an expired session is renewed with the stored
        // login, and an order that fails to go out leaves the pay button.
        [Fact]
        public void RegisteredCheckoutAsksForEmptyDetailsRenewsTheSessionAndSurvivesAFailedOrder()
        {
            using var host = PhoneFixture.StartIn("en");
            var name = NewUser();
            AddToCart(host, 0, "en", "A notice to my tenant");
            LogInAtCheckout(host, "en", name);
            Assert.IsType<Views.en.registereduserspersonalinfo>(host.TopPage);

            // Only the e-mail and the country are filled in; then the rest, with a four-letter domain ending.
            var screen = PhoneFixture.Tap(host, "CONTINUE");
            // The page stays on top, and its alert asks for the name.
            Assert.IsType<Views.en.registereduserspersonalinfo>(host.TopPage);
            Assert.Contains("Please enter name", screen);
            PhoneFixture.Tap(host, "OK");
            PhoneFixture.Fill(host, "Omar", "0509876543", name + "@counsel.legal", "Al Ain", "Corniche Street");
            PhoneFixture.Tap(host, "CONTINUE");
            Assert.IsType<Views.en.paymentforregistereduser>(host.TopPage);

            // Every server token is removed, so the next call needs a renewed session.
            lock (Store) Store.Tokens.Clear();
            PhoneFixture.Tap(host, "Credit Card");
            Assert.IsType<Views.en.paymentforregistereduser>(host.TopPage);
            // With the server unreachable the order cannot go out: an error alert appears, no
            // loader stays, and the pay button is still shown.
            restservice.URI = Unreachable;
            screen = PhoneFixture.Tap(host, "payment_button_active-01.svg");
            Assert.Contains("-- alert: Error", screen);
            Assert.DoesNotContain("... Loading", screen);
            Assert.Contains("payment_button_active-01.svg", screen);
            host.Run("ok");
            restservice.URI = fixture.Api;
            screen = PhoneFixture.Tap(host, "payment_button_active-01.svg");
            Assert.IsType<Views.en.ngeniuspaymentlink>(host.TopPage);
            // The order found by its sid carries the name, e-mail and city typed on the details
            // page.
            var order = Store.Orders.Single(o => o.order_sid == SidOf(screen));
            Assert.Equal(("Omar", name + "@counsel.legal", "Al Ain"), (order.shipping_name, order.email, order.shipping_city));
            Assert.Empty(host.Errors);
        }
    }
}
