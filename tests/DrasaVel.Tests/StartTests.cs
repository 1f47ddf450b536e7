/*
 * Tests run a full app start through Host, with the phone's network, installed version and
 * platform set through environment variables. StartWith sets these variables before Start and
 * clears them afterwards. Each test then checks which page ends up on top and that Host recorded
 * no errors. The online test compares the home view model against the CounselServer store's data.
 * The version theory edits a version field in that store and restores it, so other tests in the
 * shared "Phone" collection see the original value.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using DrasaVel.ViewModel;
using Phone;
using Xunit;

namespace DrasaVel.Tests
{
    // The start through new App() on the phone's platform services.
    [Collection("Phone")]
    public class StartTests : FreshInstall
    {
        // Each start is a fresh install: no language stored yet.
        public StartTests(PhoneFixture fixture) : base(fixture)
        {
        }

        /// <summary>
        /// A null argument leaves that variable unset. The finally clears all three even if
        /// construction or Start throws, so no setting carries into another test's start.
        /// </summary>
        static Host StartWith(string network, string version, string platform = null)
        {
            Environment.SetEnvironmentVariable("PHONE_NETWORK", network);
            Environment.SetEnvironmentVariable("PHONE_VERSION", version);
            Environment.SetEnvironmentVariable("PHONE_PLATFORM", platform);
            try
            {
                var host = new Host();
                host.Start();
                return host;
            }
            finally
            {
                Environment.SetEnvironmentVariable("PHONE_NETWORK", null);
                Environment.SetEnvironmentVariable("PHONE_VERSION", null);
                Environment.SetEnvironmentVariable("PHONE_PLATFORM", null);
            }
        }

        [Fact]
        public void OnlineStartOpensHomeWithServicesAndNewsFromTheServer()
        {
            using var host = StartWith(null, null);

            var page = host.TopPage;
            Assert.IsType<DrasaVel.Views.en.TabPages.HomeView>(page);
            // BindingContext is read through Host.Ui.Invoke, so the read happens on the UI side.
            var vm = Assert.IsType<HomeTabViewModel>(Host.Ui.Invoke(() => page.BindingContext));
            var data = CounselServer.Server.StoreOf(fixture.Server).Data;
            // Expected latest services are the ids in descending order, cut to latest_count; ids 1
            // to 5 with latest_count 3 give 5, 4, 3, compared in that order.
            var latest = data["services"].AsArray().Select(s => (int)s["id"]).OrderByDescending(id => id).Take((int)data["latest_count"]);
            Assert.Equal(latest, vm.latestservicesList.Select(s => s.id));
            var featured = data["news"].AsArray().Where(n => (bool)n["is_featured"]).Select(n => (int)n["id"]).OrderBy(id => id);
            // Both sides are sorted, so only the set of featured ids matters, not their order in
            // the list.
            Assert.Equal(featured, vm.newslist.CategoryModel.ItemList.Select(n => n.id).OrderBy(id => id));
            var newest = data["services"].AsArray().OrderByDescending(s => (int)s["id"]).First();
            // The highest-id service's English name must appear in the rendered screen text.
            Assert.Contains(newest["product_name_en"].ToString(), host.Screen());
            Assert.Empty(host.Errors);
        }

        [Fact]
        public void OfflineStartOpensNetworkErrorPage()
        {
            using var host = StartWith("none", null);

            Assert.IsType<DrasaVel.Views.en.networkerror>(host.TopPage);
            Assert.Empty(host.Errors);
        }

        [Fact]
        public void OlderVersionStartOpensUpdatePage()
        {
            // Installed 0.9 must be older than the store's version for the update page to open.
            using var host = StartWith(null, "0.9");

            Assert.IsType<DrasaVel.Views.en.versionupdate>(host.TopPage);
            Assert.Empty(host.Errors);
        }

        // The server's version against the installed one, part by part: none given opens home, 1.10 is newer
        // than 1.9, and a three-part version is read too; on Android and on iOS.
        [Theory]
        [InlineData("Android", "", "1.9", typeof(DrasaVel.Views.en.TabPages.HomeView))]
        [InlineData("Android", "1.10", "1.9", typeof(DrasaVel.Views.en.versionupdate))]
        [InlineData("iOS", "", "1.9", typeof(DrasaVel.Views.en.TabPages.HomeView))]
        [InlineData("iOS", "1.2.1", "1.2", typeof(DrasaVel.Views.en.versionupdate))]
        public void ServerVersionIsComparedPartByPart(string platform, string latest, string installed, Type page)
        {
            var versions = CounselServer.Server.StoreOf(fixture.Server).Data["versions"];
            // iOS reads ios_version, and any other platform reads latestversion.
            var field = platform == "iOS" ? "ios_version" : "latestversion";
            var before = (string)versions[field];
            versions[field] = latest;
            try
            {
                using var host = StartWith(null, installed, platform);

                Assert.IsType(page, host.TopPage);
                Assert.Empty(host.Errors);
            }
            finally
            {
                // Restores the value even when an assertion fails, because the store outlives this
                // test.
                versions[field] = before;
            }
        }
    }
}
