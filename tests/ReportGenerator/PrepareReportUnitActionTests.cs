/*
 * Exercises PrepareReportUnitAction through IPrepareReportActionInternal. Its parameters, a report
 * code and a catalog address, are saved as text or binary and read into a fresh action, and the
 * hashes of both are compared. Reads are refused for another data format or an address that does
 * not parse, and the action refuses children and bad constructor arguments.
 */
using System;
using System.IO;
using LorreNor.Catalog;
using LorreNor.ReportGenerator;
using Xunit;

namespace Tests.ReportGenerator
{
    public class PrepareReportUnitActionTests
    {
        /// <summary>
        /// The data format the action reports and accepts; another version string in the same
        /// family is refused below.
        /// </summary>
        private const string Format = "Stimulsoft Reports 2016.1";

        private static CatalogAddress UnitAddress() => CatalogAddress.Parse("logicalCatalog://Reports/Clients/Units/ClientCard");

        [Fact]
        public void AnActionSavedAsTextIsReadBackWithTheSameCodeAddressAndHashes()
        {
            var saved = (IPrepareReportActionInternal)PrepareReportUnitAction.Create("CLIENT_CARD", UnitAddress());
            Assert.True(saved.HasParameters);
            Assert.Equal(Format, saved.GetDataFormat());

            var text = new StringWriter();
            saved.SaveParameters(null, text);

            IPrepareReportActionInternal read = new PrepareReportUnitAction();
            // A refused read's exception text becomes the assert message, so the failure shows its
            // cause.
            Assert.True(read.TryReadParameters(null, read.GetDataFormat(), new StringReader(text.ToString()), out Exception error), error?.ToString());
            Assert.Equal("CLIENT_CARD", read.ReportCode);
            Assert.Equal(UnitAddress(), ((PrepareReportUnitAction)read).PrepareReportUnitAddress);
            Assert.Equal(saved.ParametersIntHash, read.ParametersIntHash);
            Assert.Equal(saved.ParametersLongHash, read.ParametersLongHash);
            Assert.NotEqual(0L, read.ParametersLongHash);
        }

        [Fact]
        public void TheBinaryFormRoundTripsAndAnotherFormatOrBrokenDataIsRefused()
        {
            var saved = (IPrepareReportActionInternal)PrepareReportUnitAction.Create("CLIENT_CARD", UnitAddress());
            var buffer = new MemoryStream();
            saved.SaveParameters(null, new BinaryWriter(buffer));

            IPrepareReportActionInternal read = new PrepareReportUnitAction();
            buffer.Position = 0;
            Assert.True(read.TryReadParameters(null, Format, new BinaryReader(buffer), out Exception error), error?.ToString());
            Assert.Equal("CLIENT_CARD", read.ReportCode);

            // Rewound so the second read sees the same bytes. Only the format string differs, and
            // it yields NotSupportedFormatException.
            buffer.Position = 0;
            Assert.False(read.CheckSupportDataFormat("Stimulsoft Reports 2019.1"));
            Assert.False(read.TryReadParameters(null, "Stimulsoft Reports 2019.1", new BinaryReader(buffer), out error));
            Assert.IsType<NotSupportedFormatException>(error);

            // As() upcasts inline. The text's second line is not a catalog address, so the read
            // fails with CatalogException.
            Assert.False(new PrepareReportUnitAction().As().TryReadParameters(null, Format, new StringReader("CODE\nnot an address\n"), out error));
            Assert.IsType<CatalogException>(error);
        }

        [Fact]
        public void AnActionTakesOneChildAndIsNeverBoundUnderAParent()
        {
            var root = (IPrepareReportActionInternal)PrepareReportUnitAction.Create("A", UnitAddress());
            var child = (IPrepareReportActionInternal)PrepareReportUnitAction.Create("B", UnitAddress());

            // A unit action is a root: attaching it under another is refused and leaves the parent empty.
            Assert.False(root.TryAddAction(child, out Exception error));
            Assert.IsType<PrepareReportUnitActionBindException>(error);
            Assert.Equal(0, root.Count);
            // With nothing attached, Count is 0 and index 0 is out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => root[0]);

            // An empty report code throws ArgumentException and a null address throws
            // ArgumentNullException.
            Assert.Throws<ArgumentException>(() => PrepareReportUnitAction.Create("", UnitAddress()));
            Assert.Throws<ArgumentNullException>(() => PrepareReportUnitAction.Create("A", null));
        }
    }

    /// <summary>
    /// Lets a newly constructed action be used as the interface within one expression, without a
    /// cast.
    /// </summary>
    internal static class PrepareReportUnitActionTestExtensions
    {
        public static IPrepareReportActionInternal As(this PrepareReportUnitAction action) => action;
    }
}
