using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DrasaVel.Tests
{
    /// <summary>
    /// Starts the backend stand-in on a free loopback port, points the app at it (COUNSEL_API), gives the
    /// phone a fresh data folder (PHONE_DATA) and sets the phone's platform services once.
    /// </summary>
    public sealed class PhoneFixture : IDisposable
    {
        public WebApplication Server { get; }
        public string Api { get; }
        public string DataFolder { get; }

        public PhoneFixture()
        {
            Server = CounselServer.Server.Start("http://127.0.0.1:0");
            Api = Server.Urls.First().TrimEnd('/') + "/";
            DataFolder = Path.Combine(Path.GetTempPath(), "drasavel-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("COUNSEL_API", Api);
            Environment.SetEnvironmentVariable("PHONE_DATA", DataFolder);
            Environment.SetEnvironmentVariable("PHONE_NETWORK", null);
            Environment.SetEnvironmentVariable("PHONE_VERSION", null);
            Environment.SetEnvironmentVariable("PHONE_PLATFORM", null);
            Host.InitPlatform();
        }

        public void Dispose()
        {
            Host.Current?.Dispose();
            Server.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)Server).Dispose();
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }

        /// <summary>Taps the numbered element whose screen line is just text (e.g. "ORDER NOW", a button "(2)"), or
        /// else the first one whose line contains it, and returns the new screen.</summary>
        public static string Tap(Host host, string text)
        {
            var lines = host.Screen().Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith("[")).ToList();
            var line = lines.FirstOrDefault(l => l.EndsWith("] > " + text) || l.EndsWith("] (" + text + ")")) ?? lines.First(l => l.Contains(text));
            return host.Run("tap " + line.Substring(1, line.IndexOf(']') - 1));
        }

        /// <summary>Starts the app with lang ("en" or "ar") stored as its language.</summary>
        public static Host StartIn(string lang)
        {
            new DrasaVel.Data.dbconnection().AddorupdateLanguage(new DrasaVel.Models.ecommerce.Language { lang = lang });
            var host = new Host();
            host.Start();
            return host;
        }

        /// <summary>Types the values into the page's entries and editors, in screen order (null skips one).</summary>
        public static string Fill(Host host, params string[] values)
        {
            var fields = host.Screen().Split('\n').Where(l => l.Contains("] entry ") || l.Contains("] editor ")).Select(l => l.Substring(1, l.IndexOf(']') - 1)).ToList();
            for (int i = 0; i < values.Length; i++)
                if (values[i] != null)
                    host.Run("type " + fields[i] + " " + values[i]);
            return host.Screen();
        }
    }

    /// <summary>Each test of a derived class is a fresh install (its own PHONE_DATA); the phone's settings are put
    /// back after it.</summary>
    public abstract class FreshInstall : IDisposable
    {
        protected readonly PhoneFixture fixture;

        protected FreshInstall(PhoneFixture fixture)
        {
            this.fixture = fixture;
            Environment.SetEnvironmentVariable("PHONE_DATA", Path.Combine(fixture.DataFolder, Guid.NewGuid().ToString("N")));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PHONE_DATA", fixture.DataFolder);
            Environment.SetEnvironmentVariable("PHONE_NETWORK", null);
            Environment.SetEnvironmentVariable("PHONE_GOOGLE_ACCOUNT", null);
        }
    }

    /// <summary>One phone, one UI thread: the tests of this collection run one after another.</summary>
    [CollectionDefinition("Phone")]
    public class PhoneCollection : ICollectionFixture<PhoneFixture>
    {
    }
}
