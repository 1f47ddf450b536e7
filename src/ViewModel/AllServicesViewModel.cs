/*
 * Fills allservicesList with the list returned by restservice's ListAllServices when the view
 * model is constructed. Any exception from the fetch is rethrown to the code creating the view
 * model.
 */
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using System;
using System.Collections.ObjectModel;

namespace DrasaVel.ViewModel
{
    public class allservicesviewmodel : parentviewmodel
    {
        
            public ObservableCollection<items> allservicesList { get; set; }
            public int count { get; set; }


            public allservicesviewmodel()
            {
                try
                {
                    restservice servicelistchecker = new restservice();
                    allservicesList = servicelistchecker.ListAllServices();
                }
              
                catch(Exception ex)
                {
                    throw ex;
                }
         

            }



        }
    }
