/*
 * Keeps a link given at construction and opens it with the device when the click handler runs,
 * showing any exception's message in an alert.
 */
using System;
using DrasaVel.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class versionmandatoryupdate : ContentPage
    {
        string linkclick = "/";
        public versionmandatoryupdate(string link)
        {
            InitializeComponent();
            linkclick =link;
        }

        [Obsolete]
        public async void click(object sender, EventArgs e)
        {
            try
            {
                // The stored string must form a valid address; if building or opening it throws,
                // the alert below reports the message.
                Device.OpenUri(new Uri(linkclick));
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
    }
}
