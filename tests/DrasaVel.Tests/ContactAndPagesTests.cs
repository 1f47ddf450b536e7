using System;
using System.IO;
using System.Linq;
using Phone;
using Xunit;
using static DrasaVel.Tests.PhoneFixture;

namespace DrasaVel.Tests
{
    // Jobs 13 and 14 (issue 11): the contact form and the firm's pages, reached from the home page's menu.
    [Collection("Phone")]
    public class ContactAndPagesTests : FreshInstall
    {
        // Each test is a fresh install.
        public ContactAndPagesTests(PhoneFixture fixture) : base(fixture)
        {
        }

        CounselServer.Store Store => CounselServer.Server.StoreOf(fixture.Server);

        [Theory]
        [InlineData("en", "CONTACT US", "submit_button", "Please enter valid email", "OK")]
        [InlineData("ar", "اتصل بنا", "إرسال", "يرجى ادخال بريد الكتروني صحيح", "موافق")]
        public void ContactFormRefusesABadEmailThenSendsTheMessage(string lang, string item, string submit, string refusal, string ok)
        {
            using var host = StartIn(lang);
            Tap(host, "☰");
            Tap(host, item);
            Assert.Equal($"DrasaVel.Views.{lang}.contactus", host.TopPage.GetType().FullName);

            var before = Store.Messages.Count;
            Fill(host, "Sara", "0501234567", "sara@example", "A lease", "Please call me.");
            Assert.Contains(refusal, Tap(host, submit));
            Tap(host, ok);
            Assert.Equal(before, Store.Messages.Count);

            Fill(host, null, null, "sara@example.com");
            Tap(host, submit);
            Assert.Equal($"DrasaVel.Views.{lang}.contactussuccesspage", host.TopPage.GetType().FullName);
            var sent = Store.Messages.Last();
            Assert.Equal(new[] { "Sara", "0501234567", "sara@example.com", "A lease", "Please call me.", lang },
                new[] { "name", "phone", "email", "subject", "message", "lang" }.Select(k => (string)sent[k]));
            Tap(host, "home-button");
            Assert.Equal(lang == "en" ? typeof(Views.en.TabPages.HomeView) : typeof(Views.ar.homepage), host.TopPage.GetType());
            Assert.Empty(host.Errors);
        }

        // An address whose ending has four or more letters is a valid one.
        [Fact]
        public void ContactFormSendsAnEmailWithALongEnding()
        {
            using var host = StartIn("en");
            Tap(host, "☰");
            Tap(host, "CONTACT US");
            Fill(host, "Sara", "0501234567", "sara@example.info", "A lease", "Please call me.");
            Tap(host, "submit_button");
            Assert.IsType<Views.en.contactussuccesspage>(host.TopPage);
            Assert.Equal("sara@example.info", (string)Store.Messages.Last()["email"]);
        }

        // Help, when the server does not answer, shows the error with no loader over it.
        [Fact]
        public void HelpThatFailsToLoadShowsTheErrorWithoutTheLoader()
        {
            using var host = StartIn("en");
            Tap(host, "☰");
            DrasaVel.Models.restservice.URI = "http://127.0.0.1:1/";
            var screen = Tap(host, "HELP");
            Assert.IsType<Views.en.help>(host.TopPage);
            Assert.Contains("-- alert: Error", screen);
            Assert.DoesNotContain("... Loading", screen);
        }

        // Issue 23: the Arabic form takes an e-mail whose ending has four letters.
        [Fact]
        public void ArabicContactFormTakesAnEmailWithALongEnding()
        {
            using var host = StartIn("ar");
            Tap(host, "☰");
            Tap(host, "اتصل بنا");
            Fill(host, "Sara", "0501234567", "sara@example.info", "A lease", "Please call me.");
            Tap(host, "إرسال");
            Assert.IsType<Views.ar.contactussuccesspage>(host.TopPage);
            Assert.Equal("sara@example.info", (string)Store.Messages.Last()["email"]);
        }

        // Issue 23: Help, when the server cannot be reached, shows the error with no loader left over it.
        [Fact]
        public void ArabicHelpThatCannotBeLoadedLeavesNoLoader()
        {
            using var host = StartIn("ar");
            Tap(host, "☰");
            DrasaVel.Models.restservice.URI = "http://127.0.0.1:1/";
            Tap(host, "مساعدة");
            Assert.IsType<Views.ar.help>(host.TopPage);
            Assert.NotNull(host.Alert);
            Assert.DoesNotContain("... تحميل البيانات", host.Run("cancel"));
        }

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
                var id = (int)documents.Single(d => (string)d["key"] == itemsAndKeys[i + 1] + "_" + lang)["id"];
                Assert.Contains("web: " + fixture.Api + "documents/" + id + "?mobileapp=1", screen);
                Tap(host, "back_icon");
                Assert.Equal(lang == "en" ? typeof(Views.en.TabPages.HomeView) : typeof(Views.ar.homepage), host.TopPage.GetType());
            }
            Assert.Empty(host.Errors);
        }
    }
}
