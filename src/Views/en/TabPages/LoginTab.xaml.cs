/*
 * Builds a tab page from its compiled XAML layout, then attaches a new loginviewmodel as the
 * source for that layout's bindings.
 */
using DrasaVel.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en.TabPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginTab : ContentPage
    {
        public LoginTab()
        {
            try
            {
                InitializeComponent();
                // Each page instance gets its own loginviewmodel, so view model state is not
                // shared between pages.
                BindingContext = new loginviewmodel();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
