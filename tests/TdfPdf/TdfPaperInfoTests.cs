/*
 * Round-trips a paper document through BinaryFormatter and checks that the copy keeps its registry
 * number and its single paper, with that paper's inventory number, task and state. It also checks
 * the labels derived from those values: the display name and the task and state strings.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Lorrara.Tdf.Pdf;
using LorreNor.DocumentFlow;
using Xunit;

namespace Tests.TdfPdf
{
    public class TdfPaperInfoTests
    {
        /// <summary>
        /// A paper document crosses a service boundary as the platform's contents do, with its papers, their inventory
        /// numbers, tasks, states and the labels shown for them.
        /// </summary>
        [Fact]
        public void APaperDocumentArrivesWithItsPapersTaskStateAndTheirLabels()
        {
            // A new Guid each run, so the test depends on no fixed number.
            var number = DocumentInventoryNumber.Parse(Guid.NewGuid());
            var paper = new TdfPaperInfo { InventoryNumber = number, PdfTask = TdfPaperDocumentTask.Scan, PdfState = TdfPaperState.OnStorage };
            var document = new TdfPaperDocumentInfo { RegistryNumber = "0042", Papers = new[] { paper } };

            TdfPaperDocumentInfo copy;
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, document);
                // Rewinds the stream, which is at its end after Serialize, so Deserialize reads
                // from the start.
                stream.Position = 0;
                copy = (TdfPaperDocumentInfo)formatter.Deserialize(stream);
            }

            Assert.Equal("0042", copy.RegistryNumber);
            var arrived = Assert.Single(copy.Papers);
            // A different instance proves the paper was rebuilt from the stream and not passed by
            // reference.
            Assert.NotSame(paper, arrived);
            Assert.Equal(number, arrived.InventoryNumber);
            // The display name is the "БН " prefix followed by the number's display string.
            Assert.Equal("БН " + number.ToDisplayString(), arrived.DisplayName);
            Assert.Equal(TdfPaperDocumentTask.Scan, arrived.PdfTask);
            // The task and state strings are derived from the enum values, so they must match
            // after the round trip.
            Assert.Equal("Сканирование", arrived.PdfTaskString);
            Assert.Equal("Принят на хранение в ФКУ", arrived.PdfStateString);
        }
    }
}
