/*
 * Fetches the support document for the current language when the view model is built. restservice
 * supplies the id list, App.AppCurrentLanguage picks the English or Arabic support id, and
 * GetDocumentdetails fills supportdetails.
 */
using System;
using DrasaVel.Helpers;
using Xamarin.Forms;
using DrasaVel.Models.ecommerce;
using DrasaVel.Models;

namespace DrasaVel.ViewModel
{
    public class supportviewmodel : parentviewmodel
    {
        public Documents supportdetails { get; set; }
        public settingsdocumentapimodel documentlist { get; set; }
        public supportviewmodel()
        {

            try
            {
               // The zero starting ids are overwritten by the service's values before either is
               // used. If GetDocumentIDs throws, the constructor rethrows before any document is
               // fetched.
               int support_en = 0;
                int support_ar = 0;
               
                DrasaVel.Models.restservice service = new DrasaVel.Models.restservice();
                documentlist = service.GetDocumentIDs();
                support_en = documentlist.support_en;
                support_ar = documentlist.support_ar;
                

                if (App.AppCurrentLanguage == AppLanguage.English)
                {
                    supportdetails = service.GetDocumentdetails(support_en);
                }
                else
                {
                    supportdetails = service.GetDocumentdetails(support_ar);
                }





            }

            catch (Exception e)
            {

                throw e;
            }
        }



    }
}
