/*
 * A news list page that, on appearing, sends the user to a network error page when there is no
 * internet, or else builds its view model once and binds to it. A short loading dialog is shown
 * while the model is first built. Tapping a row opens a details page for that item's id. A data
 * pager asks for pages on demand, and each page is cut from the view model's item list.
 */
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using System.Threading.Tasks;
using DrasaVel.Models;
using DrasaVel.ViewModel;
using DrasaVel.Models.ecommerce;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Auth;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Syncfusion.SfDataGrid.XForms.DataPager;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class allnews : ContentPage
    {
        /// <summary>
        /// Stays null until the first appearance with internet access and is then reused on every
        /// later appearance.
        /// </summary>
        public allnewsviewmodel model;

        public allnews()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {

                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {

                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    // Only the first successful appearance builds the model and shows the loader;
                    // later visits skip both.
                    if (model == null)
                    {
                        ShowLoader();
                        model = new allnewsviewmodel();
                        // The continuation runs off the UI thread after the 250 ms delay, so
                        // hiding the dialog is posted back to the main thread.
                        await Task.Delay(250).ContinueWith((arg) => Device.BeginInvokeOnMainThread(() =>
                        {
                            HideLoader();

                        }));
                    }
                    // Set on every appearance, so the page always binds to the one cached model.
                    this.BindingContext = model;
                }

            }
            catch (Exception ex)
            {
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");

            }
        }

        private void legalnewsList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {

                    Navigation.PushAsync(new networkerror());
                }
                else
                {
                    var tappeditem = e.ItemData as Catalogue_ItemModel;
                    // The tapped item's id is all the details page receives.
                    Navigation.PushAsync(new legalnewsdetails(tappeditem.id));

                }
            }
            catch (Exception ex)
            {
                throw ex;

            }

        }
        private async void LoadData()
        {
            try
            {
                ShowLoader();
                await Task.Delay(1000);

            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");

            }
        }
        public void ShowLoader()
        {
            try
            {
                // Shared by both loader methods through the UserDialogs singleton, so HideLoader
                // closes whatever loading dialog this call opened.
                UserDialogs.Instance.ShowLoading("تحميل البيانات");


            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");

            }
        }

        public void HideLoader()
        {
            try
            {
                UserDialogs.Instance.HideLoading();
                

            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");

            }
        }
        public void dataPager_OnDemandLoading(object sender, Syncfusion.SfDataGrid.XForms.DataPager.OnDemandLoadingEventArgs e)
        {
            try
            {
                // Before the model exists, a page request leaves the list unchanged.
                if(model != null)
                {
                    // With StartIndex 20 and PageSize 10 this yields items 20 to 29; near the end,
                    // Take returns only what remains.
                    var newsToDisplay = model.newslist.CategoryModel.ItemList.Skip(e.StartIndex).Take(e.PageSize);
                    legalnewsList.ItemsSource = newsToDisplay.AsEnumerable();
                }
                
                
            }
            catch (Exception ex)
            {

                DisplayAlert("Error", ex.Message, "Ok");
            }

        }

    }
}
