/*
 * Payment status view model whose empty constructor adds nothing to parentviewmodel.
 */
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using System.Windows;
using Acr.UserDialogs;


namespace DrasaVel.ViewModel
{
    public class paymentstatusviewmodel : parentviewmodel
    {

        public paymentstatusviewmodel()
        {


        }
    }
}
