/*
 * Fetches one catalogue news item by its numeric id from the REST service while the view model is
 * built and exposes it for binding, with no retry or login handling.
 */
using System;
using DrasaVel.Models.ecommerce;
using DrasaVel.Models;
using DrasaVel.Data;
namespace DrasaVel.ViewModel
{
   public class newsdetailsviewmodel:parentviewmodel
    {
        public Catalogue_Items newsdetails { get; set; }

        public newsdetailsviewmodel(int news_id)
        {
            try
            {
                
                restservice restservice = new restservice();

                newsdetails = restservice.GetCatalogueNewDetails(news_id);
            }
            catch(Exception e)
            {
                throw e;
            }
        }
        
    }
}
