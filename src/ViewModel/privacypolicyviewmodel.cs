/*
 * Loads the privacy policy document for the page when the view model is built. The constructor
 * gets the document id list from restservice and takes the English or Arabic privacy id according
 * to App.AppCurrentLanguage. It fetches that document into privacydetails, and any failure is
 * rethrown from the constructor.
 */
using System;
using System.Threading.Tasks;
using DrasaVel.Helpers;
using Xamarin.Forms;
using DrasaVel.Models.ecommerce;

namespace DrasaVel.ViewModel
{
    public class privacypolicyviewmodel :parentviewmodel
    {
        public Documents privacydetails { get; set; }
        public settingsdocumentapimodel documentlist { get; set; }
        public privacypolicyviewmodel()
        {

            try
            {
                DrasaVel.Models.restservice service = new DrasaVel.Models.restservice();
                int privacyid_en = 21;
                int privacyid_ar = 18;

                // The service's ids replace the literal starting values, so the list returned here
                // decides which document is fetched.
                documentlist = service.GetDocumentIDs();
                privacyid_en = documentlist.privacyid_en;
                privacyid_ar = documentlist.privacyid_ar;

                


                if (App.AppCurrentLanguage == AppLanguage.English)
                {
                    privacydetails = service.GetDocumentdetails(privacyid_en);
                }
                else
                {
                    privacydetails = service.GetDocumentdetails(privacyid_ar);
                }




            }

            catch (Exception e)
            {

                throw e;
            }




        }
        /// <summary>
        /// Shows the loader, waits one second, then hides it. Being async void, it returns to its
        /// caller at the await.
        /// </summary>
        private async void LoadData()
        {


            try
            {
                ShowLoader();
                
                await Task.Delay(1000);
                HideLoader();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        
    }
}
