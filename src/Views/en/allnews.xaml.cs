/*
 * Shows a paged list of news items and opens a details page for a tapped item. On each appearance
 * it checks for internet access and sends the user to an error page if there is none. Otherwise it
 * creates the view model once, shows a loading dialog for about a quarter second, and binds the
 * model to the page. The data pager asks for each page through its on-demand event, which takes
 * that slice of the model's item list for the list view.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using Syncfusion.ListView.XForms;
using Syncfusion.SfDataGrid.XForms.DataPager;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class allnews : ContentPage
    {
        /// <summary>
        /// Created lazily on the first online appearance and kept afterwards, so later appearances
        /// reuse this instance instead of rebuilding it.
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

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Checked before the model is created, so an offline visit pushes the error page
                // and leaves BindingContext unchanged.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }

                if (model == null)
                {
                    ShowLoader();
                    model = new allnewsviewmodel();
                    // The continuation runs off the UI thread, so hiding the loader is marshalled
                    // back to the main thread.
                    await Task.Delay(250).ContinueWith((arg) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            HideLoader();
                        });
                    });
                }

                BindingContext = model;
            }
            catch (Exception ex)
            {
                // Also dismisses the loader, in case the exception came after ShowLoader.
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
            
        }

        public void dataPager_OnDemandLoading(object sender, OnDemandLoadingEventArgs e)
        {
            try
            {
                // If the pager asks before OnAppearing has built the model, nothing is shown for
                // that request.
                if (model != null)
                {
                    // For example, StartIndex 20 and PageSize 10 give items 20 to 29, and fewer or
                    // none near the end of the list.
                    var newsToDisplay = Enumerable.Take(Enumerable.Skip(model.newslist.CategoryModel.ItemList, e.StartIndex), e.PageSize);
                    legalnewlist.ItemsSource = newsToDisplay.AsEnumerable();
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        void legalnewsList_ItemTapped(System.Object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                    return;
                }

                Catalogue_ItemModel item = e.ItemData as Catalogue_ItemModel;
                Navigation.PushAsync(new legalnewsdetails(item.id));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        async void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
        }

        public void ShowLoader()
        {
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Loading..");
        }

        public void HideLoader()
        {
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
        }
    }
}
