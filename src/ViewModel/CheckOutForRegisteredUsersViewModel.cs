/*
 * Builds checkout state for a logged-in user at construction. It loads shipping countries and the
 * cart, and when no shipping details are held yet it loads the saved ones for the cart's order. It
 * then records where the saved country sits in CountryList and wraps each payment method name in
 * an orders object for binding.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;

namespace DrasaVel.ViewModel
{
  public class checkoutforregisteredusersviewmodel:itemviewmodel
   {
        public ObservableCollection<orders> paymentmethodsList { get; set; }
        public checkoutforregisteredusersviewmodel()
        {
            try
            {
                paymentmethodsList = new ObservableCollection<orders>();

                restservice purchasedata = new restservice();
                CountryList = purchasedata.Listshippingcountries();
                // CountryList is loaded first because the index lookup below searches it.
                FillshoppingcartDetails();


                // Saved details are loaded only when none are held yet and the cart has an
                // order_sid. The lines after the call read calculationlistforloggeduser, so they
                // rely on listshippingdetails filling it.
                if (calculationlistforloggeduser == null && shoppingcartitems.order_sid != null)
                    {
                        listshippingdetails(shoppingcartitems.order_sid);
                        int countryId = calculationlistforloggeduser.country_id;
                        // If the matching country sits third in CountryList, index becomes 2. If
                        // several entries match, the last one wins, and if none match, index keeps
                        // its previous value.
                        foreach (Countries country in CountryList)
                        {
                            if (country.country_id == countryId)
                            {
                            int indexCode = CountryList.IndexOf(country);
                            calculationlistforloggeduser.index = indexCode;
                            }
                        }
                    }
                string[] paymentmethods = { "Credit card" };
                List<string> PaymentMethod = new List<string>(paymentmethods);

                // Creates one orders per name, so the single "Credit card" entry yields a one-item
                // list.
                for (int count = 0; count < PaymentMethod.Count(); count++)
                {
                    orders orders = new orders();
                    orders.payment_method_text = paymentmethods[count];
                    paymentmethodsList.Add(orders);
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
    }
}
