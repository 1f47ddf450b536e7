using System;
using System.IO;
using System.Linq;
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using Phone;
using Xamarin.Forms;
using Xunit;
namespace DrasaVel.Tests
{
    [Collection("Phone")]
    public class ZzScratchH9
    {
        public ZzScratchH9(PhoneFixture f) { Environment.SetEnvironmentVariable("PHONE_DATA", Path.Combine(f.DataFolder, Guid.NewGuid().ToString("N"))); }
        [Fact]
        public void Offline()
        {
            new dbconnection().AddorupdateLanguage(new Language { lang = "ar" });
            using var host = new Host(); host.Start();
            var rest = new restservice();
            var name = "z" + Guid.NewGuid().ToString("N").Substring(0, 10);
            rest.Registration(new register { UserName = name, Email = name + "@example.com", Password = "Secret1!" }).GetAwaiter().GetResult();
            Assert.True(rest.Login(name, "Secret1!", true));
            PhoneFixture.Tap(host, "اطلب الان");
            var ed = host.Screen().Split('\n').First(l => l.Contains("] editor ")); host.Run("type " + ed.Substring(1, ed.IndexOf(']') - 1) + " x");
            PhoneFixture.Tap(host, "أطلب الآن");
            PhoneFixture.Tap(host, "payment-ar-button-01.svg");
            Console.WriteLine("SCRATCH0 " + host.TopPage.GetType().FullName);
            PhoneFixture.Tap(host, "تعديل");
            Environment.SetEnvironmentVariable("PHONE_NETWORK", "none");
            try
            {
                var s = host.Run("back");
                Console.WriteLine("SCRATCH1 " + host.TopPage.GetType().FullName + " errors=" + host.Errors.Count + "\n" + s);
            }
            finally { Environment.SetEnvironmentVariable("PHONE_NETWORK", null); }
        }
    }
}
