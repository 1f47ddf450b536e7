/*
 * Exposes one command that opens the order summary page built for the app's current language. The
 * page is pushed onto the navigation stack of the current main page.
 */
using DrasaVel.Views;
using System;
using Xamarin.Forms;

namespace DrasaVel.ViewModel
{
    public class contactsuccesviewmodel : parentviewmodel
    {
        public contactsuccesviewmodel()
        {

        }
        public System.Windows.Input.ICommand OrderNowCommand
        {
            get
            {
                // Each read of the property builds a new Command. English pushes the tab-page
                // summary from the en views, and any other language pushes the ar one. PushAsync
                // is started without awaiting it, so the command returns before the page is shown.
                return new Xamarin.Forms.Command(() =>
                {
                    try
                    {
                        if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                        {
                            
                            Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new Views.en.TabPages.OrderSummaryPage());

                        }
                        else
                        {
                            Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new Views.ar.ordersummarypage());
                        }
                }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
    }
}
