// Stand-in for Xamarin.Auth (not served by any registry) and, through it, for Google's sign-in
// service: OAuthLoginPresenter.Login completes the authenticator for the account whose e-mail is
// in the setting PHONE_GOOGLE_ACCOUNT (cancelled when it is unset, an error when it is not an
// e-mail); an OAuth2Request answers that account's user info as JSON; AccountStore keeps
// accounts in memory for the run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Xamarin.Auth
{
    public class Account
    {
        public string Username { get; set; }
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }

    public class AccountStore
    {
        static readonly List<KeyValuePair<string, Account>> accounts = new List<KeyValuePair<string, Account>>();

        public static AccountStore Create()
        {
            return new AccountStore();
        }

        public IEnumerable<Account> FindAccountsForService(string serviceId)
        {
            lock (accounts)
                return accounts.Where(a => a.Key == serviceId).Select(a => a.Value).ToList();
        }

        public Task SaveAsync(Account account, string serviceId)
        {
            lock (accounts)
            {
                Delete(account, serviceId);
                accounts.Add(new KeyValuePair<string, Account>(serviceId, account));
            }
            return Task.CompletedTask;
        }

        public void Delete(Account account, string serviceId)
        {
            lock (accounts)
                accounts.RemoveAll(a => a.Key == serviceId && a.Value == account);
        }
    }

    public class OAuth2Authenticator
    {
        // getUsernameAsync: src passes only null.
        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl, object getUsernameAsync = null, bool isUsingNativeUI = false)
        {
            // Every argument but the authorize URL is dropped; Xamarin.Auth's authenticator keeps
            // the client id, scope and redirect URL and opens the provider's page, while here the
            // presenter's Login decides the outcome.
            AuthorizeUrl = authorizeUrl;
        }

        public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl, object getUsernameAsync = null, bool isUsingNativeUI = false)
        {
            AuthorizeUrl = authorizeUrl;
        }

        public Uri AuthorizeUrl { get; }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
        public event EventHandler<AuthenticatorErrorEventArgs> Error;

        internal void OnCompleted(Account account)
        {
            Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(account));
        }

        internal void OnError()
        {
            Error?.Invoke(this, new AuthenticatorErrorEventArgs());
        }
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account)
        {
            Account = account;
        }

        public Account Account { get; }
        public bool IsAuthenticated => Account != null;
    }

    public class AuthenticatorErrorEventArgs : EventArgs
    {
    }

    public class OAuth2Request
    {
        readonly string method;
        readonly Account account;

        public OAuth2Request(string method, Uri url, IDictionary<string, string> parameters, Account account)
        {
            // The url and parameters are ignored and nothing goes over the network, unlike
            // Xamarin.Auth's request, which calls that url with the account's token.
            this.method = method;
            this.account = account;
        }

        // Any GET for a signed-in account answers that account's user info.
        public Task<Response> GetResponseAsync()
        {
            if (method != "GET" || account == null || account.Username == null)
                throw new InvalidOperationException("The sign-in service refused the request.");
            string email = account.Username;
            string name = email.Split('@')[0];
            string json = JsonConvert.SerializeObject(new
            {
                id = UserId(email),
                email = email,
                verified_email = true,
                name = name,
                given_name = name,
                family_name = "",
                picture = ""
            });
            return Task.FromResult(new Response(json));
        }

        // A stable numeric id for an e-mail.
        internal static string UserId(string email)
        {
            using (var sha = SHA256.Create())
                return BitConverter.ToUInt64(sha.ComputeHash(Encoding.UTF8.GetBytes(email.ToLowerInvariant())), 0).ToString();
        }
    }

    public class Response
    {
        readonly string text;

        internal Response(string text)
        {
            this.text = text;
        }

        public Task<string> GetResponseTextAsync()
        {
            return Task.FromResult(text);
        }
    }
}

namespace Xamarin.Auth.Presenters
{
    public class OAuthLoginPresenter
    {
        // Answers later on the Xamarin.Forms main thread, as the sign-in page would.
        public void Login(OAuth2Authenticator authenticator)
        {
            string email = Environment.GetEnvironmentVariable("PHONE_GOOGLE_ACCOUNT");
            Device.BeginInvokeOnMainThread(() =>
            {
                if (string.IsNullOrEmpty(email))
                {
                    authenticator.OnCompleted(null);
                }
                else if (!email.Contains("@"))
                {
                    authenticator.OnError();
                }
                else
                {
                    var account = new Account { Username = email };
                    account.Properties["access_token"] = "token-" + OAuth2Request.UserId(email);
                    authenticator.OnCompleted(account);
                }
            });
        }
    }
}
