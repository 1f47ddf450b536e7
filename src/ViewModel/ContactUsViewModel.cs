/*
 * Loads the contact locations from restservice into contactList when the view model is
 * constructed. Any exception from the fetch is rethrown, so the view model is not created when
 * loading fails.
 */
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.Views;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace DrasaVel.ViewModel
{
    public class contactusviewmodel:parentviewmodel
    {
        public ObservableCollection<Locations> contactList { get; set; }

        public contactusviewmodel()
        {
            try
            {
                restservice contactDataHandler = new restservice();
                contactList = contactDataHandler.GetContactInfo();

            }
            catch (Exception ex)
            {
                throw ex;
            }
         
        }

    
    }
}
