/*
 * Registers a squaring provider with the data-unit engine and checks that lookups by key reach it.
 * SquareDataUnits exposes a metadata handle for its key and marks TrySquare as the provider for
 * that same key. EnsureRegistered scans the test assembly under a lock before the first lookup.
 * One test reads a success and a failure back through GetDataUnit. The other asks for a key no
 * provider claims and gets a not-implemented exception inside the result instead of a thrown one.
 */
using System;
using LorreNor.GenericPlatform.Entities;
using LorreNor.Shared;
using Xunit;

namespace Tests.GenericPlatform
{
    [DataUnitsImplementation]
    public sealed class SquareDataUnits : DataUnits
    {
        /// <summary>
        /// The metadata handle and the provider attribute both use this constant, which is how a
        /// lookup through Square finds TrySquare.
        /// </summary>
        private const string SquareKey = "Tests.Part002b.Square";

        public static DataUnitProviderMetadata<int, string> Square => GetProviderMetadata<int, string>(SquareKey);

        /// <summary>
        /// Failure is reported through the false return and the out exception rather than by
        /// throwing, so a negative input comes back as a failed UnitResult carrying
        /// ArgumentOutOfRangeException. For example, 12 gives "144".
        /// </summary>
        [DataUnitsProvider(SquareKey)]
        private bool TrySquare(DataUnitsEnvironment environment, int value, out string result, out Exception exception)
        {
            if (value < 0)
            {
                result = null;
                exception = new ArgumentOutOfRangeException(nameof(value));
                return false;
            }
            result = (value * value).ToString();
            exception = null;
            return true;
        }
    }

    public class DataUnitsTests
    {
        /// <summary>
        /// Registration guards the registered flag, so tests in this class running in parallel
        /// register the assembly at most once.
        /// </summary>
        private static readonly object Registration = new object();
        private static bool registered;

        private static void EnsureRegistered()
        {
            lock (Registration)
            {
                if (registered)
                    return;
                DataUnits.Engine.RegisterImplementations(typeof(SquareDataUnits).Assembly,
                    new DataUnitsEnvironment(NullReadOnlyServiceCollection.ServiceCollection));
                registered = true;
            }
        }

        [Fact]
        public void ADataUnitIsComputedByItsRegisteredProvider()
        {
            EnsureRegistered();
            var metadata = SquareDataUnits.Square;
            Assert.True(metadata.IsValid);

            var unit = DataUnits.GetDataUnit(metadata, 12);
            Assert.True(unit.UnitResult.IsSuccess);
            Assert.Equal("144", unit.UnitResult.Value);
            // The test expects the first computation of this unit to carry version 1.
            Assert.Equal(1, unit.ExecuteVersion);

            var failed = DataUnits.GetDataUnit(metadata, -1);
            Assert.False(failed.UnitResult.IsSuccess);
            Assert.IsType<ArgumentOutOfRangeException>(failed.UnitResult.Exception);
        }

        [Fact]
        public void AKeyWithoutAProviderGivesANotImplementedResult()
        {
            // This test does not call EnsureRegistered. Because no provider claims this key, the
            // outcome is the same whether or not the assembly was registered.
            var unit = DataUnits.GetDataUnit<int, string>("Tests.Part002b.Nobody", 5);
            Assert.False(unit.UnitResult.IsSuccess);
            Assert.IsType<DataUnitProviderNotImplementedException>(unit.UnitResult.Exception);
        }
    }
}
