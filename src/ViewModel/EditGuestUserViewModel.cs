/*
 * Loads shipping countries into its own CountryList at construction and rethrows any failure.
 * guestdetails is not set by the constructor and stays null until assigned from outside.
 */
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using System;
using System.Collections.ObjectModel;

namespace DrasaVel.ViewModel
{
   public class editguestuserviewmodel:parentviewmodel
    {
        public ObservableCollection<Countries> CountryList { get; set; }
        public orders guestdetails { get; set; }

        public editguestuserviewmodel()
        {
            try
            {
                restservice purchasedata = new restservice();
                CountryList = purchasedata.Listshippingcountries();
            }
            catch (Exception ex)
            {
                throw ex;
            }
         }

    }
}
