/*
 * Base view model shared by the app's pages. It raises property-change notifications, wraps the
 * Acr.UserDialogs loading overlay, and exposes navigation commands for the header icons. The
 * language commands save the chosen code through dbconnection and set App.AppCurrentLanguage. They
 * then replace the whole MainPage with a new NavigationPage rooted at that language's home page.
 * The other commands push pages onto the current MainPage's stack and pick the English or Arabic
 * view from App.AppCurrentLanguage, so that value must be set before they run. Every read of a
 * command property builds a new Command.
 */
using System;
using Xamarin.Forms;
using System.Windows.Input;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Acr.UserDialogs;
using DrasaVel.Helpers;


namespace DrasaVel.ViewModel
{
    public class parentviewmodel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public bool IsNotConnected { get; set; }
        /// <summary>
        /// Every derived view model starts with "RightToLeft", and nothing in these classes changes
        /// it when English is chosen.
        /// </summary>
        public string AppDirection { get; set; }
        public parentviewmodel()
        {
            AppDirection = "RightToLeft";
        }
        /// <summary>
        /// CallerMemberName fills propertyName with the calling member's name, so a setter can call
        /// this with no argument. The event fires only when a handler is attached.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Shows the modal overlay with the text "Loading.."; each call needs a matching
        /// HideLoader, as LoadData in derived classes does after its delay.
        /// </summary>
        public void ShowLoader()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Loading..", null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void HideLoader()
        {
            try
            {
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Saves "en" as the stored language and switches the static app language. It then makes a
        /// new NavigationPage around the English HomeView the root page, which drops the previous
        /// back stack.
        /// </summary>
        public ICommand EnglishCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        DrasaVel.Data.dbconnection db = new DrasaVel.Data.dbconnection();
                        DrasaVel.Models.ecommerce.Language language = new DrasaVel.Models.ecommerce.Language();
                        if (language != null)
                        {
                            language.lang = "en";
                            db.AddorupdateLanguage(language);

                        }
                        App.AppCurrentLanguage = AppLanguage.English;
                        Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new DrasaVel.Views.en.TabPages.HomeView());
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                });
            }
        }
        /// <summary>
        /// Routes the login icon by the stored session. When the settings table has rows and the
        /// token from GetToken has a non-empty access_token, it opens the workspace page. With no
        /// rows or an empty token, it opens the login page. For example, GetCount() returning 2
        /// with access_token "" pushes the login page for the current language.
        /// </summary>
        public ICommand LoginIconCommand
        {
            get
            {

                return new Command(() =>
                {
                    try
                    {




                        DrasaVel.Data.dbconnection db = new DrasaVel.Data.dbconnection();
                        DrasaVel.Models.ecommerce.settings tokenModel = new DrasaVel.Models.ecommerce.settings();


                        if (tokenModel != null)
                        {
                            // The count is checked first, so GetToken runs only when at least one
                            // settings row exists.
                            if (db.GetCount() > 0)
                            {
                                tokenModel = db.GetToken();

                                if (tokenModel.access_token == null || tokenModel.access_token == "")
                                {
                                    if (App.AppCurrentLanguage == AppLanguage.English)
                                    {
                                        Application.Current.MainPage.Navigation.PushAsync(new Views.en.loginpage());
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
                                    Application.Current.MainPage.Navigation.PushAsync(new Views.en.loginpage());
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
                                Application.Current.MainPage.Navigation.PushAsync(new Views.en.loginpage());
                            }
                            else
                            {
                                Application.Current.MainPage.Navigation.PushAsync(new Views.ar.loginpage());
                            }
                        }


                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                });
            }
        }
        /// <summary>
        /// Opens the order summary page for the current language on top of the existing stack.
        /// </summary>
        public ICommand MyOrderIconCommand
        {
            get
            {

                return new Command(() =>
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
                    catch (Exception e)
                    {
                        throw e;
                    }
                });
            }
        }
        /// <summary>
        /// Mirrors EnglishCommand: it stores "ar", sets the Arabic app language and replaces
        /// MainPage with a NavigationPage rooted at the Arabic homepage.
        /// </summary>
        public ICommand ArabicIconCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        DrasaVel.Data.dbconnection db = new DrasaVel.Data.dbconnection();
                        DrasaVel.Models.ecommerce.Language language = new DrasaVel.Models.ecommerce.Language();
                        if (language != null)
                        {
                            language.lang = "ar";
                            db.AddorupdateLanguage(language);

                        }
                        App.AppCurrentLanguage = AppLanguage.Arabic;
                        Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new DrasaVel.Views.ar.homepage());
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                });
            }
        }
        /// <summary>
        /// Pops the top page of the current MainPage navigation stack. The returned task is not
        /// awaited.
        /// </summary>
        public ICommand BackCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        Application.Current.MainPage.Navigation.PopAsync();
                        

                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                });
            }
        }
    }
}
