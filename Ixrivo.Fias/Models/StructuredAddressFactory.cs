/*
 * Builds the address model objects by creating each empty instance and then passing it to an
 * optional caller-supplied callback to fill. The address callback also receives the factory
 * itself, so nested objects can be created inside it. The string overloads delegate to the
 * callback forms.
 */
using Ixrivo.Fias.Contract.Spas;
using System;

namespace Ixrivo.Fias.Models
{
    internal class StructuredAddressFactory : IStructuredAddressFactory
    {
        public IStructuredAddress CreateStructuredAddress(Action<IStructuredAddress, IStructuredAddressFactory> fill = null)
        {
            var a = new StructuredAddress();

            // Passing this lets a fill callback build Region, House and other parts with the same
            // factory; a null callback leaves every property at its default.
            fill?.Invoke(a, this);

            return a;
        }

        public IStructuredAddressObject CreateAO(Action<IStructuredAddressObject> fill = null)
        {
            var a = new StructuredAddressObject();

            fill?.Invoke(a);

            return a;
        }
        public IStructuredAddressObject CreateAO(string name, string type = null)
            => this.CreateAO(a =>
            {
                a.Name = name;
                a.TypeName = type;
            });

        public IStructuredEstateObject CreateEstate(Action<IStructuredEstateObject> fill = null)
        {
            var a = new StructuredEstateObject();

            fill?.Invoke(a);

            return a;
        }
        public IStructuredEstateObject CreateEstate(string name, string type = null)
            => this.CreateEstate(a =>
            {
                // For estates and houses the first argument goes to Number, not Name.
                a.Number = name;
                a.TypeName = type;
            });

        public IStructuredHouseObject CreateHouse(Action<IStructuredHouseObject> fill = null)
        {
            var a = new StructuredHouseObject();

            fill?.Invoke(a);

            return a;
        }
        public IStructuredHouseObject CreateHouse(string name, string type = null)
            => this.CreateHouse(a =>
            {
                a.Number = name;
                a.TypeName = type;
            });
    }
}
