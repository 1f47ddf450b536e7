/*
 * Page that, each time it appears, creates a new passwordchangeviewmodel and binds to it, showing
 * any construction or binding exception in an alert.
 */
using DrasaVel.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class passwordchangemessage : ContentPage
    {
        public passwordchangeviewmodel model;
        public passwordchangemessage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "Ok");
            }
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Replaced on every appearance, so values from an earlier visit are not kept.
                model = new passwordchangeviewmodel();
                // XAML bindings resolve against this model.
                this.BindingContext = model;
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "Ok");
            }
        }
    }
}
