/*
 * View model for the password-change page. Beyond the inherited base commands it adds only
 * OrderNowCommand, which pushes the English or Arabic order summary page chosen by
 * App.AppCurrentLanguage.
 */
using System;
using DrasaVel.Helpers;
using Xamarin.Forms;
using System.Windows.Input;
using DrasaVel.Views;

namespace DrasaVel.ViewModel
{
    public class passwordchangeviewmodel : parentviewmodel
    {
        /// <summary>
        /// The constructor does no work, so all state comes from parentviewmodel, including the
        /// right-to-left AppDirection default.
        /// </summary>
        public passwordchangeviewmodel()
        {
            

        }
        public ICommand OrderNowCommand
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
                        else {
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
        


    }
}
