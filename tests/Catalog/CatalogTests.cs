/*
 * Tests catalog addresses and provider marking against the greeter types declared here. The
 * greeters are found by indexing this test assembly: HelloGreeter is the one valid, uniquely named
 * provider. The Twice and twice pair shares a name up to case, and ImpostorGreeter carries the
 * marker without implementing IGreeter. Most tests share one static AssemblyCatalogService over
 * this assembly. The journal test builds its own service so that indexing runs again while its
 * output is captured.
 */
using System;
using System.Linq;
using LorreNor.Catalog;
using LorreNor.Shared;
using Xunit;

namespace Tests.Catalog
{
    public interface IGreeter
    {
        string Greet();
    }

    [GenericProvider(typeof(IGreeter), "Hello")]
    public sealed class HelloGreeter : IGreeter
    {
        public string Greet() => "hello";
    }

    [GenericProvider(typeof(IGreeter), "Twice")]
    public sealed class TwiceGreeter : IGreeter
    {
        public string Greet() => "twice";
    }

    [GenericProvider(typeof(IGreeter), "twice")]
    public sealed class TwiceAgainGreeter : IGreeter
    {
        public string Greet() => "twice again";
    }

    // Marked as a greeter but does not implement the contract: the marker rejects it at indexation.
    [GenericProvider(typeof(IGreeter), "Impostor")]
    public sealed class ImpostorGreeter
    {
    }

    /// <summary>
    /// Catalog addresses (as the shell parses subsystem and environment addresses) and the unit marker attributes
    /// (as GenericProviderAttribute indexes and looks up providers).
    /// </summary>
    public class CatalogTests
    {
        /// <summary>
        /// Built once for the class; building it indexes every marked type in the test assembly,
        /// impostor and duplicates included.
        /// </summary>
        private static readonly AssemblyCatalogService Catalog = new AssemblyCatalogService(new[] { typeof(CatalogTests).Assembly });

        [Fact]
        public void AnAddressParsesIntoSegmentsAndPrintsBack()
        {
            // Splits as schema logicalCatalog, catalog SystemCatalog, domain CSC, group
            // StrategyChains, and everything after the group, slash included, as the item.
            const string text = "logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/CreateProviders";

            var address = CatalogAddress.Parse(text);

            Assert.Equal(CatalogAddressSchemas.LogicalCatalog, address.Schema);
            Assert.Equal("SystemCatalog", address.Catalog);
            Assert.Equal("CSC", address.Domain);
            Assert.Equal("StrategyChains", address.Group);
            Assert.Equal("ExceptionHandling.Uc.Config/CreateProviders", address.Item);
            // The string conversion must give back exactly the parsed text.
            Assert.Equal(text, (string)address);
            // The schema compares without regard to case, so the upper-case spelling parses to an
            // equal address.
            Assert.Equal(address, CatalogAddress.Parse("LOGICALCATALOG://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/CreateProviders"));
        }

        [Fact]
        public void AParsedAddressIsReadOnlyUnlessAskedOtherwise()
        {
            // Passing false asks for a writable address, so Item can be extended afterwards.
            var folder = CatalogAddress.Parse("logicalCatalog://Tasks/Navigator/Folders/Root", false);
            folder.Item = folder.Item + "/Reports";
            Assert.Equal("logicalCatalog://Tasks/Navigator/Folders/Root/Reports", folder.ToString());

            var fixedAddress = CatalogAddress.Parse("logicalCatalog://Tasks/Navigator/Folders/Root");
            // With the default, the parsed address is read-only and any setter throws.
            Assert.Throws<ReadOnlyException>(() => fixedAddress.Item = "Other");
        }

        /// <summary>
        /// The cases are: empty text, a foreign scheme, one slash after the colon, an empty
        /// segment, a character not allowed in a segment, an empty type value and a repeated type
        /// key.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("http://Catalog/Domain")]
        [InlineData("logicalCatalog:/Catalog/Domain")]
        [InlineData("logicalCatalog://Catalog//Group")]
        [InlineData("logicalCatalog://Catalog/Dom*ain")]
        [InlineData("logicalCatalog://Catalog?type=")]
        [InlineData("logicalCatalog://Catalog?type=A&type=B")]
        public void ABadAddressIsACatalogError(string text)
        {
            var ex = Assert.Throws<CatalogException>(() => CatalogAddress.Parse(text));
            Assert.True(ex.ErrorCode == CatalogErrorCode.InvalidAddress || ex.ErrorCode == CatalogErrorCode.InvalidScheme);
            // The message must quote the rejected text, even when that text is empty.
            Assert.Contains(text, ex.Message);
        }

        [Fact]
        public void ATypeFilterRoundTripsThroughTheQuery()
        {
            // An address with only a type filter and no catalog must print and parse back with the
            // filter intact.
            var address = new CatalogAddress(CatalogAddressSchemas.LogicalCatalog) { QueryTypeFilter = "ComposableProvider" };
            var parsed = CatalogAddress.Parse(address.ToString());
            Assert.Equal("ComposableProvider", parsed.QueryTypeFilter);
            Assert.Null(parsed.Catalog);
        }

        [Fact]
        public void AnOldStyleAddressWithoutDomainPrintsTheSameAfterASerializationRoundTrip()
        {
            // Scheme and host only, with no further segments.
            var address = new CatalogUri("smail://catalog.local");
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            var stream = new System.IO.MemoryStream();
            formatter.Serialize(stream, address);
            stream.Position = 0;
            // BinaryFormatter round trip; the read copy must print the same string as the
            // original.
            var read = (CatalogUri)formatter.Deserialize(stream);

            Assert.Equal("smail://catalog.local", read.MakeUriString());
        }

        [Fact]
        public void ProvidersMarkedWithGenericProviderAreIndexedAndFound()
        {
            var providers = GenericProviderAttribute.GetProvidersInfo(Catalog);

            Assert.Contains(providers, p => p.ProviderType == typeof(HelloGreeter) && p.Name == "Hello" && p.ProviderContract == typeof(IGreeter));
            // ImpostorGreeter is left out because it does not implement the contract named in its
            // marker.
            Assert.DoesNotContain(providers, p => p.ProviderType == typeof(ImpostorGreeter));
        }

        [Fact]
        public void MarkerErrorsAndDuplicateNamesAreReportedToTheJournal()
        {
            using (var journal = new TraceJournal())
            {
                // A fresh service repeats the indexing, so its reports land in the journal opened
                // just above.
                new AssemblyCatalogService(new[] { typeof(CatalogTests).Assembly });
                string text = journal.Text;
                Assert.Contains(text.Split('\n'), e => e.StartsWith("Catalog: ") && e.Contains(typeof(ImpostorGreeter).FullName) && e.Contains(typeof(IGreeter).FullName));
                // The duplicate-name report follows the "Catalog: " prefix on a new line.
                Assert.Contains("Catalog: " + Environment.NewLine + "Обнаружено дублирование провайдеров по имени", text);
                // "Twice" and "twice" count as duplicates, so both types must be named in the
                // report.
                Assert.Contains(typeof(TwiceGreeter).AssemblyQualifiedName, text);
                Assert.Contains(typeof(TwiceAgainGreeter).AssemblyQualifiedName, text);
            }
        }

        [Fact]
        public void AUnitAddressCreatesTheUnitThroughTheCatalogService()
        {
            // Lists factories filtered by the ComposableProvider type and keeps the single address
            // whose item ends with "+Hello".
            var address = Catalog.SearchFactories(new CatalogAddress(CatalogAddressSchemas.LogicalCatalog) { QueryTypeFilter = "ComposableProvider" })
                .Select(f => f.GetAddress())
                .Single(a => a.Item.EndsWith("+Hello"));

            // Printing the address and parsing it again must still reach the same unit.
            var greeter = Catalog.CreateInstance<IGreeter>(CatalogAddress.Parse(address.ToString()));

            Assert.Equal("hello", greeter.Greet());
            // Asking the same address for an Assembly gives the assembly that defines the provider
            // type.
            Assert.Equal(typeof(HelloGreeter).Assembly, Catalog.CreateInstance<System.Reflection.Assembly>(address));
        }

        [Fact]
        public void AnEmbeddedResourceOfThePlatformOpensAsAStream()
        {
            // This service indexes the assembly that defines CatalogAddress, not the test
            // assembly.
            var platformCatalog = new AssemblyCatalogService(new[] { typeof(CatalogAddress).Assembly });
            var address = CatalogAddress.Parse("logicalCatalog://LocalCatalog/LorreNor/EmbeddedResources/LorreNor.Properties.Resources.resources");

            using (var stream = platformCatalog.CreateInstance<System.IO.Stream>(address))
            using (var reader = new System.Resources.ResourceReader(stream))
            {
                // Reads every resource entry, so all values must be strings for the cast to hold.
                var keys = reader.Cast<System.Collections.DictionaryEntry>().ToDictionary(e => (string)e.Key, e => (string)e.Value);
                Assert.Equal("поиск только в текущем контексте", keys["DC_LocalSearch"]);
            }
        }

        [Fact]
        public void CreatingFromAnAddressWithNoUnitIsANoResultsError()
        {
            // The path names no indexed unit, so creation fails with NoResults and not with an
            // address error.
            var ex = Assert.Throws<CatalogException>(() => Catalog.CreateInstance<IGreeter>(CatalogAddress.Parse("logicalCatalog://LocalCatalog/Tests/ComposableProviders/Nobody")));
            Assert.Equal(CatalogErrorCode.NoResults, ex.ErrorCode);
        }
    }
}
