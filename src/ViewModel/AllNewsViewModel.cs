/*
 * Fetches every news item from restservice at construction and prepares each one for display. For
 * each item, field titles are copied onto the item itself. A field titled "Date" is parsed and
 * split into a full day/month/year string and separate day, month and year strings. Any failure,
 * including a bad date, is rethrown out of the constructor.
 */
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using System;
using System.Globalization;

namespace DrasaVel.ViewModel
{
    public class allnewsviewmodel : parentviewmodel
    {
        public CatalogueVM newslist { get; set; }

        public allnewsviewmodel()
        {
            try
            {
                LoadLegalNewsListData();
            }
            catch (Exception ex)
            {
                throw ex;
               
            }
        }

        public void LoadLegalNewsListData()
        {
            try
            {
                restservice catalogueDataHandler = new restservice();
                newslist = catalogueDataHandler.GetAllNews();

                // The loop runs only when the item list exists and has entries. An empty or
                // missing list leaves newslist exactly as fetched.
                if (newslist.CategoryModel.ItemList != null && newslist.CategoryModel.ItemList != null
                    && newslist.CategoryModel.ItemList.Count > 0)
                {
                    for (int i = 0; i < newslist.CategoryModel.ItemList.Count; i++)
                    {
                        // Items without fields are skipped, so their date strings stay unset.
                        if (newslist.CategoryModel.ItemList[i].FieldList != null
                            && newslist.CategoryModel.ItemList[i].FieldList.Count > 0)
                        {
                            foreach (var pagetitle in newslist.CategoryModel.ItemList[i].FieldList)
                            {
                                // This is overwritten for every field, so after the loop the
                                // item's field_title holds the title of its last field.
                                newslist.CategoryModel.ItemList[i].field_title = pagetitle.field_title;
                                if (pagetitle.field_title == "Date")
                                {
                                    // The date is read whatever the device culture; an unparsable
                                    // value throws and aborts the whole list.
                                    DateTime translatedDate = DateTime.Parse(pagetitle.default_value, CultureInfo.InvariantCulture);
                                    // The full string is zero-padded while the parts are not. A
                                    // date on day 5 of month 3 gives "05/03/yyyy" here, but "5"
                                    // and "3" below.
                                    newslist.CategoryModel.ItemList[i].default_fulldatestring = translatedDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                                    newslist.CategoryModel.ItemList[i].default_date = Convert.ToString(translatedDate.Day);
                                    newslist.CategoryModel.ItemList[i].default_month = Convert.ToString(translatedDate.Month);
                                    newslist.CategoryModel.ItemList[i].default_year = Convert.ToString(translatedDate.Year);
                                }

                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
          
        }


       
    }
}
