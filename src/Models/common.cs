/*
 * Builds the country list from an XML file embedded in the same assembly as MainPage. GetCountries
 * reads every country element in document order and maps its first four child nodes by position to
 * id, code, English name and Arabic name. It returns them in an observable collection. Any failure
 * is rethrown as an ArgumentException whose message holds the method name and the inner message,
 * from a missing resource to an id that is not a number.
 */
using System;
using System.Xml;
using System.Reflection;
using System.IO;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http;
using Xamarin.Forms;
using System.Net.Http.Headers;
using DrasaVel.Models.ecommerce;
using Xamarin.Essentials;

namespace DrasaVel.Models
{
    class common
    {
        public static ObservableCollection<ecommerce.Countries> GetCountries()
        {
            try
            {
                 
                ObservableCollection<ecommerce.Countries> countriesList = new ObservableCollection<ecommerce.Countries>();
                var assembly = typeof(MainPage).GetTypeInfo().Assembly;
                XmlDocument xmldoc = new XmlDocument();
                // With a null resolver, the loader does not fetch external entities or DTDs that
                // the XML refers to.
                xmldoc.XmlResolver = null;
                XmlNodeList nodeList;
                System.IO.Stream fs = assembly.GetManifestResourceStream("DrasaVel.sysxml.countries.xml");
                xmldoc.Load(fs);
                nodeList = xmldoc.GetElementsByTagName("country");

                for (int i = 0; i <= nodeList.Count - 1; i++)
                {
                    ecommerce.Countries countries = new ecommerce.Countries();
                    // Children are read by index, so an element with reordered or fewer than four
                    // children fills the wrong fields or throws.
                    countries.country_id = Convert.ToInt32(nodeList[i].ChildNodes.Item(0).InnerText.Trim());
                    countries.country_code = nodeList[i].ChildNodes.Item(1).InnerText.Trim();
                    countries.country_en = nodeList[i].ChildNodes.Item(2).InnerText.Trim();
                    countries.country_ar = nodeList[i].ChildNodes.Item(3).InnerText.Trim();
                    countriesList.Add(countries);

                }
                return countriesList;
            }
            catch (Exception ex)
            {

                throw new System.ArgumentException("Error Occured in Common. " + MethodBase.GetCurrentMethod().Name + " Error Message: " + ex.Message);
            }

        }
    }
}
