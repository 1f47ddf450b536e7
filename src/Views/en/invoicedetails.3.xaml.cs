using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class invoicedetails : ContentPage
    {
        /// <summary>
        /// Code-behind only builds the markup; the order list is declared in the XAML.
        /// </summary>
        public invoicedetails()
        {
            // Must run first so orderList exists before anything touches it.
            InitializeComponent();
        }
    }
}
