/*
 * Loads one service's details by id into the inherited itemdetails through
 * restservice.ListItemsDetails and clears is_errorpopupvisible so the page opens without the error
 * popup. Failures are rethrown from the constructor.
 */
using System;
using Xamarin.Forms;
using DrasaVel.Views;
using DrasaVel.Models.ecommerce;

namespace DrasaVel.ViewModel
{
    public class servicedetailsviewmodel : itemviewmodel
    {
        public servicedetailsviewmodel(int service_id)
        {
            try
            {
                DrasaVel.Models.restservice restService = new DrasaVel.Models.restservice();
                
                itemdetails = restService.ListItemsDetails(service_id);
                itemdetails.is_errorpopupvisible = false;

            }
            catch (Exception e)
            {
                throw e;
            }
        }

    }
}
