extern alias FiasImpl;

using Ixrivo.Fias.Contract.Spas;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using FiasImpl::Ixrivo.Fias.Contract.Spas;

namespace Tests.PartFias
{
    public class FiasFactoryTests
    {
        [Fact]
        public void FilterFactoryFromContainerAndFromCreateGivesSeparateBlankFilters()
        {
            var provider = new ServiceCollection().AddFilterObjectFactory().BuildServiceProvider();
            var factory = provider.GetRequiredService<IFilterObjectFactory>();
            Assert.Same(factory, provider.GetRequiredService<IFilterObjectFactory>());

            var first = factory.Create();
            first.NamePart = "Ленина";
            first.AddressLevel = AddressLevel.Street;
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

            var blank = NoticeFactoryExtension.Create().Create();
            Assert.NotNull(blank.Address.Address);
            Assert.Null(blank.Address.Address.Region);
            Assert.Null(blank.SenderCode);
        }

        [Fact]
        public void StructuredAddressFactoryBuildsNestedParts()
        {
            var factory = new ServiceCollection().AddStructuredAddressFactory().BuildServiceProvider()
                .GetRequiredService<IStructuredAddressFactory>();
            var address = factory.CreateStructuredAddress((a, f) =>
            {
                a.City = f.CreateAO("Тула", "г");
                a.Street = f.CreateAO(s => s.Name = "Ленина");
                a.House = f.CreateHouse(h =>
                {
                    h.Number = "10";
                    h.Additional1 = f.CreateEstate("2", "корп");
                });
                a.Flat = f.CreateEstate("15", "кв");
            });
            Assert.Equal("Тула", address.City.Name);
            Assert.Null(address.Street.TypeName);
            Assert.Equal("10", address.House.Number);
            Assert.Equal("2", address.House.Additional1.Number);
            Assert.Equal("корп", address.House.Additional1.TypeName);
            Assert.Equal("15", address.Flat.Number);
            Assert.Null(address.Region);

            var other = StructuredAddressFactoryExtension.Create();
            Assert.NotSame(factory, other);
            var ao = other.CreateAO("Тверская");
            Assert.Equal("Тверская", ao.Name);
            Assert.Null(ao.TypeName);
        }
    }
}
