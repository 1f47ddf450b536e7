/*
 * Loads the About Us document for the app's current language when the view model is constructed.
 * The constructor fetches the document-id record from restservice and picks the English or Arabic
 * about-us id from it. It then fetches that document's details into aboutusdetails, and any
 * exception is rethrown to whoever creates the view model. LoadData shows the loader, waits one
 * second and hides it again.
 */
using System;
using System.Threading.Tasks;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.Views;

namespace DrasaVel.ViewModel
{
    public class aboutusviewmodel : parentviewmodel
    {
        public Documents aboutusdetails { get; set; }
        public settingsdocumentapimodel documentlist { get; set; }

        public aboutusviewmodel()
        {
            try
            {
                int documentId_En = 0;
                int documentId_Ar = 0;

                restservice documentDataHandler = new restservice();
                documentlist = documentDataHandler.GetDocumentIDs();
                documentId_En = documentlist.aboutusid_en;
                documentId_Ar = documentlist.aboutusid_ar;

                // Only English takes the English id; every other language value falls through to
                // the Arabic document.
                if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                {
                    aboutusdetails = documentDataHandler.GetDocumentdetails(documentId_En);
                }
                else
                {
                    aboutusdetails = documentDataHandler.GetDocumentdetails(documentId_Ar);
                }
              
            }
            catch (Exception ex)
            {
                throw ex;
            }
          

        }
        async void LoadData()
        {
            try
            {
                ShowLoader();
                await Task.Delay(1000);
                HideLoader();
            }
            catch (Exception ex)
            {
                throw ex;
            }
           
        }

    }
}
