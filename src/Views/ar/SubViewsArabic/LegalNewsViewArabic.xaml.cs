/*
 * Shows a list of legal news items and sizes it from an item count received by message, at 120
 * units per item. Tapping an item opens its details page by id, and the load-more handler opens
 * the full news page. Both navigation paths first check for internet access and open a network
 * error page instead when it is missing.
 */
using System;
using Xamarin.Forms;

namespace DrasaVel.Views.ar.SubViewsArabic
{
	[Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class LegalNewsViewArabic : ContentView
    {
		public LegalNewsViewArabic()
		{
			try
			{
				InitializeComponent();
				// Runs after InitializeComponent because the message handler writes to
				// legalnewsList, which the XAML creates.
				Subscribe();

			}
			catch (Exception e)
			{
				throw e;
			}
		}

		private void Subscribe()
		{
			try
			{
				MessagingCenter.Subscribe<string>(this, "UpdateLegalNewsListHeight", (sender) =>
				{
					// The payload string is the item count, so "5" sets a height of 600; a null
					// string converts to 0.
					int totalItems = Convert.ToInt32(sender);
					this.legalnewsList.HeightRequest = totalItems * 120;
				});
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		private void legalnewsList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
		{
			try
			{
				if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
				{
					Navigation.PushAsync(new networkerror());
					return;
				}
				else
				{
					// The tapped item's id selects which details page opens.
					var selectedItem = e.ItemData as DrasaVel.Models.ecommerce.Catalogue_ItemModel;
					Navigation.PushAsync(new legalnewsdetails(selectedItem.id));
				}

			}
			catch (Exception ex)
			{
				throw ex;
			}
		}


		public async void loadmore(object sender, EventArgs e)
		{
			try
			{
				if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
				{
					await Navigation.PushAsync(new networkerror());
					return;
				}
				// Reached only when internet access is present.
				await Navigation.PushAsync(new allnews());
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

	}
}
