/*
 * Prepares guest checkout at construction. It loads the cart through the inherited
 * FillshoppingcartDetails and fills the inherited CountryList with shipping countries. It then
 * offers "Credit Card" as the single payment method string. Failures are rethrown.
 */
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using System;
using System.Collections.Generic;

namespace DrasaVel.ViewModel
{
   public class checkoutforguestviewmodel: itemviewmodel
    {
        public List<string> paymentmethodsList { get; set; }
       
        public checkoutforguestviewmodel()
        {
            try
            {
                restservice purchasedata = new restservice();
                FillshoppingcartDetails();
                CountryList = purchasedata.Listshippingcountries();
                paymentmethodsList = new List<string>
                  {"Credit Card"};
              
            }
            catch (Exception ex)
            {
                throw ex;
            }
         
        }

    }
}
