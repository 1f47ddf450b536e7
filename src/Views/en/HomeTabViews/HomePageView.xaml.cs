/*
 * Lets other code switch this view's tab control by publishing a string tab index as the
 * "ChangeSelectedTab" message, which the constructor subscribes to after building the layout.
 */
using System;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en.HomeTabViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageView : ContentView
    {
        public HomePageView()
        {
            try
            {
                InitializeComponent();
                Subscribe();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        void Subscribe()
        {
            try
            {
                MessagingCenter.Subscribe<string>(this, "ChangeSelectedTab", (sender) =>
                {
                    // A null string converts to 0 and selects index 0, while non-numeric text
                    // throws a FormatException inside the handler.
                    var index = Convert.ToInt32(sender);
                    syncfusionTabs.SelectedIndex = index;
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
