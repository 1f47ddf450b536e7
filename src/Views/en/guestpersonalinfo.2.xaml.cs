using System.Net.Http;
using DrasaVel.CustomRenderer;
using DrasaVel.ViewModel;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class guestpersonalinfo : ContentPage
    {
        /// <summary>
        /// Only loads the XAML layout; the form fields and their handling are declared there, not
        /// in this code-behind.
        /// </summary>
        public guestpersonalinfo() => InitializeComponent();
    }
}
