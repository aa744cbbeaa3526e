using LanneTra.Configuration;
using LorreNor.Uc.Configuration;
using Xunit;

namespace Tests.LanneTra
{
    public class ConfigurationTakeTests
    {
        [Fact]
        public void WithoutAStoreTheShellConfigurationTakesItsDefaults()
        {
            // No engine has a version: Take uses the undefined version, whose store is empty.
            var config = ConfigurationDeclaration.Take<CorLibUcConfiguration>();
            Assert.Equal(20, config.MaxLogSize);
            Assert.Equal(7, config.MaxLogDays);
            Assert.Equal("ЕКП", config.ApplicationTitle);
            Assert.False(config.RatingEnabled);
        }
    }
}
