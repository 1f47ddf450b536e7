/*
 * Walks the English home page through its pager, side menu and language switch. It then checks
 * that the chosen language and a stored login carry over into a second host started on the same
 * data folder. The host is started directly rather than through StartIn, so no language is written
 * beforehand. Logout and the switch back to English are checked in the second host, with the local
 * database read after each switch to confirm the stored language.
 */
using System;
using System.IO;
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using Phone;
using Xunit;
using static DrasaVel.Tests.PhoneFixture;

namespace DrasaVel.Tests
{
    // The home page's side menu, its login and logout items, the pager and the language switch.
    [Collection("Phone")]
    public class HomeTests : FreshInstall
    {
        // A fresh install: the home page opens in English.
        public HomeTests(PhoneFixture fixture) : base(fixture)
        {
        }

        [Fact]
        public void MenuOpensItsPagesAndTheLanguageSwitchIsKeptForTheNextStart()
        {
            using var host = new Host();
            host.Start();
            // The binding context is read on the UI thread and must be the home view model.
            var vm = Assert.IsType<HomeTabViewModel>(Host.Ui.Invoke(() => host.TopPage.BindingContext));

            // "2" matches the pager button shown as "(2)".
            Tap(host, "2");
            Assert.Equal(2, vm.SelectedPageNumber);
            Assert.Equal(Helpers.Constants.PaginationSelectedButtonBgColor, vm.PaginationButton2BgColor);

            var menu = Tap(host, "☰");
            // Before any login the menu offers login and not logout.
            Assert.Contains("] > LOGIN", menu);
            Assert.DoesNotContain("] > LOGOUT", menu);
            Tap(host, "HELP");
            Assert.IsType<Views.en.help>(host.TopPage);
            host.Run("back");

            var name = "h" + Guid.NewGuid().ToString("N").Substring(0, 10);
            new restservice().Registration(new register { UserName = name, Email = name + "@example.com", Password = "Secret1!", ConfirmPassword = "Secret1!" }).GetAwaiter().GetResult();
            // The login is stored through the REST client directly, so the menu only reflects it
            // once a page is reopened.
            Assert.True(new restservice().Login(name, "Secret1!", true));
            Tap(host, "☰");
            Tap(host, "العربية");
            Assert.IsType<Views.ar.homepage>(host.TopPage);
            Assert.Equal("ar", new dbconnection().GetData().lang);

            // Runs under the same PHONE_DATA as the first host, so it starts from the language and
            // login stored above.
            using var next = new Host();
            next.Start();
            Assert.IsType<Views.ar.homepage>(next.TopPage);
            // The login stored earlier shows as the logout item in Arabic.
            Assert.Contains("] > تسجيل الخروج", Tap(next, "☰"));
            Tap(next, "تسجيل الخروج");
            // The logged-out home replaces the pages below it: back has nothing to return to.
            Assert.Contains("back: at the first page", next.Run("back"));
            Assert.Contains("] > تسجيل الدخول", Tap(next, "☰"));
            // Once logged out, choosing English must bring back the English tab home and store
            // "en".
            Tap(next, "English");
            Assert.IsType<Views.en.TabPages.HomeView>(next.TopPage);
            Assert.Equal("en", new dbconnection().GetData().lang);
            Assert.Empty(host.Errors);
            Assert.Empty(next.Errors);
        }
    }
}
