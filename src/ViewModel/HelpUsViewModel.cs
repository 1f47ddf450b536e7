/*
 * Loads the Help document for the app's current language when the view model is constructed. The
 * constructor reads the help ids from restservice's document-id record and fetches the matching
 * document's details into helpdetails. Any exception is rethrown to the creator. LoadData shows
 * the loader, waits one second and hides it.
 */
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.Views;
using System;
using System.Threading.Tasks;

namespace DrasaVel.ViewModel
{
    public class helpusviewmodel : parentviewmodel
    {
        public Documents helpdetails { get; set; }
        public settingsdocumentapimodel documentlist { get; set; }

        public helpusviewmodel()
        {
            try
            {
                int documentId_En = 0;
                int documentId_Ar = 0;

                restservice documentDataHandler = new restservice();
                documentlist = documentDataHandler.GetDocumentIDs();
                documentId_En = documentlist.help_en;
                documentId_Ar = documentlist.help_ar;

                // Only English takes help_en; every other language value uses the Arabic document.
                if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                {
                    helpdetails = documentDataHandler.GetDocumentdetails(documentId_En);
                }
                else
                {
                    helpdetails = documentDataHandler.GetDocumentdetails(documentId_Ar);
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
