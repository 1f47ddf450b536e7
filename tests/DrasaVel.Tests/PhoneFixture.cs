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
    }

    /// <summary>One phone, one UI thread: the tests of this collection run one after another.</summary>
    [CollectionDefinition("Phone")]
    public class PhoneCollection : ICollectionFixture<PhoneFixture>
    {
    }
}
