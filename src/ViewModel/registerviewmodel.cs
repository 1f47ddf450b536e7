/*
 * Backs the registration page. The constructor fills CountryList from the embedded countries XML
 * through common.GetCountries, and LoginCommand pushes the login page for the current language.
 */
using System;
using DrasaVel.Helpers;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;

namespace DrasaVel.ViewModel
{
    public class registerviewmodel : parentviewmodel
    {
        public ObservableCollection<Countries> CountryList { get; set; }
        public registerviewmodel()
        {
            try
            {
                // GetCountries wraps its own failures in an ArgumentException. This constructor
                // rethrows it, so a bad or missing resource stops the view model from being
                // created.
                CountryList = common.GetCountries();
             
            }

            catch (Exception e)
            {

                throw e;
            }
            

               
        }
        public void RegisterCommand()
        {
            try
            {
              
                register registerModel = new register();
              
              

            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// The login page is pushed onto the existing stack rather than set as root, so going back
        /// returns to the registration page.
        /// </summary>
        public ICommand LoginCommand
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == AppLanguage.English)
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.en.loginpage());
                        }else
                        {
                            Application.Current.MainPage.Navigation.PushAsync(new Views.ar.loginpage());
                        }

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
