/*
 * Shows one news item, chosen by the id given to the constructor. Each time the page appears, it
 * checks connectivity and, when offline, pushes a network error page instead. Otherwise it shows a
 * loading dialog and builds a fresh view model for the id. It then splits any "Date" field into
 * display strings, hides the loader after a short delay and binds the model.
 */
using System;
using System.Threading.Tasks;
using DrasaVel.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class legalnewsdetails : ContentPage
    {
        /// <summary>
        /// Rebuilt on every appearance and used as the BindingContext.
        /// </summary>
        public newsdetailsviewmodel model;
        public int id = 0;
        public legalnewsdetails(int newsid)
        {
            try
            {
                InitializeComponent();
                this.id = newsid;

                // Kept hidden until OnAppearing has bound the model.
                calendericon.IsVisible = false;
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "Ok");
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

              
                // Any state other than full Internet access, such as None or ConstrainedInternet,
                // leaves before the loader is shown.
                if(Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                this.ShowLoader();
                // A new model each time, so coming back to the page reloads the item.
                model = new newsdetailsviewmodel(this.id);
                if (model.newsdetails != null)
                {
                    if (model.newsdetails.FieldList != null && model.newsdetails.FieldList != null && model.newsdetails.FieldList.Count > 0)
                    {
                        for (int i = 0; i < model.newsdetails.FieldList.Count; i++)
                        {
                            // The title must match exactly; if several fields match, the last
                            // one's values remain.
                            if (model.newsdetails.FieldList[i].field_title == "Date")
                            {
                                // The date is read whatever the device culture; a malformed value
                                // throws, lands in the catch and shows an alert.
                                DateTime date = DateTime.Parse(model.newsdetails.FieldList[i].default_value, System.Globalization.CultureInfo.InvariantCulture);
                                // The full string pads the day to two digits, but the separate
                                // parts do not: the fifth day gives "05" here and "5" below.
                                model.newsdetails.defaultdatefullstring = date.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                model.newsdetails.defaultdate = Convert.ToString(date.Day);
                                model.newsdetails.defaultmonth = Convert.ToString(date.Month);
                                model.newsdetails.defaultyear = Convert.ToString(date.Year);
                            }
                        }
                    }

                }

                // ContinueWith runs off the UI thread, so hiding the dialog is marshalled back to
                // the main thread.
                await System.Threading.Tasks.Task.Delay(250).ContinueWith((obj) => {
                    Device.BeginInvokeOnMainThread(() => {
                        this.HideLoader();
                    });
                }); 

                calendericon.IsVisible = true;
                BindingContext = model;
            }
            catch (Exception e)
            {
                // Also closes the loader if the failure came after ShowLoading.
                this.HideLoader();
                await DisplayAlert("Error", e.Message, "Ok");
            }
        }

        private async void LoadData()
        {
            this.ShowLoader();
            await Task.Delay(1000);
        }

        public void ShowLoader()
        {
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("تحميل البيانات");
        }

        public void HideLoader()
        {
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
        }
    }
}
