/*
 * Builds a register view model through Host.Ui.Invoke and checks its country list: it is not
 * empty, it has exactly one entry with id 222, and that entry has both its English and Arabic
 * names set.
 */
using System.Linq;
using DrasaVel.ViewModel;
using Phone;
using Xunit;

namespace DrasaVel.Tests
{
    [Collection("Phone")]
    public class BuildTests
    {
        // The register page's country list comes from the embedded countries.xml.
        [Fact]
        public void RegisterCountryListIsReadFromEmbeddedCountriesXml()
        {
            var countries = Host.Ui.Invoke(() => new registerviewmodel().CountryList);

            Assert.NotEmpty(countries);
            var uae = Assert.Single(countries, c => c.country_id == 222);
            Assert.False(string.IsNullOrEmpty(uae.country_en));
            Assert.False(string.IsNullOrEmpty(uae.country_ar));
        }
    }
}
