/*
 * Declares an empty change-password view model with only an empty constructor.
 */
namespace DrasaVel.ViewModel
{
    public class changepasswordviewmodel : parentviewmodel
    {
        public changepasswordviewmodel()
        {
           
        }
    }
}
