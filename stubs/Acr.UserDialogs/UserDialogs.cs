// Stand-in for Acr.UserDialogs (not served by any registry): the loading indicator is the text
// in LoadingText while it shows (null when hidden), which the phone host prints. src shows no
// other dialog through it.
using System;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public string LoadingText { get; private set; }

        // maskType: src passes only null.
        public IDisposable ShowLoading(string title, object maskType = null)
        {
            LoadingText = title;
            return new Loading();
        }

        public void HideLoading()
        {
            LoadingText = null;
        }

        class Loading : IDisposable
        {
            public void Dispose()
            {
                Instance.HideLoading();
            }
        }
    }
}
