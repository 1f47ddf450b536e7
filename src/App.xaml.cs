/*
 * Picks the app's first page at startup from the network state, a server version check and a
 * stored language choice. The constructor registers the Syncfusion license, loads the XAML and
 * turns on the experimental view flags, then reads the installed version and the platform. Android
 * calls restservice.ValidateAppVersion and uses latestversion and playstore_link; every other
 * platform calls ValidateAppVersionforios and uses ios_version and applestore_link. A newer server
 * version opens a mandatory or optional update page. Otherwise dbconnection supplies the saved
 * language, which sets the static AppCurrentLanguage and picks HomeView or homepage, and the
 * lifecycle overrides do nothing.
 */
using DrasaVel.Data;
using DrasaVel.Helpers;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.Views.ar;
using DrasaVel.Views.en.TabPages;
using Syncfusion.Licensing;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel
{
    public partial class App : Application
    {
        /// <summary>
        /// Static, so the language chosen at startup can be read app-wide through
        /// App.AppCurrentLanguage. It is assigned only just before a home page is built, and is not
        /// set on the update, network error or null-response paths.
        /// </summary>
        public static AppLanguage AppCurrentLanguage { set; get; }
        public App()

        {
            // Registered first, before InitializeComponent or any page is created, so no
            // Syncfusion control is built before its license is in place.
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            InitializeComponent();
            // The flags are set before any page is assigned to MainPage, so pages that use
            // CarouselView and IndicatorView find them enabled.
            Xamarin.Forms.Device.SetFlags(new string[] { "CarouselView_Experimental", "IndicatorView_Experimental" });
            // Only NetworkAccess.Internet counts as online. ConstrainedInternet, Local, None and
            // Unknown all lead to the network error page on either platform branch.
            var networkAccess = Connectivity.NetworkAccess;
            var platform = DeviceInfo.Platform;
            // The installed build's version string is the baseline in the comparisons below, and
            // also the fallback when the server gives no version.
            string Version = VersionTracking.CurrentVersion;
            // The platform's string form must equal "Android" exactly, and any other platform, iOS
            // or not, takes the second branch with the iOS fields.
            if (Convert.ToString(platform) == "Android")
            {
                restservice restService = new restservice();
                if (networkAccess != NetworkAccess.Internet)
                {
                    MainPage = new NavigationPage(new Views.en.networkerror());
                }
                else
                {
                    // Example: installed "1.4", server latestversion "2.0" and is_manadtory 0 give
                    // 2.0 > 1.4, so versionupdate opens with playstore_link. With latestversion
                    // "1.4" the versions are equal, not greater, so the language lookup runs
                    // instead.
                    ApplicationViewModel vm = restService.ValidateAppVersion(Version);
                    if (vm != null)
                    {
                        var ismandatory = vm.is_manadtory;
                        // An empty or missing latestversion counts as the installed version, so
                        // the home page opens.
                        var updatedVersion = string.IsNullOrEmpty(vm.latestversion) ? Version : vm.latestversion;
                        // This is empty only when both the server value and the installed version
                        // are empty, and then no page is assigned here. Both strings must parse as
                        // System.Version, which needs at least major.minor digits, so a value such
                        // as "2" or "2.0-beta" throws from the constructor.
                        if (updatedVersion != "")
                        {
                            // Versions are compared part by part, whatever the device culture: "1.10"
                            // is newer than "1.9", and "1.2.3" is a version too.
                            if (new System.Version(updatedVersion) > new System.Version(Version))
                            {
                                // Only the value 1 makes the update mandatory, and 0 or any other
                                // number shows the optional versionupdate page. Both pages get the
                                // Play Store link from the response.
                                if (ismandatory == 1)
                                {
                                    MainPage = new NavigationPage(new Views.en.versionmandatoryupdate(vm.playstore_link));
                                }
                                else
                                {
                                    MainPage = new NavigationPage(new Views.en.versionupdate(vm.playstore_link));
                                }
                            }
                            else
                            {
                                // The local database decides the language. GetlangCount is checked
                                // first, so GetData is read only when a stored row exists.
                                dbconnection conn = new dbconnection();
                                Language Lang = new Language();
                                if (Lang != null)
                                {
                                    if (conn.GetlangCount() > 0)
                                    {
                                        Lang = conn.GetData();
                                        if (Lang != null)
                                        {
                                            // Only the exact lowercase "en" selects English and
                                            // HomeView, and any other stored value, including
                                            // null, selects Arabic and homepage.
                                            if (Lang.lang == "en")
                                            {
                                                AppCurrentLanguage = AppLanguage.English;
                                                MainPage = new NavigationPage(new HomeView());
                                            }
                                            else
                                            {
                                                AppCurrentLanguage = AppLanguage.Arabic;
                                                MainPage = new NavigationPage(new homepage());
                                            }
                                        }
                                        else
                                        {
                                            // A positive count but no row from GetData falls back
                                            // to English and HomeView.
                                            AppCurrentLanguage = AppLanguage.English;
                                            if (AppCurrentLanguage == AppLanguage.English)
                                            {
                                                MainPage = new NavigationPage(new HomeView());
                                            }
                                            else
                                            {
                                                MainPage = new NavigationPage(new homepage());
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // No stored language, as on a first launch, means English
                                        // and HomeView.
                                        AppCurrentLanguage = AppLanguage.English;
                                        if (AppCurrentLanguage == AppLanguage.English)
                                        {
                                            MainPage = new NavigationPage(new HomeView());
                                        }
                                        else
                                        {
                                            MainPage = new NavigationPage(new homepage());
                                        }
                                    }
                                }
                                else
                                {
                                    AppCurrentLanguage = AppLanguage.English;
                                    if (AppCurrentLanguage == AppLanguage.English)
                                    {
                                        MainPage = new NavigationPage(new HomeView());
                                    }
                                    else
                                    {
                                        MainPage = new NavigationPage(new homepage());
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // When the version service returns null, the optional update page opens
                        // with "/" as its link instead of the home page.
                        MainPage = new NavigationPage(new Views.en.versionupdate("/"));
                    }

                }
            }
            else
            {
                // Same flow as the Android branch, but with the iOS validation call and the
                // ios_version and applestore_link fields.
                restservice restService = new restservice();
                if (networkAccess != NetworkAccess.Internet)
                {
                    MainPage = new NavigationPage(new Views.en.networkerror());
                }
                else
                {
                    // The reply's ios_version is what gets compared here, not latestversion, so
                    // the two platforms can be moved to a new version separately.
                    ApplicationViewModel vm = restService.ValidateAppVersionforios(Version);
                    if (vm != null)
                    {
                        var ismandatory = vm.is_manadtory;
                        // An empty or missing ios_version counts as the installed version, as in
                        // the Android branch.
                        var updatedVersion = string.IsNullOrEmpty(vm.ios_version) ? Version : vm.ios_version;
                        if (updatedVersion != "")
                        {
                            // The same comparison part by part as in the Android branch.
                            if (new System.Version(updatedVersion) > new System.Version(Version))
                            {
                                // Same rule as on Android: 1 means mandatory, and the App Store
                                // link goes to either update page.
                                if (ismandatory == 1)
                                {
                                    MainPage = new NavigationPage(new Views.en.versionmandatoryupdate(vm.applestore_link));
                                }
                                else
                                {
                                    MainPage = new NavigationPage(new Views.en.versionupdate(vm.applestore_link));
                                }
                            }
                            else
                            {
                                dbconnection conn = new dbconnection();
                                Language Lang = new Language();
                                if (Lang != null)
                                {
                                    if (conn.GetlangCount() > 0)
                                    {
                                        Lang = conn.GetData();
                                        if (Lang != null)
                                        {
                                            // Same language mapping as on Android: "en" gives
                                            // English and HomeView, anything else gives Arabic and
                                            // homepage.
                                            if (Lang.lang == "en")
                                            {
                                                AppCurrentLanguage = AppLanguage.English;
                                                MainPage = new NavigationPage(new HomeView());
                                            }
                                            else
                                            {
                                                AppCurrentLanguage = AppLanguage.Arabic;
                                                MainPage = new NavigationPage(new homepage());
                                            }
                                        }
                                        else
                                        {
                                            AppCurrentLanguage = AppLanguage.English;
                                            if (AppCurrentLanguage == AppLanguage.English)
                                            {
                                                MainPage = new NavigationPage(new HomeView());
                                            }
                                            else
                                            {
                                                MainPage = new NavigationPage(new homepage());
                                            }
                                        }
                                    }
                                    else
                                    {
                                        AppCurrentLanguage = AppLanguage.English;
                                        if (AppCurrentLanguage == AppLanguage.English)
                                        {
                                            MainPage = new NavigationPage(new HomeView());
                                        }
                                        else
                                        {
                                            MainPage = new NavigationPage(new homepage());
                                        }
                                    }
                                }
                                else
                                {
                                    AppCurrentLanguage = AppLanguage.English;
                                    if (AppCurrentLanguage == AppLanguage.English)
                                    {
                                        MainPage = new NavigationPage(new HomeView());
                                    }
                                    else
                                    {
                                        MainPage = new NavigationPage(new homepage());
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A null response takes the same fallback as on Android.
                        MainPage = new NavigationPage(new Views.en.versionupdate("/"));
                    }

                }
            }
        }

        /// <summary>
        /// No work is done on start, sleep or resume, so network and version are checked only once,
        /// when App is constructed, and not again when the app comes back to the foreground.
        /// </summary>
        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
