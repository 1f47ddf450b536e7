/*
 * Loads the terms and conditions document when the view model is built. The constructor reads the
 * document id list from restservice and picks the English or Arabic terms id by
 * App.AppCurrentLanguage. It stores the fetched document in termsdetails and rethrows any failure.
 */
using System;
using System.Threading.Tasks;
using DrasaVel.Helpers;
using Xamarin.Forms;
using DrasaVel.Models.ecommerce;

namespace DrasaVel.ViewModel
{
   public  class termsandconditionsviewmodel :parentviewmodel
    {
        public Documents termsdetails { get; set; }
        public settingsdocumentapimodel documentlist { get; set; }
        public termsandconditionsviewmodel()
        {

            try
            {
                DrasaVel.Models.restservice service = new DrasaVel.Models.restservice();
                int termsid_en = 19;
                int termsid_ar = 18;

                // The service's ids replace the literal starting values, so the list returned here
                // decides which document is fetched.
                documentlist = service.GetDocumentIDs();
                termsid_en = documentlist.termsid_en;
                termsid_ar = documentlist.termsid_ar;



                if (App.AppCurrentLanguage == AppLanguage.English)
                {
                    termsdetails = service.GetDocumentdetails(termsid_en);
                }
                else
                {
                    termsdetails = service.GetDocumentdetails(termsid_ar);
                }




            }

            catch (Exception e)
            {

                throw e;
            }




        }
        /// <summary>
        /// Shows the loader for one second and then hides it. The caller continues at the await
        /// because the method is async void.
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
