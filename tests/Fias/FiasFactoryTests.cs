/*
 * Checks the filter and notice factories reached through dependency injection and through the
 * static Create helpers. The extern alias keeps the implementation assembly's namespace apart from
 * the contract namespace of the same name. The container holds one factory instance, yet each
 * Create call gives a new blank object. Registering the notice factory also registers the
 * structured address factory, which the notice callback receives alongside the address.
 */
extern alias FiasImpl;

using Ixrivo.Fias.Contract.Spas;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using FiasImpl::Ixrivo.Fias.Contract.Spas;

namespace Tests.Fias
{
    public class FiasFactoryTests
    {
        [Fact]
        public void FilterFactoryFromContainerAndFromCreateGivesSeparateBlankFilters()
        {
            var provider = new ServiceCollection().AddFilterObjectFactory().BuildServiceProvider();
            var factory = provider.GetRequiredService<IFilterObjectFactory>();
            // Resolving twice gives the same factory instance, so the registration is a single
            // shared instance.
            Assert.Same(factory, provider.GetRequiredService<IFilterObjectFactory>());

            var first = factory.Create();
            first.NamePart = "Ленина";
            first.AddressLevel = AddressLevel.Street;
            // A factory made by the static helper gives a new filter that shares nothing with the
            // one filled in above; all of its members are still null.
            var second = FilterObjectFactoryExtension.Create().Create();

            Assert.NotSame(first, second);
            Assert.Null(second.NamePart);
            Assert.Null(second.AddressLevel);
            Assert.Null(second.IncludeDescendants);
        }

        [Fact]
        public void NoticeFactoryFillsTheStructuredAddressOfTheNotice()
        {
            // AddNoticeFactory also registers the structured address factory the notice factory needs.
            var provider = new ServiceCollection().AddNoticeFactory().BuildServiceProvider();
            Assert.NotNull(provider.GetService<IStructuredAddressFactory>());

            // The callback gets the notice's structured address and the address factory, and
            // builds the region and the house from name and type pairs.
            var notice = provider.GetRequiredService<INoticeFactory>().Create((a, f) =>
            {
                a.Region = f.CreateAO("Московская", "обл");
                a.House = f.CreateHouse("5", "д");
                a.ObjectLevel = AddressLevel.House;
            });
            Assert.Equal("Московская", notice.Address.Address.Region.Name);
            Assert.Equal("обл", notice.Address.Address.Region.TypeName);
            Assert.Equal("5", notice.Address.Address.House.Number);
            Assert.Equal(AddressLevel.House, notice.Address.Address.ObjectLevel);

            // A notice made without a callback still has an address object, but its parts and
            // sender code are null.
            var blank = NoticeFactoryExtension.Create().Create();
            Assert.NotNull(blank.Address.Address);
            Assert.Null(blank.Address.Address.Region);
            Assert.Null(blank.SenderCode);
        }
    }
}
