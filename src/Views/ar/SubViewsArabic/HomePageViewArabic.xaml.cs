/*
 * Hosts a Syncfusion tab control whose selected tab other code can change: once the XAML is
 * loaded, the view subscribes to "ChangeSelectedTab" string messages and applies each as a tab
 * index.
 */
using Syncfusion.XForms.TabView;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar.SubViewsArabic
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageViewArabic : ContentView
    {
        public HomePageViewArabic()
        {
            try
            {
                InitializeComponent();
                // Runs after InitializeComponent so that syncfusionTabs exists when a message
                // arrives.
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
                MessagingCenter.Subscribe<string>(this, "ChangeSelectedTab", (sender) =>
                {
                    // The message text is a zero-based index, so "2" selects the third tab;
                    // non-numeric text makes Convert.ToInt32 throw.
                    var tabNumber = Convert.ToInt32(sender);
                    syncfusionTabs.SelectedIndex = tabNumber;
                });

            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
