/*
 * Drives the app's account screens end to end through the text phone. Each test starts a Host in
 * English or Arabic, taps and fills screens by their labels or ids, and reads back the screen
 * text, the top page type, any alert and the host's error list. Users are often made straight
 * through restservice.Registration rather than the form, so a test can start from a known,
 * complete profile. Results are checked on both sides: the fake server's Store (users, tokens,
 * reset requests) and the token row the app keeps through dbconnection. Some tests change
 * process-wide state (restservice.URI and the PHONE_GOOGLE_ACCOUNT setting), and the Phone
 * collection keeps these tests from running in parallel with one another.
 */
using System;
using System.IO;
using System.Linq;
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using Phone;
using Xunit;
using static DrasaVel.Tests.PhoneFixture;

namespace DrasaVel.Tests
{
    // Register, log in and out, forgot password, Google sign-in, my account,
    // edit profile, change password and the renewal of a token the server no longer knows.
    [Collection("Phone")]
    public class AccountTests : FreshInstall
    {
        // Each test is a fresh install.
        public AccountTests(PhoneFixture fixture) : base(fixture)
        {
        }

        /// <summary>
        /// The fake server's own records, read from the fixture's server, so assertions check what
        /// actually reached the server and not only what the app shows.
        /// </summary>
        CounselServer.Store Store => CounselServer.Server.StoreOf(fixture.Server);

        /// <summary>
        /// "u" plus the first ten of the Guid's 32 hex digits gives an 11-character name that is
        /// new on each call, so tests sharing one server never meet each other's users.
        /// </summary>
        static string NewName() => "u" + Guid.NewGuid().ToString("N").Substring(0, 10);

        // A user made through the registration call (once the app has started), with a complete profile.
        static string Registered()
        {
            var name = NewName();
            new restservice().Registration(new register(name + "@example.com", name, "Secret1!", "Secret1!", "Mona Saleh", "0501234567", "Dubai", "Street 1", 222)).GetAwaiter().GetResult();
            return name;
        }

        // From home: the header's login icon, then the login form.
        static string LogIn(Host host, string lang, string name, string password)
        {
            Tap(host, "login.svg");
            Fill(host, name, password);
            // The login button's id differs by language, "login_button" in English and
            // "login-button" in Arabic, so the caller's lang picks it; the screen after that tap
            // is returned.
            return Tap(host, lang == "en" ? "login_button" : "login-button");
        }

        [Theory]
        [InlineData("en")]
        [InlineData("ar")]
        public void RegisterMakesTheAccountAndOpensAccountCreated(string lang)
        {
            using var host = StartIn(lang);
            var name = NewName();

            Tap(host, "login.svg");
            Tap(host, "signup");
            // The values go to the form's fields in order: full name, user name, password,
            // confirmation, phone, e-mail, city, street. The e-mail ends in a five-letter domain
            // ending.
            Fill(host, "Sara Ali", name, "Secret1!", "Secret1!", "0501234567", name + "@example.legal", "Dubai", "Street 1");
            var screen = Tap(host, lang == "en" ? "REGISTER" : "تسجيل");

            Assert.Equal(lang == "en" ? typeof(Views.en.accountsetup) : typeof(Views.ar.accountsetup), host.TopPage.GetType());
            Assert.Contains(name, screen);
            var user = Store.Users.Single(u => u.UserName == name);
            // One tuple comparison checks four stored fields at once.
            Assert.Equal((name + "@example.legal", "Sara Ali", "Dubai", 222), (user.Email, user.full_name_en, user.city, user.country_id));
            Assert.Empty(host.Errors);
        }

        // The Arabic forgot-password form takes an e-mail whose ending has four letters or more.
        [Fact]
        public void ArabicForgotPasswordTakesALongDomainEnding()
        {
            using var host = StartIn("ar");
            var name = NewName();
            // Skipping the leading "u", six hex characters make the local part; the ending "legal"
            // has five letters, the case this test is about.
            var email = name.Substring(1, 6) + "@law.legal";
            new restservice().Registration(new register(email, name, "Secret1!", "Secret1!", "Sara Ali", "0501234567", "Dubai", "Street 1", 222)).GetAwaiter().GetResult();

            Tap(host, "login.svg");
            Tap(host, "فقدان كلمة المرور ؟");
            Fill(host, email);
            Assert.Contains("تم ارسال بريد الكتروني", Tap(host, "تحديث"));
            // Exactly one reset request must exist for this e-mail; Store is shared, which is why
            // it is filtered by address.
            Assert.Single(Store.ResetRequests, r => r.Email == email);
        }

        [Fact]
        public void RegisterFormChecksAndTakenUserNameShowTheirMessages()
        {
            using var host = StartIn("en");
            var taken = Registered();
            Tap(host, "login.svg");
            Tap(host, "signup");

            // With every field empty the name is the first check to fail.
            Assert.Contains("Please enter  name", Tap(host, "REGISTER"));
            Tap(host, "OK");
            // Each later step fixes only the field that failed last: this fill has an e-mail with
            // no domain ending and passwords that differ, and the e-mail message comes first.
            Fill(host, "Sara Ali", taken, "Secret1!", "Secret2!", "0501234567", "sara@example", "Dubai", "Street 1");
            Assert.Contains("Please enter valid email", Tap(host, "REGISTER"));
            Tap(host, "OK");
            // A null leaves its field as it is, which is why the passwords still differ at the
            // next tap.
            Fill(host, null, null, null, null, null, "sara@example.info");
            Assert.Contains("do not match", Tap(host, "REGISTER"));
            Tap(host, "OK");
            Fill(host, null, null, null, "Secret1!");
            // All form checks now pass, so the request reaches the server, which refuses the taken
            // user name.
            Tap(host, "REGISTER");

            // The null-conditional makes a missing alert fail the assertion instead of throwing.
            Assert.Contains("The user name " + taken + " is already taken.", host.Alert?.Message);
            Assert.IsType<Views.en.registerpage>(host.TopPage);
            Assert.Single(Store.Users, u => u.UserName == taken);
        }

        [Theory]
        [InlineData("en")]
        [InlineData("ar")]
        public void LoginOpensMyAccountAndLogoutForgetsTheToken(string lang)
        {
            using var host = StartIn(lang);
            var name = Registered();

            var screen = LogIn(host, lang, name, "Secret1!");

            Assert.Equal(lang == "en" ? typeof(Views.en.workspace) : typeof(Views.ar.workspace), host.TopPage.GetType());
            Assert.Contains("Mona Saleh", screen);
            Assert.Contains(name + "@example.com", screen);
            // The token the app saved locally must be one the server issued.
            Assert.Contains(new dbconnection().GetToken().access_token, Store.Tokens.Keys);

            Tap(host, lang == "en" ? "Logout" : "تسجيل الخروج");

            var login = lang == "en" ? typeof(Views.en.loginpage) : typeof(Views.ar.loginpage);
            Assert.Equal(login, host.TopPage.GetType());
            Assert.Null(new dbconnection().GetToken());
            // After logout, back must not return to My account.
            host.Run("back");
            Assert.Equal(login, host.TopPage.GetType());
            Assert.Null(host.Alert);
            Assert.Empty(host.Errors);
        }

        [Fact]
        public void WrongPasswordShowsInvalidLogin()
        {
            using var host = StartIn("en");
            var name = Registered();

            var screen = LogIn(host, "en", name, "Wrong1!");

            Assert.IsType<Views.en.loginpage>(host.TopPage);
            Assert.Contains("Invalid Login", screen);
            Assert.Null(new dbconnection().GetToken());
        }

        [Fact]
        public void ForgotPasswordSendsForAKnownEmailAndShowsTheServerMessageForAnUnknownOne()
        {
            using var host = StartIn("en");
            var name = Registered();
            Tap(host, "login.svg");
            Tap(host, "Forgot your password ?");

            // No domain ending is caught by the app itself; the ".com" and ".info" addresses are
            // well formed, reach the server and show its message.
            Fill(host, "nobody@example");
            Assert.Contains("Please enter valid email", Tap(host, "update_button"));
            Tap(host, "OK");
            Fill(host, "nobody@example.com");
            Tap(host, "update_button");
            Assert.Equal("No account is registered with this e-mail.", host.Alert?.Message);
            // "ok" dismisses the alert through the host rather than by tapping a labelled button.
            host.Run("ok");
            Fill(host, "nobody@example.info");
            Tap(host, "update_button");
            Assert.Equal("No account is registered with this e-mail.", host.Alert?.Message);
            host.Run("ok");
            Fill(host, name + "@example.com");

            Assert.Contains("Reset Password link has been successfully sent", Tap(host, "update_button"));
            Assert.Single(Store.ResetRequests, r => r.Email == name + "@example.com");
        }

        [Theory]
        [InlineData("en")]
        [InlineData("ar")]
        public void MyAccountEditsTheProfileAndChangesThePassword(string lang)
        {
            using var host = StartIn(lang);
            var name = Registered();
            LogIn(host, lang, name, "Secret1!");

            Tap(host, lang == "en" ? "Edit Profile" : "تعديل الحساب");
            // The returned screen still shows the loaded street, so the form was filled from the
            // server before the city (fourth field) is changed.
            Assert.Contains("Street 1", Fill(host, null, null, null, "Ajman"));
            var screen = Tap(host, lang == "en" ? "UPDATE" : "تحديث");
            Assert.Contains("Ajman", screen);
            Assert.Equal("Ajman", Store.Users.Single(u => u.UserName == name).city);

            Tap(host, lang == "en" ? "Change Password" : "تغيير كلمة المرور");
            Fill(host, "Secret2!", "Secret3!");
            Assert.Contains("Please check the passwords", Tap(host, lang == "en" ? "update_button" : "تحديث"));
            Tap(host, lang == "en" ? "OK" : "موافق");
            // Only the confirmation changes, now matching the new password.
            Fill(host, null, "Secret2!");
            Tap(host, lang == "en" ? "update_button" : "تحديث");
            // The same English page type is expected for both languages.
            Assert.IsType<Views.en.passwordchangemessage>(host.TopPage);
            Assert.Equal("Secret2!", Store.Users.Single(u => u.UserName == name).Password);

            // Its login button opens My account again, which logs in with the stored (new) password.
            screen = Tap(host, "login_button");
            Assert.Equal(lang == "en" ? typeof(Views.en.workspace) : typeof(Views.ar.workspace), host.TopPage.GetType());
            Assert.Contains("Ajman", screen);
            Assert.Null(host.Alert);
            Assert.Empty(host.Errors);
        }

        // A stored login without its password (not remembered) sends Edit Profile to the login page, with no error.
        [Fact]
        public void EditProfileWithoutAStoredPasswordOpensLogin()
        {
            using var host = StartIn("en");
            LogIn(host, "en", Registered(), "Secret1!");
            var db = new dbconnection();
            var row = db.GetToken();
            // A blank stored password stands for a login that was not remembered.
            row.password = "";
            db.update(row);

            Tap(host, "Edit Profile");

            Assert.IsType<Views.en.loginpage>(host.TopPage);
            Assert.Null(host.Alert);
            Assert.Empty(host.Errors);
        }

        // Edit profile, when the server cannot be reached, shows the error with no loader left over it.
        [Theory]
        [InlineData("en", "Edit Profile", "... Loading")]
        [InlineData("ar", "تعديل الحساب", "... تحميل البيانات")]
        public void EditProfileThatCannotBeLoadedShowsTheErrorWithoutTheLoader(string lang, string item, string loader)
        {
            using var host = StartIn(lang);
            LogIn(host, lang, Registered(), "Secret1!");
            // Points every later call at a loopback port where nothing is expected to listen, so
            // loading the profile fails.
            restservice.URI = "http://127.0.0.1:1/";
            Tap(host, item);
            Assert.Equal($"DrasaVel.Views.{lang}.editprofile", host.TopPage.GetType().FullName);
            Assert.NotNull(host.Alert);
            // Dismissing the alert must leave a screen without the loading text.
            Assert.DoesNotContain(loader, host.Run("cancel"));
        }

        [Fact]
        public void ATokenTheServerForgotIsRenewedWithTheStoredCredentials()
        {
            using var host = StartIn("en");
            var name = Registered();
            LogIn(host, "en", name, "Secret1!");
            Tap(host, "Change Password");
            // ToList copies the keys first, since removing from a dictionary while enumerating it
            // throws.
            foreach (var token in Store.Tokens.Where(t => t.Value.UserName == name).Select(t => t.Key).ToList())
                Store.Tokens.Remove(token);

            // The change-password call now carries a token the server dropped, so it only succeeds
            // if the app logs in again with the stored name and password.
            Fill(host, "Secret2!", "Secret2!");
            Tap(host, "update_button");

            Assert.IsType<Views.en.passwordchangemessage>(host.TopPage);
            Assert.Equal("Secret2!", Store.Users.Single(u => u.UserName == name).Password);
            // The replacement token is known to the server.
            Assert.Contains(new dbconnection().GetToken().access_token, Store.Tokens.Keys);
            Assert.Null(host.Alert);
        }

        [Fact]
        public void GoogleSignInOpensEditProfileForANewUserAndMyAccountOnceComplete()
        {
            var email = NewName() + "@example.com";
            using var host = StartIn("en");
            Tap(host, "login.svg");

            // Not signed in to Google: the sign-in is cancelled and the page stays.
            Tap(host, "google_button");
            Assert.IsType<Views.en.loginpage>(host.TopPage);
            Assert.Null(host.Alert);
            Assert.Null(new dbconnection().GetToken());

            // Sets the variable for the whole process; the sign-in stub reads it at each Login
            // call.
            Environment.SetEnvironmentVariable("PHONE_GOOGLE_ACCOUNT", email);
            var screen = Tap(host, "google_button");
            Assert.IsType<Views.en.editprofile>(host.TopPage);
            Assert.Contains(email, screen);
            // The e-mail comes prefilled from Google; the second, fourth and fifth fields take the
            // phone, city and street.
            Fill(host, null, "0501234567", null, "Dubai", "Street 1");
            screen = Tap(host, "UPDATE");
            Assert.IsType<Views.en.workspace>(host.TopPage);
            Assert.Contains("You are logged in with your Google account", screen);
            // A Google account gets no Change Password item.
            Assert.DoesNotContain("Change Password", screen);

            Tap(host, "Logout");
            // With the profile already complete, a second Google sign-in goes straight to My
            // account, and the server still holds one user for that e-mail.
            Tap(host, "google_button");
            Assert.IsType<Views.en.workspace>(host.TopPage);
            Assert.Single(Store.Users, u => u.Email == email);
            Assert.Null(host.Alert);
            Assert.Empty(host.Errors);
        }
    }
}
