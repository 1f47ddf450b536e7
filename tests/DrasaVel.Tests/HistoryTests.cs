/*
 * Checks the order and invoice history pages in English and Arabic against orders the test places
 * itself through the app's REST client. The text the pages print is compared with the server's
 * store. StartWithOrders registers and logs in a new user, then places one order the server
 * captures and one left unpaid, so each list holds a paid and an unpaid entry. Lists open from the
 * header's account icon, details open by tapping a line that begins with an id, and back returns
 * to the list. Images the screen text leaves out are checked by reading the detail page's private
 * fields by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using Phone;
using Xamarin.Forms;
using Xunit;

namespace DrasaVel.Tests
{
    // My orders and my invoices, with their details.
    [Collection("Phone")]
    public class HistoryTests : FreshInstall
    {
        // Each test is a fresh install.
        public HistoryTests(PhoneFixture fixture) : base(fixture)
        {
        }

        // The app in lang for a new user, logged in with the login page's call, who has placed two orders
        // through the checkout's calls: the first captured by the card gateway, the second not paid.
        static Host StartWithOrders(string lang, out string paidSid, out string unpaidSid)
        {
            var host = PhoneFixture.StartIn(lang);
            var rest = new restservice();
            // Ten hex characters of a new GUID give a user name unused on the shared server, so
            // registration does not clash across tests.
            var name = "h" + Guid.NewGuid().ToString("N").Substring(0, 10);
            rest.Registration(new register { UserName = name, Email = name + "@example.com", Password = "Secret1!", ConfirmPassword = "Secret1!" }).GetAwaiter().GetResult();
            Assert.True(rest.Login(name, "Secret1!", true));
            paidSid = PlaceOrder(rest);
            // The first order is captured before the second is placed, so the two differ only in
            // payment.
            Assert.True(CounselServer.Server.Capture(paidSid));
            unpaidSid = PlaceOrder(rest);
            return host;
        }

        static string PlaceOrder(restservice rest)
        {
            // The user id comes from the token that Login stored locally, so this needs a prior
            // successful login.
            var user = new dbconnection().GetToken().userid;
            // One line of item 1 with inventory 101; the tests expect this to price at 300 with a
            // total of 315.
            var cart = rest.Addtocart(new items { id = 1, inventory_id = 101, quantity = 1, user = user, session_id = Guid.NewGuid(), request_description = "A lease dispute" }).GetAwaiter().GetResult();
            var order = new orders { order_id = cart.order_id, order_sid = cart.order_sid, user = user, payment_method = 6, shipping_name = "Mona Saleh", email = "mona@example.com", phone_number = "0501234567", shipping_city = "Dubai", shipping_address = "Street 1", country_id = 17 };
            // The calculations are requested with the same order object before it is placed,
            // following the checkout's calls; the placed order's sid is returned.
            rest.CreateOrderCalculationsforloginuser(order).GetAwaiter().GetResult();
            return rest.Placeorder(order).GetAwaiter().GetResult().order_sid;
        }

        // From the page on top: the header's account icon opens My account, then its My Orders or My Invoices item.
        static string Open(Host host, string lang, bool invoices)
        {
            PhoneFixture.Tap(host, "login.svg");
            Assert.Equal(lang == "en" ? typeof(Views.en.workspace) : typeof(Views.ar.workspace), host.TopPage.GetType());
            // Returns the screen of the chosen list.
            return PhoneFixture.Tap(host, invoices ? (lang == "en" ? "My Invoices" : "الفواتير") : (lang == "en" ? "My Orders" : "طلباتي"));
        }

        // With no stored login My account does not open, so this pushes the list as its My Orders / My Invoices item does.
        static void Push(Host host, Func<Page> page)
        {
            // The page is built and pushed inside Invoke on the UI thread; the push is not
            // awaited, so WaitIdle lets the navigation finish before the test reads the top page.
            Host.Ui.Invoke(() => { Application.Current.MainPage.Navigation.PushAsync(page()); });
            host.WaitIdle();
        }

        // An amount as the pages print it.
        static string Amount(string lang, int value) => lang == "en" ? "AED " + value : value + " درهم إماراتي";

        // Badges and stamps are images one cannot tap, so the screen does not print them.
        static bool Visible(Page page, string name) =>
            Host.Ui.Invoke(() => ((VisualElement)page.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page)).IsVisible);

        /// <summary>
        /// Single throws if the sid matches no order or more than one.
        /// </summary>
        CounselServer.Order Order(string sid) => CounselServer.Server.StoreOf(fixture.Server).Orders.Single(o => o.order_sid == sid);

        /// <summary>
        /// Invoices are found through the sid of the order they belong to.
        /// </summary>
        CounselServer.Invoice Invoice(string sid) => CounselServer.Server.StoreOf(fixture.Server).Invoices.Single(i => i.order.order_sid == sid);

        /// <summary>
        /// Both orders show as confirmed in the list. On the details page the confirm badge shows
        /// and the pending one is hidden, while the unpaid badge shows only for the order that was
        /// not captured.
        /// </summary>
        [Theory]
        [InlineData("en")]
        [InlineData("ar")]
        public void OrderListOpensEachOrderWithItsBadgesAndLines(string lang)
        {
            using var host = StartWithOrders(lang, out var paidSid, out var unpaidSid);

            var list = Open(host, lang, false);
            foreach (var (sid, paid) in new[] { (paidSid, true), (unpaidSid, false) })
            {
                var order = Order(sid);
                // Matches a list line such as "[4] > 12 | AED 315 | … confirmed".
                Assert.Matches(@"\] > " + order.order_id + @" \| " + Amount(lang, 315) + @" \|[^\n]*confirmed", list);
                // The trailing bar keeps an id from matching a longer id that begins with it, e.g.
                // "1 |" does not match "12 |".
                var details = PhoneFixture.Tap(host, order.order_id + " |");

                var page = host.TopPage;
                Assert.Equal(lang == "en" ? typeof(Views.en.orderdetails) : typeof(Views.ar.orderdetails), page.GetType());
                Assert.Contains(order.order_id.ToString(), details);
                Assert.Contains("SRV-001", details);
                Assert.Contains(Amount(lang, 300), details);
                Assert.Contains(Amount(lang, 315), details);
                Assert.True(Visible(page, "confirm"));
                Assert.False(Visible(page, "pend"));
                Assert.Equal(!paid, Visible(page, "unpaid"));
                // Back returns the list's screen, which the next pass matches against.
                list = host.Run("back");
            }
            Assert.Null(host.Alert);
            Assert.Empty(host.Errors);
        }

        // A list or details page the server cannot be reached for shows the error, with no loader left over it.
        [Fact]
        public void ArabicPagesThatCannotBeLoadedLeaveNoLoader()
        {
            using var host = StartWithOrders("ar", out var paidSid, out _);
            // Each call points the app at a closed port, taps, expects an error alert, cancels and
            // checks that no loader remains. It then restores the fixture's address and goes back.
            void Unreachable(string tap)
            {
                restservice.URI = "http://127.0.0.1:1/";
                PhoneFixture.Tap(host, tap);
                Assert.NotNull(host.Alert);
                Assert.DoesNotContain("... تحميل البيانات", host.Run("cancel"));
                restservice.URI = fixture.Api;
                host.Run("back");
            }

            PhoneFixture.Tap(host, "login.svg");
            Unreachable("طلباتي");
            // After the failed attempt the same item is tapped with the server reachable, so the
            // next level down can be tried.
            PhoneFixture.Tap(host, "طلباتي");
            Unreachable(Order(paidSid).order_id + " |");
            // Back from the order list to My account, so the invoices item can be reached.
            host.Run("back");
            Unreachable("الفواتير");
            PhoneFixture.Tap(host, "الفواتير");
            Unreachable(Invoice(paidSid).invoice_id + " |");
            Assert.Empty(host.Errors);
        }

        [Theory]
        [InlineData("en")]
        [InlineData("ar")]
        public void InvoiceListOpensEachInvoiceWithItsPaidStamp(string lang)
        {
            using var host = StartWithOrders(lang, out var paidSid, out var unpaidSid);

            var list = Open(host, lang, true);
            foreach (var (sid, paid) in new[] { (paidSid, true), (unpaidSid, false) })
            {
                var invoice = Invoice(sid);
                // Invoice lines end with the paid or unpaid label image, chosen by whether the
                // order was captured.
                Assert.Matches(@"\] > " + invoice.invoice_id + @" \| " + Amount(lang, 315) + @" \|[^\n]*" + (paid ? "image paid_label" : "image unpaid_label"), list);
                var details = PhoneFixture.Tap(host, invoice.invoice_id + " |");

                var page = host.TopPage;
                Assert.Equal(lang == "en" ? typeof(Views.en.invoicedetails) : typeof(Views.ar.invoicedetails), page.GetType());
                Assert.Contains(invoice.invoice_id.ToString(), details);
                Assert.Contains(invoice.order.order_id.ToString(), details);
                Assert.Contains("Mona Saleh", details);
                Assert.Contains("SRV-001", details);
                Assert.Contains(Amount(lang, 315), details);
                // The paid stamp shows only for the captured order.
                Assert.Equal(paid, Visible(page, "paidImage"));
                list = host.Run("back");
            }
            Assert.Null(host.Alert);
            Assert.Empty(host.Errors);
        }

        /// <summary>
        /// Without a stored login, pushing either list must replace it with the login page, without
        /// showing an alert.
        /// </summary>
        [Theory]
        [InlineData("en")]
        [InlineData("ar")]
        public void WithoutStoredLoginTheListsOpenLogin(string lang)
        {
            using var host = PhoneFixture.StartIn(lang);
            var login = lang == "en" ? typeof(Views.en.loginpage) : typeof(Views.ar.loginpage);

            // The cast to Page gives both branches of the conditional one type.
            Push(host, () => lang == "en" ? new Views.en.orderlist() : (Page)new Views.ar.orderlist());
            Assert.Equal(login, host.TopPage.GetType());
            host.Run("back");
            Push(host, () => lang == "en" ? new Views.en.invoicelist() : (Page)new Views.ar.invoicelist());
            Assert.Equal(login, host.TopPage.GetType());
            Assert.Null(host.Alert);
            Assert.Empty(host.Errors);
        }

        [Fact]
        public void ExpiredTokenIsRenewedWithTheStoredLogin()
        {
            // Expire clears the server's tokens under a lock on the store, since the server's
            // request threads use it too.
            using var host = StartWithOrders("en", out var paidSid, out _);
            var store = CounselServer.Server.StoreOf(fixture.Server);
            void Expire() { lock (store) store.Tokens.Clear(); }

            PhoneFixture.Tap(host, "login.svg");
            // A token is cleared before each list and detail request, so every load must renew it
            // with the stored login and still show the data.
            Expire();
            PhoneFixture.Tap(host, "My Orders");
            Expire();
            var details = PhoneFixture.Tap(host, Order(paidSid).order_id + " |");
            Assert.IsType<Views.en.orderdetails>(host.TopPage);
            Assert.Contains("SRV-001", details);
            host.Run("back");
            // Two backs: details to list, then list to My account.
            host.Run("back");
            Expire();
            PhoneFixture.Tap(host, "My Invoices");
            Expire();
            details = PhoneFixture.Tap(host, Invoice(paidSid).invoice_id + " |");
            Assert.IsType<Views.en.invoicedetails>(host.TopPage);
            Assert.Contains("SRV-001", details);
            Assert.Null(host.Alert);
            Assert.Empty(host.Errors);
        }
    }
}
