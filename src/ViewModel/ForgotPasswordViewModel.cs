/*
 * Declares an empty forgot-password view model with only an empty constructor.
 */
namespace DrasaVel.ViewModel
{
    public class forgotpasswordviewmodel: parentviewmodel
    {
        public forgotpasswordviewmodel()
        {

        }
    }
}
