// Stand-in for Xamarin.Essentials (the device): only the members src calls, answering from the
// settings PHONE_NETWORK (none = no internet), PHONE_VERSION (installed version, default 1.0) and
// PHONE_PLATFORM (Android or iOS, default Android). Settings are read at each call.
using System;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess =>
            string.Equals(Environment.GetEnvironmentVariable("PHONE_NETWORK"), "none", StringComparison.OrdinalIgnoreCase)
                ? NetworkAccess.None
                : NetworkAccess.Internet;
    }

    public readonly struct DevicePlatform
    {
        readonly string devicePlatform;

        DevicePlatform(string devicePlatform) => this.devicePlatform = devicePlatform;

        internal static DevicePlatform FromSetting()
        {
            var name = Environment.GetEnvironmentVariable("PHONE_PLATFORM");
            return new DevicePlatform(string.Equals(name, "iOS", StringComparison.OrdinalIgnoreCase) ? "iOS" : "Android");
        }

        public override string ToString() => devicePlatform ?? string.Empty;
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.FromSetting();
    }

    public static class VersionTracking
    {
        public static string CurrentVersion
        {
            get
            {
                var version = Environment.GetEnvironmentVariable("PHONE_VERSION");
                return string.IsNullOrEmpty(version) ? "1.0" : version;
            }
        }
    }
}
