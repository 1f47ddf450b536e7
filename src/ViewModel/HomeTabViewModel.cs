/*
 * Backs the home tab of an app with English and Arabic page sets. It exposes bindable commands
 * that toggle a drawer through the IToggleDrawer service, open pages, track two login-state flags
 * and drive the colours of a three-button pager. The constructor also loads the carousel, the
 * latest services and the featured news. Every navigation command reads App.AppCurrentLanguage
 * when it runs, taking the Views.en page for English and the Views.ar page for any other value.
 * Most commands push onto the current MainPage's navigation stack, while the language switch and
 * logout replace MainPage with a new NavigationPage. List sizes are announced through
 * MessagingCenter, so subscribers must already be registered when this view model is built.
 */
using DrasaVel.Data;
using DrasaVel.Helpers;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.Views;
using DrasaVel.Views.en;
using Syncfusion.SfNavigationDrawer.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DrasaVel.ViewModel
{
    /// <summary>
    /// Inherits OnPropertyChanged, ShowLoader and HideLoader from parentviewmodel. All state is per
    /// instance, so each new instance fetches its data again and sends its messages again.
    /// </summary>
    public class HomeTabViewModel : parentviewmodel
    {
        /// <summary>
        /// The two flags are kept opposite: every place in this class that writes them sets one to
        /// true and the other to false, as a pair.
        /// </summary>
        private bool _isLoggedIn;
        private bool _isLoggedOut;

        /// <summary>
        /// These six strings only ever receive the selected or unselected colour constants from
        /// Constants. SelectPageNumber and ResetPaginationButtonColor are the only places in this
        /// class that write them.
        /// </summary>
        private string _paginationButton1BgColor;
        private string _paginationButton2BgColor;
        private string _paginationButton3BgColor;

        private string _paginationButton1TextColor;
        private string _paginationButton2TextColor;
        private string _paginationButton3TextColor;

        /// <summary>
        /// This is a plain List whose setter raises no change notification. Slides must therefore
        /// be added before a view binds to it, which the constructor does. Later Adds would not
        /// reach the view.
        /// </summary>
        private List<CarouselModel> _carouselItems;
        public List<CarouselModel> CarouselItems
        {
            get { return _carouselItems; }
            set { _carouselItems = value; }
        }


        /// <summary>
        /// Like the other five colour properties, this setter raises PropertyChanged even when the
        /// value is unchanged. One page switch therefore raises six notifications from the reset
        /// and two more for the chosen button.
        /// </summary>
        public string PaginationButton1TextColor
        {
            get
            {
                return _paginationButton1TextColor;
            }
            set
            {
                _paginationButton1TextColor = value;
                OnPropertyChanged(nameof(PaginationButton1TextColor));
            }
        }
        public string PaginationButton2TextColor
        {
            get
            {
                return _paginationButton2TextColor;
            }
            set
            {
                _paginationButton2TextColor = value;
                OnPropertyChanged(nameof(PaginationButton2TextColor));
            }
        }
        public string PaginationButton3TextColor
        {
            get
            {
                return _paginationButton3TextColor;
            }
            set
            {
                _paginationButton3TextColor = value;
                OnPropertyChanged(nameof(PaginationButton3TextColor));
            }
        }
        public string PaginationButton1BgColor
        {
            get
            {
                return _paginationButton1BgColor;
            }
            set
            {
                _paginationButton1BgColor = value;
                OnPropertyChanged(nameof(PaginationButton1BgColor));
            }
        }
        public string PaginationButton2BgColor
        {
            get
            {
                return _paginationButton2BgColor;
            }
            set
            {
                _paginationButton2BgColor = value;
                OnPropertyChanged(nameof(PaginationButton2BgColor));
            }
        }
        public string PaginationButton3BgColor
        {
            get
            {
                return _paginationButton3BgColor;
            }
            set
            {
                _paginationButton3BgColor = value;
                OnPropertyChanged(nameof(PaginationButton3BgColor));
            }
        }

        /// <summary>
        /// These auto-properties raise no change notification, so a view sees whatever they hold
        /// when it binds. newslist and latestservicesList are both assigned during construction.
        /// </summary>
        public CatalogueVM newslist { get; set; }
        public CatalogueVM fullnewslist { get; set; }
        public ObservableCollection<items> latestservicesList { get; set; }

        /// <summary>
        /// Defaults to true in the constructor. It is switched by the login and logout commands,
        /// always together with IsLoggedOut.
        /// </summary>
        public bool IsLoggedIn
        {
            get { return _isLoggedIn; }
            set
            {
                _isLoggedIn = value;
                OnPropertyChanged(nameof(IsLoggedIn));
            }
        }

        public bool IsLoggedOut
        {
            get { return _isLoggedOut; }
            set
            {
                _isLoggedOut = value;
                OnPropertyChanged(nameof(IsLoggedOut));
            }
        }
        /// <summary>
        /// Each read of a command property builds a new Command. None supplies a canExecute
        /// delegate, so every command is always enabled. This one accepts a parameter but ignores
        /// it and only toggles the drawer.
        /// </summary>
        public ICommand ServiceOrderButtonCommand
        {
            get
            {
                return new Command<object>((obj) =>
                {
                    try
                    {
                        // DependencyService.Get returns null when the platform has no
                        // IToggleDrawer implementation registered, and the call then throws inside
                        // this try.
                        DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }

        /// <summary>
        /// Performs the same action as HomeCommand and ServiceOrderButtonCommand; only the
        /// parameterless Command form differs from the latter.
        /// </summary>
        public ICommand MenuCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Switches the app to Arabic in three ordered steps: it stores "ar" through dbconnection,
        /// sets the in-memory language, and then rebuilds the root page.
        /// </summary>
        public ICommand ArabicCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        dbconnection db = new dbconnection();
                        Language language = new Language();
                        if (language != null)
                        {
                            language.lang = "ar";
                            // AddorupdateLanguage receives a Language object whose only value set
                            // here is lang.
                            db.AddorupdateLanguage(language);
                        }
                        // Set before the Arabic homepage is constructed, so any code that reads
                        // App.AppCurrentLanguage while that page is built sees Arabic.
                        App.AppCurrentLanguage = AppLanguage.Arabic;
                        // Assigning MainPage discards the whole existing navigation stack. The
                        // Arabic homepage becomes the root of a fresh NavigationPage, so Back
                        // cannot return to the earlier pages.
                        Application.Current.MainPage = new NavigationPage(new Views.ar.homepage());
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Does not navigate anywhere; it only toggles the drawer, exactly like MenuCommand.
        /// </summary>
        public ICommand HomeCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Shows the pattern shared by the drawer menu commands that follow: toggle the drawer,
        /// then push the page matching App.AppCurrentLanguage. Any language value other than
        /// English opens the Views.ar page.
        /// </summary>
        public ICommand AboutUsCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            // PushAsync is not awaited, so the command returns as soon as the push
                            // has started rather than when the page appears.
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.aboutus());
                        }
                        else
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.aboutus());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Binding paths are case-sensitive, so XAML must refer to this command by its lowercase
        /// name.
        /// </summary>
        public ICommand aboutapp
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.aboutapp());
                        }
                        else
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.aboutapp());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }

        /// <summary>
        /// Opens the allservices page in the current language after toggling the drawer.
        /// </summary>
        public ICommand ServicesCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.allservices());
                        }
                        else
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.allservices());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }

        /// <summary>
        /// Opens the allnews page in the current language after toggling the drawer.
        /// </summary>
        public ICommand LegalNewsCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.allnews());
                        }
                        else
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.allnews());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        public ICommand ContactUsCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            // Passes animated true explicitly. The one-argument PushAsync overload
                            // used by the other commands also animates, so the transitions look
                            // the same.
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.contactus(), true);
                        }
                        else
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.contactus(), true);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Opens the support page in the current language after toggling the drawer.
        /// </summary>
        public ICommand SupportCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.support());
                        }
                        else
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.support());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Toggles the drawer once before the language branch. The result is the same as the
        /// commands that toggle inside each branch.
        /// </summary>
        public ICommand HelpCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.help());
                        }
                        else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.help());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Opens the privacy policy page in the current language after toggling the drawer.
        /// </summary>
        public ICommand PrivacyPolicyCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.privacypolicy());
                        }
                        else
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.privacypolicy());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Opens the terms page in the current language after toggling the drawer.
        /// </summary>
        public ICommand TermsConditionsCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.termsandconditions());
                        }
                        else
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.termsandconditions());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        public ICommand LoginButtonCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        // The flags flip to logged-in as soon as the login page is opened, before
                        // anything is entered on that page.
                        IsLoggedIn = true;
                        IsLoggedOut = false;
                        DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new loginpage());
                        }
                        else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.loginpage());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Deletes every stored setting, including the saved token, before showing the home page.
        /// The home page replaces the current stack, so back does not return to the logged-in pages.
        /// </summary>
        public ICommand LogoutButtonCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        // Settings are deleted before MainPage is replaced, so the deletion has
                        // finished by the time the new root page is constructed.
                        dbconnection dbcon = new dbconnection();
                        dbcon.DeleteAllSettings();
                        // These flags change only on this instance; the page created below is a
                        // new object.
                        IsLoggedIn = false;
                        IsLoggedOut = true;
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            // English returns to TabPages.HomeView and any other language to
                            // Views.ar.homepage. Either page becomes the root of a new stack.
                            Application.Current.MainPage = new NavigationPage(new Views.en.TabPages.HomeView());
                        }
                        else
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage = new NavigationPage(new Views.ar.homepage());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Opens the workspace page directly, without the token check that LoginCommand performs.
        /// </summary>
        public ICommand MyAccountCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.workspace());
                        }
                        else
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.workspace());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Opens the register page in the current language after toggling the drawer.
        /// </summary>
        public ICommand SignUpButtonCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new registerpage());
                        }
                        else
                        {
                            DependencyService.Get<IToggleDrawer>().ToggleDrawer();
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.registerpage());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Pushes a new home page on top of the current stack instead of replacing MainPage, and
        /// leaves the drawer untouched. Each tap therefore adds one more page to the stack.
        /// </summary>
        public ICommand HomeTabIconCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {                            
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.TabPages.HomeView());
                        }
                        else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.homepage());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Chooses between the login page and the workspace from the stored token. No stored rows,
        /// or a token that is null or empty, opens the login page; a non-empty token opens the
        /// workspace. For example, GetCount() returning 1 with access_token "abc" opens the
        /// workspace, and GetCount() returning 0 opens login without calling GetToken.
        /// </summary>
        public ICommand LoginCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        dbconnection dbcon = new dbconnection();
                        settings settings = new settings();
                        if (settings != null)
                        {
                            // GetToken is called only when GetCount reports at least one stored
                            // row.
                            if (dbcon.GetCount()>0)
                            {
                                settings = dbcon.GetToken();
                                // Only null and the empty string count as missing, so a token made
                                // only of whitespace still opens the workspace.
                                if (settings.access_token == null || settings.access_token == "")
                                {
                                    if (App.AppCurrentLanguage == AppLanguage.English)
                                    {
                                        Application.Current.MainPage.Navigation.PushAsync(new loginpage());
                                    }
                                    else
                                    {
                                        Application.Current.MainPage.Navigation.PushAsync(new Views.ar.loginpage());
                                    }
                                }
                                else
                                {
                                    if (App.AppCurrentLanguage == AppLanguage.English)
                                    {
                                        Application.Current.MainPage.Navigation.PushAsync(new Views.en.workspace());
                                    }
                                    else
                                    {
                                        Application.Current.MainPage.Navigation.PushAsync(new Views.ar.workspace());
                                    }
                                }
                            }
                            else
                            {
                                if (App.AppCurrentLanguage == AppLanguage.English)
                                {
                                    Application.Current.MainPage.Navigation.PushAsync(new loginpage());
                                }
                                else
                                {
                                    Application.Current.MainPage.Navigation.PushAsync(new Views.ar.loginpage());
                                }
                            }
                        }
                        else
                        {
                            if (App.AppCurrentLanguage == AppLanguage.English)
                            {
                                Application.Current.MainPage.Navigation.PushAsync(new loginpage());
                            }
                            else
                            {
                                Application.Current.MainPage.Navigation.PushAsync(new Views.ar.loginpage());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Unlike the menu commands, it does not toggle the drawer. It does the same thing as
        /// OrderNowButtonCommand, except that it takes no parameter.
        /// </summary>
        public ICommand MyOrderCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            // English opens TabPages.OrderSummaryPage, and any other language
                            // opens the lowercase Views.ar.ordersummarypage.
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.TabPages.OrderSummaryPage());
                        }
                        else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.ordersummarypage());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Opens the order summary in the current language. The command parameter is ignored.
        /// </summary>
        public ICommand OrderNowButtonCommand
        {
            get
            {
                return new Command<object>((obj) =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.TabPages.OrderSummaryPage());
                        }
                        else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.ordersummarypage());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }




        /// <summary>
        /// A public field, so changes to it raise no PropertyChanged. It is 0 until the constructor
        /// calls SelectPageNumber(1). After that it stays in the range 1 to 3, because
        /// SelectPageNumber stores only those values.
        /// </summary>
        public int SelectedPageNumber = 0;



        /// <summary>
        /// Jumps to page 1 and behaves the same as PaginationPage1Command.
        /// </summary>
        public ICommand PaginationLeftLastCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        SelectPageNumber(1);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }

        /// <summary>
        /// Moves back one page: from 3 it goes to 2. On page 1 the guard stops it, so the pager
        /// does not wrap to page 3.
        /// </summary>
        public ICommand PaginationLeftCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        // If the field has been set outside 1 to 3 from elsewhere, the computed
                        // number matches no case in SelectPageNumber and nothing changes; for
                        // example, 5 gives 4, which is ignored.
                        if (SelectedPageNumber > 1)
                        {
                            SelectPageNumber(SelectedPageNumber - 1);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }

        /// <summary>
        /// Jumps to page 3, the last of the three buttons.
        /// </summary>
        public ICommand PaginationRightLastCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        SelectPageNumber(3);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }

        /// <summary>
        /// Moves forward one page: from 2 it goes to 3. On page 3 the guard stops it, and it does
        /// not wrap to page 1.
        /// </summary>
        public ICommand PaginationRightCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (SelectedPageNumber < 3)
                        {
                            SelectPageNumber(SelectedPageNumber + 1);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }

        /// <summary>
        /// Each numbered page command only recolours the buttons and stores the number; nothing in
        /// this class reloads list content when the page changes.
        /// </summary>
        public ICommand PaginationPage1Command
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {                        
                        SelectPageNumber(1);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }

        public ICommand PaginationPage2Command
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        SelectPageNumber(2);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }

        public ICommand PaginationPage3Command
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        SelectPageNumber(3);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }



        /// <summary>
        /// The order of steps matters. The carousel list is created before it is filled, and the
        /// data loads run before the pager is set. The tab message is sent last, after everything
        /// else has been set up.
        /// </summary>
        public HomeTabViewModel()
        {
            try
            {
                // A new instance starts in the logged-in state until a login or logout command
                // changes it.
                IsLoggedIn = true;
                IsLoggedOut = false;

                // The list must exist before LoadCarouselData adds to it, because that method
                // calls Add and does not create the list.
                CarouselItems = new List<CarouselModel>();
                // Loads synchronously, and its height message has been sent before this line
                // returns.
                LoadServicesListData();
                // LoadLegalNewsListData is async void. It runs up to its Task.Delay await before
                // control comes back here, so newslist is already set and parsed at this point.
                // Hiding the loader and sending the height message happen later. Any exception it
                // raises goes to the synchronization context, not to this try block.
                LoadLegalNewsListData();                
                // SelectPageNumber(1) resets the buttons again before highlighting, so page 1 ends
                // up highlighted and the other two unselected.
                ResetPaginationButtonColor();
                SelectPageNumber(1);

                LoadCarouselData();
                // Sends the string "0" for English and "1" for any other language as the sender of
                // a ChangeSelectedTab message. Subscribers registered for string senders receive
                // that value.
                if (App.AppCurrentLanguage == AppLanguage.English)
                {
                    MessagingCenter.Send("0", "ChangeSelectedTab");
                }
                else
                {
                    MessagingCenter.Send("1", "ChangeSelectedTab");
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Adds three slide images chosen by language; the Arabic branch uses the resource names
        /// with the -ar-01 suffix. Calling the method again appends three more slides instead of
        /// replacing the existing ones.
        /// </summary>
        private void LoadCarouselData()
        {            
            try
            {
                if (App.AppCurrentLanguage == AppLanguage.English)
                {
                    CarouselItems.Add(new CarouselModel("resource://DrasaVel.SvgImages.slide1.svg"));
                    CarouselItems.Add(new CarouselModel("resource://DrasaVel.SvgImages.slide2.svg"));
                    CarouselItems.Add(new CarouselModel("resource://DrasaVel.SvgImages.slide3.svg"));
                }
                else
                {
                    CarouselItems.Add(new CarouselModel("resource://DrasaVel.SvgImages.slide1-ar-01.svg"));
                    CarouselItems.Add(new CarouselModel("resource://DrasaVel.SvgImages.slide2-ar-01.svg"));
                    CarouselItems.Add(new CarouselModel("resource://DrasaVel.SvgImages.slide3-ar-01.svg"));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Resets all three buttons and then highlights only the chosen one, so exactly one button
        /// is highlighted afterwards. A number other than 1, 2 or 3 matches no case and leaves the
        /// colours and SelectedPageNumber unchanged. Example: calling it with 2 while on page 1
        /// sets all six colours to unselected, then sets button 2's background and text to the
        /// selected values, and stores 2.
        /// </summary>
        private void SelectPageNumber(int num)
        {
            try
            {
                switch (num)
                {
                    case 1:
                        ResetPaginationButtonColor();
                        PaginationButton1BgColor = Constants.PaginationSelectedButtonBgColor;
                        PaginationButton1TextColor = Constants.PaginationSelectedButtonTextColor;
                        SelectedPageNumber = 1;
                        break;

                    case 2:
                        ResetPaginationButtonColor();
                        PaginationButton2BgColor = Constants.PaginationSelectedButtonBgColor;
                        PaginationButton2TextColor = Constants.PaginationSelectedButtonTextColor;
                        SelectedPageNumber = 2;
                        break;

                    case 3:
                        ResetPaginationButtonColor();
                        PaginationButton3BgColor = Constants.PaginationSelectedButtonBgColor;
                        PaginationButton3TextColor = Constants.PaginationSelectedButtonTextColor;
                        SelectedPageNumber = 3;
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sets all six colour properties to their unselected values, raising PropertyChanged for
        /// each one. On its own it leaves no button highlighted and does not change
        /// SelectedPageNumber.
        /// </summary>
        private void ResetPaginationButtonColor()
        {
            try
            {
                PaginationButton1BgColor = Constants.PaginationUnselectedButtonBgColor;
                PaginationButton2BgColor = Constants.PaginationUnselectedButtonBgColor;
                PaginationButton3BgColor = Constants.PaginationUnselectedButtonBgColor;

                PaginationButton1TextColor = Constants.PaginationUnSelectedButtonTextColor;
                PaginationButton2TextColor = Constants.PaginationUnSelectedButtonTextColor;
                PaginationButton3TextColor = Constants.PaginationUnSelectedButtonTextColor;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fetches the featured news, derives the date fields for each item, and then hides the
        /// loader and announces the item count after a 500 ms delay.
        /// </summary>
        public async void LoadLegalNewsListData()
        {
            try
            {
                restservice restService = new restservice();
                // The loader is shown before the fetch and hidden only in the delayed continuation
                // below, so it stays visible for at least 500 ms after processing ends.
                ShowLoader();
                // GetAllFeauturedNews is called synchronously, so this thread waits until it
                // returns. newslist and its CategoryModel must be non-null for the check that
                // follows.
                newslist = restService.GetAllFeauturedNews();
                // Items are processed only when ItemList is non-null and contains at least one
                // item; otherwise the fetched list is kept as it is.
                if (newslist.CategoryModel.ItemList != null && newslist.CategoryModel.ItemList != null && newslist.CategoryModel.ItemList.Count > 0)
                {
                    for (int i = 0; i < newslist.CategoryModel.ItemList.Count; i++)
                    {
                        if (newslist.CategoryModel.ItemList[i].FieldList != null && newslist.CategoryModel.ItemList[i].FieldList.Count > 0)
                        {
                            // Each field overwrites the item's field_title, so after the loop it
                            // holds the title of the last field. With fields "Title", "Date" and
                            // "Author" it ends as "Author".
                            foreach (Catalogue_FieldTemplateModel field in newslist.CategoryModel.ItemList[i].FieldList)
                            {
                                newslist.CategoryModel.ItemList[i].field_title = field.field_title;
                                // Only a field titled exactly "Date" (case-sensitive) is parsed.
                                // Its default_value is read whatever the device culture; one that
                                // does not parse throws a FormatException that escapes the command.
                                if (field.field_title == "Date")
                                {
                                    DateTime dt = DateTime.Parse(field.default_value, CultureInfo.InvariantCulture);
                                    // The full string pads the day and month to two digits, but
                                    // the separate parts do not: a day of 5 gives "05" inside
                                    // default_fulldatestring but "5" in default_date. If an item
                                    // has several Date fields, the last one wins.
                                    newslist.CategoryModel.ItemList[i].default_fulldatestring = dt.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                                    newslist.CategoryModel.ItemList[i].default_date = Convert.ToString(dt.Day);
                                    newslist.CategoryModel.ItemList[i].default_month = Convert.ToString(dt.Month);
                                    newslist.CategoryModel.ItemList[i].default_year = Convert.ToString(dt.Year);
                                }
                            }
                        }
                    }
                }
                                
                // The ContinueWith callback may run off the UI thread, so HideLoader is marshalled
                // to the main thread. The await completes once the hide has been queued, which can
                // be before HideLoader actually runs.
                await Task.Delay(500).ContinueWith((arg) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();
                    });
                });

                // Sends the item count as a string, or "0" when ItemList is null; for example, 4
                // items send "4". Because it runs after the delay, a subscriber receives it about
                // half a second after construction.
                MessagingCenter.Send((newslist.CategoryModel.ItemList?.Count ?? 0).ToString(), "UpdateLegalNewsListHeight");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Fetches the latest items synchronously and announces their count. Unlike the news load,
        /// it shows no loader and has no delay. ListLatestItems must return a non-null collection
        /// for Count to be read.
        /// </summary>
        private void LoadServicesListData()
        {
            try
            {
                restservice restService = new restservice();

                latestservicesList = restService.ListLatestItems();
                
                // Sent during construction, so only subscribers that are already registered for
                // UpdateServicesListHeight receive the count; MessagingCenter does not store
                // messages for later subscribers.
                MessagingCenter.Send(latestservicesList.Count.ToString(), "UpdateServicesListHeight");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
