/*
 * Drives the app from its home menu in English and in Arabic, checking the contact form, the help
 * page and the document pages against the server's store. Each test starts a host with its
 * language stored first and taps by on-screen text through the fixture's helpers. Reading the
 * store before and after an action shows what the app sent. The help test points the app's REST
 * base address at a closed loopback port so that its request fails.
 */
using System;
using System.IO;
using System.Linq;
using Phone;
using Xunit;
using static DrasaVel.Tests.PhoneFixture;

namespace DrasaVel.Tests
{
    // The contact form and the firm's pages, reached from the home page's menu.
    [Collection("Phone")]
    public class ContactAndPagesTests : FreshInstall
    {
        // Each test is a fresh install.
        public ContactAndPagesTests(PhoneFixture fixture) : base(fixture)
        {
        }

        /// <summary>
        /// Looked up on every use rather than kept, so a count taken before an action and one taken
        /// after both read the store at that moment.
        /// </summary>
        CounselServer.Store Store => CounselServer.Server.StoreOf(fixture.Server);

        /// <summary>
        /// The first fill gives an address with no domain ending, so the form must refuse it and
        /// the message count must stay the same. The second fill passes null for name and phone, so
        /// only the email entry is retyped and the earlier values must still be sent.
        /// </summary>
        [Theory]
        [InlineData("en", "CONTACT US", "submit_button", "Please enter valid email", "OK")]
        [InlineData("ar", "اتصل بنا", "إرسال", "يرجى ادخال بريد الكتروني صحيح", "موافق")]
        public void ContactFormRefusesABadEmailThenSendsTheMessage(string lang, string item, string submit, string refusal, string ok)
        {
            using var host = StartIn(lang);
            Tap(host, "☰");
            Tap(host, item);
            // The page's namespace holds the language, so one assertion serves both rows.
            Assert.Equal($"DrasaVel.Views.{lang}.contactus", host.TopPage.GetType().FullName);

            var before = Store.Messages.Count;
            Fill(host, "Sara", "0501234567", "sara@example", "A lease", "Please call me.");
            // Tap returns the screen after the tap, where the refusal alert must appear; the next
            // tap dismisses it with the row's OK label.
            Assert.Contains(refusal, Tap(host, submit));
            Tap(host, ok);
            Assert.Equal(before, Store.Messages.Count);

            Fill(host, null, null, "sara@example.info");
            Tap(host, submit);
            Assert.Equal($"DrasaVel.Views.{lang}.contactussuccesspage", host.TopPage.GetType().FullName);
            var sent = Store.Messages.Last();
            // The stored message must hold each typed field plus the app's language, compared key
            // by key in this order.
            Assert.Equal(new[] { "Sara", "0501234567", "sara@example.info", "A lease", "Please call me.", lang },
                new[] { "name", "phone", "email", "subject", "message", "lang" }.Select(k => (string)sent[k]));
            Tap(host, "home-button");
            // The English home is a tab page and the Arabic one a single page, so the expected
            // type depends on lang.
            Assert.Equal(lang == "en" ? typeof(Views.en.TabPages.HomeView) : typeof(Views.ar.homepage), host.TopPage.GetType());
            Assert.Empty(host.Errors);
        }

        // Help, when the server cannot be reached, shows the error with no loader left over it.
        [Theory]
        [InlineData("en", "HELP", "... Loading")]
        [InlineData("ar", "مساعدة", "... تحميل البيانات")]
        public void HelpThatCannotBeLoadedShowsTheErrorWithoutTheLoader(string lang, string item, string loader)
        {
            using var host = StartIn(lang);
            Tap(host, "☰");
            // Set only after the menu is open, so the menu loads normally and just the help
            // request targets port 1, where nothing listens.
            DrasaVel.Models.restservice.URI = "http://127.0.0.1:1/";
            Tap(host, item);
            Assert.Equal($"DrasaVel.Views.{lang}.help", host.TopPage.GetType().FullName);
            Assert.NotNull(host.Alert);
            // Cancel dismisses the alert and returns the screen, which must not show the loader
            // text.
            Assert.DoesNotContain(loader, host.Run("cancel"));
        }

        /// <summary>
        /// The params come in pairs: a menu label, then the key prefix of that document on the
        /// server.
        /// </summary>
        [Theory]
        [InlineData("en", "ABOUT US", "aboutusid", "PRIVACY POLICY", "privacyid", "SUPPORT", "support", "TERMS AND CONDITIONS", "termsid")]
        [InlineData("ar", "نبذة عنا", "aboutusid", "سياسة الخصوصية", "privacyid", "الدعم", "support", "الشروط والاحكام", "termsid")]
        public void DocumentPagesShowTheServersPageInTheLanguageAndBackGoesHome(string lang, params string[] itemsAndKeys)
        {
            using var host = StartIn(lang);
            var documents = Store.Data["documents"].AsArray();
            for (int i = 0; i < itemsAndKeys.Length; i += 2)
            {
                Tap(host, "☰");
                var screen = Tap(host, itemsAndKeys[i]);
                // The server key is the prefix plus the language, e.g. "aboutusid_en"; Single
                // fails if none or several match.
                var id = (int)documents.Single(d => (string)d["key"] == itemsAndKeys[i + 1] + "_" + lang)["id"];
                // With an id of 3 the page must show a web view at Api +
                // "documents/3?mobileapp=1".
                Assert.Contains("web: " + fixture.Api + "documents/" + id + "?mobileapp=1", screen);
                // Back lands on the home page, which is why the loop reopens the menu each time.
                Tap(host, "back_icon");
                Assert.Equal(lang == "en" ? typeof(Views.en.TabPages.HomeView) : typeof(Views.ar.homepage), host.TopPage.GetType());
            }
            Assert.Empty(host.Errors);
        }
    }
}
