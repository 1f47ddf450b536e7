/*
 * Backs the login screen with bindable email and password fields and three navigation commands:
 * forgot password, sign up and back to home. Each command opens its page in the language the app
 * is set to. The stored token record is loaded once, when the view model is built. Every read of a
 * command property builds a new Command. Each command's action pushes a page onto the main page's
 * navigation stack and does not await it.
 */
using System;
using System.Runtime;
using System.Windows.Input;
using Xamarin.Forms;
using Syncfusion.SfNavigationDrawer.XForms;
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.Views.en;
using DrasaVel.Views.ar;
namespace DrasaVel.ViewModel
{
   public class loginviewmodel:parentviewmodel
    {
        private string email;
        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
                // Raising the change under the property's exact name keeps bindings on Email up to
                // date; Password does the same below.
                OnPropertyChanged("Email");
            }

        }
        private string password;
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
                OnPropertyChanged("Password");

            }
        }
        /// <summary>
        /// Read from the local database's GetToken once in the constructor and not refreshed
        /// afterwards.
        /// </summary>
        public settings settinginfo { get; set; }


        public ICommand ForgotPasswordCommand
        {
            get
            {
                // Forgot-password page for the current language: English uses its own page class
                // and every other language uses the Arabic one.
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.forgotpassword());
                        }
                        else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.forgotpasword());
                        }

                    }
                    catch (Exception e)
                    {
                        throw e;
                    }

                });

            }
        }

        public ICommand SignUpCommand
        {
            get
            {

                return new Command(() =>
                {
                    try
                    {

                        if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.registerpage());
                        }
                        else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.registerpage());
                        }

                    }
                    catch (Exception e)
                    {
                        throw e;
                    }

                });

            }

        }

        public ICommand BackHomeCommand
        {
            get
            {

                return new Command(() =>
                {
                    try
                    {
                        // The navigation drawer is toggled through the platform service registered
                        // for IToggleDrawer before the home page is pushed. English uses the
                        // tab-based home view and Arabic uses its own home page.
                        Xamarin.Forms.DependencyService.Get<Syncfusion.SfNavigationDrawer.XForms.IToggleDrawer>().ToggleDrawer();
                        if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.TabPages.HomeView());
                        }
                        else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.homepage());
                        }

                    }
                    catch (Exception e)
                    {
                        throw e;
                    }

                });

            }

        }
        public loginviewmodel()
        {
            try {
                dbconnection db = new dbconnection();
                
                // This is the only work the constructor does; any exception from the database read
                // is rethrown to whoever creates the view model.
                settinginfo = db.GetToken();
             
               
                
                
            }
            catch (Exception e) {
                throw e;

            }
        }

    }
}
