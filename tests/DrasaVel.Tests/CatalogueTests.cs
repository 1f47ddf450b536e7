/*
 * Drives the app through a host against the test server and checks the service and news lists,
 * their details pages and the pager against the server's own JSON data. Each test starts a host
 * with StartIn, taps labels and reads the rendered screen text. It also compares the top page's
 * full type name, so a page in the wrong language fails. Failures are caused by pointing the
 * static service address at an unreachable one or by setting PHONE_NETWORK to none.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Phone;
using Xunit;

namespace DrasaVel.Tests
{
    // All services and a service's details, all legal news and an article, with the
    // pager, in both languages, reached from the home page as the app joins them.
    [Collection("Phone")]
    public class CatalogueTests : FreshInstall
    {
        // Each test is a fresh install: the home page opens in English.
        public CatalogueTests(PhoneFixture fixture) : base(fixture)
        {
        }

        /// <summary>
        /// Read on every access, so the expected values follow whatever the fixture's server holds
        /// at that moment.
        /// </summary>
        JsonObject Data => CounselServer.Server.StoreOf(fixture.Server).Data;

        /// <summary>
        /// Kept in stored order, which the tests take as the list order; at 20 a page, Services[20]
        /// is the first service of page two.
        /// </summary>
        JsonNode[] Services => Data["services"].AsArray().ToArray();

        // As the server lists them: newest first.
        JsonNode[] News => Data["news"].AsArray().OrderByDescending(n => (string)n["date"]).ToArray();

        /// <summary>
        /// Starts a host on the English home page; for Arabic it taps the Arabic icon before
        /// returning the host.
        /// </summary>
        static Host StartIn(string lang)
        {
            var host = new Host();
            host.Start();
            if (lang == "ar")
                PhoneFixture.Tap(host, "arabic_icon_white_op.svg");
            return host;
        }

        static string TypeOf(Host host) => host.TopPage.GetType().FullName;

        static void OpenAllServices(Host host, string lang) =>
            PhoneFixture.Tap(host, lang == "en" ? "VIEW MORE" : "تحميل المزيد");

        /// <summary>
        /// The news tab must come first, because its VIEW MORE label is the same one that opens all
        /// services.
        /// </summary>
        static void OpenAllNews(Host host, string lang)
        {
            PhoneFixture.Tap(host, lang == "en" ? "LEGAL NEWS" : "الاخبار القانونية");
            PhoneFixture.Tap(host, lang == "en" ? "VIEW MORE" : "تحميل المزيد");
        }

        [Theory]
        [InlineData("en")]
        [InlineData("ar")]
        public void ServicesListOpensServiceDetails(string lang)
        {
            using var host = StartIn(lang);

            OpenAllServices(host, lang);
            Assert.Equal($"DrasaVel.Views.{lang}.allservices", TypeOf(host));
            var screen = host.Screen();
            // Page one holds the first 20 services and not the 21st, so the data needs at least 21
            // services or the index throws.
            Assert.All(Services.Take(20), s => Assert.Contains((string)s["product_name_" + lang], screen));
            Assert.DoesNotContain((string)Services[20]["product_name_" + lang], screen);

            var first = Services[0];
            screen = PhoneFixture.Tap(host, lang == "en" ? "ORDER NOW" : "اطلب الان");
            Assert.Equal($"DrasaVel.Views.{lang}.servicedetails", TypeOf(host));
            foreach (var field in new[] { "product_name_", "description_", "requirements_" })
                Assert.Contains((string)first[field + lang], screen);
            // JsonNode.ToString gives the number as the JSON holds it, so a price of 150 must
            // appear on screen as 150.
            Assert.Contains(first["old_price"].ToString(), screen);
            Assert.Contains(first["price"].ToString(), screen);
            Assert.Contains("] editor ", screen);

            // Back returns to the list, where tapping the second service's name is another way
            // into the details page.
            host.Run("back");
            var second = Services[1];
            screen = PhoneFixture.Tap(host, (string)second["product_name_" + lang]);
            Assert.Equal($"DrasaVel.Views.{lang}.servicedetails", TypeOf(host));
            Assert.Contains((string)second["description_" + lang], screen);
            Assert.Empty(host.Errors);
        }

        [Theory]
        [InlineData("en")]
        [InlineData("ar")]
        public void NewsListOpensArticle(string lang)
        {
            using var host = StartIn(lang);

            OpenAllNews(host, lang);
            Assert.Equal($"DrasaVel.Views.{lang}.allnews", TypeOf(host));
            var screen = host.Screen();
            Assert.All(News.Take(10), n => Assert.Contains((string)n["item_" + lang], screen));

            var newest = News[0];
            screen = PhoneFixture.Tap(host, (string)newest["item_" + lang]);
            Assert.Equal($"DrasaVel.Views.{lang}.legalnewsdetails", TypeOf(host));
            Assert.Contains((string)newest["item_" + lang], screen);
            // Dates are shown as dd/MM/yyyy, so a date on day 7 of month 3 starts with 07/03.
            Assert.Contains(DateTime.Parse((string)newest["date"]).ToString("dd/MM/yyyy"), screen);
            if (lang == "en")
                Assert.Equal(DateTime.Parse((string)newest["date"]).Day.ToString(), ((Views.en.legalnewsdetails)host.TopPage).model.newsdetails.defaultdate);
            Assert.Contains((string)newest["description_" + lang], screen);
            Assert.Empty(host.Errors);
        }

        // A device in Saudi Arabic (day first, Umm al-Qura calendar) reads the server's dates as they are.
        [Theory]
        [InlineData("en")]
        [InlineData("ar")]
        public void NewsDatesAreReadTheSameUnderAnArabicDeviceCulture(string lang)
        {
            var culture = CultureInfo.DefaultThreadCurrentCulture;
            // This applies to threads that have not set their own culture, so the app's date
            // handling runs under ar-SA.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("ar-SA");
            try
            {
                using var host = StartIn(lang);

                OpenAllNews(host, lang);
                // The expected text uses the invariant culture, so it does not depend on the ar-SA
                // setting the app runs under.
                var date = DateTime.Parse((string)News[0]["date"], CultureInfo.InvariantCulture).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                Assert.Contains(date, host.Screen());
                Assert.Contains(date, PhoneFixture.Tap(host, (string)News[0]["item_" + lang]));
                Assert.Null(host.Alert);
                Assert.Empty(host.Errors);
            }
            finally
            {
                // Restored in finally, so a failing assert does not leave ar-SA in place for later
                // tests.
                CultureInfo.DefaultThreadCurrentCulture = culture;
            }
        }

        // The pager's second page shows only what the first page does not hold (20 services, 10 news a page).
        [Theory]
        [InlineData("en")]
        [InlineData("ar")]
        public void PagerSecondPageShowsTheRestOfEachList(string lang)
        {
            using var host = StartIn(lang);

            OpenAllServices(host, lang);
            var screen = PhoneFixture.Tap(host, "2");
            Assert.All(Services.Skip(20), s => Assert.Contains((string)s["product_name_" + lang], screen));
            // With 20 services a page, page two holds Services[20] onward and none of the first
            // 20; with 25 services it shows five.
            Assert.All(Services.Take(20), s => Assert.DoesNotContain((string)s["product_name_" + lang], screen));

            host.Run("back");
            OpenAllNews(host, lang);
            screen = PhoneFixture.Tap(host, "2");
            Assert.All(News.Skip(10), n => Assert.Contains((string)n["item_" + lang], screen));
            Assert.All(News.Take(10), n => Assert.DoesNotContain((string)n["item_" + lang], screen));
            Assert.Empty(host.Errors);
        }

        // A list or details page that the server cannot be reached for shows the error, with no loader left over it.
        [Theory]
        [InlineData("en")]
        [InlineData("ar")]
        public void PagesThatCannotBeLoadedShowTheErrorWithoutTheLoader(string lang)
        {
            using var host = StartIn(lang);
            void Unreachable(string tap)
            {
                // URI is static, so pointing it at port 1 on the loopback address makes every call
                // fail until it is set back.
                DrasaVel.Models.restservice.URI = "http://127.0.0.1:1/";
                PhoneFixture.Tap(host, tap);
                Assert.NotNull(host.Alert);
                // Cancel dismisses the alert, and the screen it returns must not still show the
                // loading text.
                Assert.DoesNotContain(lang == "en" ? "... Loading" : "... تحميل البيانات", host.Run("cancel"));
                // Restored before going back, so the page underneath and the next steps reach the
                // server.
                DrasaVel.Models.restservice.URI = fixture.Api;
                host.Run("back");
            }

            Unreachable(lang == "en" ? "VIEW MORE" : "تحميل المزيد");
            Unreachable(lang == "en" ? "ORDER NOW" : "اطلب الان");
            PhoneFixture.Tap(host, lang == "en" ? "LEGAL NEWS" : "الاخبار القانونية");
            Unreachable(lang == "en" ? "VIEW MORE" : "تحميل المزيد");
            // The news list is opened again with the server reachable, so only the article tap
            // fails.
            OpenAllNews(host, lang);
            Unreachable((string)News[0]["item_" + lang]);
            Assert.Empty(host.Errors);
        }

        [Theory]
        [InlineData("en")]
        [InlineData("ar")]
        public void OfflineTapOnAListOpensNetworkErrorPageOfItsLanguage(string lang)
        {
            using var host = StartIn(lang);

            OpenAllServices(host, lang);
            // The variable is process-wide and makes the app see no network, so the tap lands on
            // the network error page instead of the details page.
            Environment.SetEnvironmentVariable("PHONE_NETWORK", "none");
            PhoneFixture.Tap(host, (string)Services[0]["product_name_" + lang]);
            Assert.Equal($"DrasaVel.Views.{lang}.networkerror", TypeOf(host));

            Environment.SetEnvironmentVariable("PHONE_NETWORK", null);
            host.Run("back");
            // Two backs leave the network error page and the services list before the news list is
            // opened.
            host.Run("back");
            OpenAllNews(host, lang);
            Environment.SetEnvironmentVariable("PHONE_NETWORK", "none");
            PhoneFixture.Tap(host, (string)News[0]["item_" + lang]);
            Assert.Equal($"DrasaVel.Views.{lang}.networkerror", TypeOf(host));
            Assert.Empty(host.Errors);
        }
    }
}
