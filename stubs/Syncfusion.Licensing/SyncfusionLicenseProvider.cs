// Stand-in for Syncfusion's licence registration (not served by any registry): registering a key
// grants nothing; the call just returns.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
