using System;
using Lorrara.Tdf.Pdf;
using LorreNor.DocumentFlow;
using Xunit;

namespace Tests.Part001
{
    public class TdfPaperInfoTests
    {
        [Fact]
        public void APaperKeepsItsTaskStateAndInventoryNumberInStepWithTheirLabels()
        {
            var paper = new TdfPaperInfo();
            var number = DocumentInventoryNumber.Parse(Guid.NewGuid());

            paper.InventoryNumber = number;
            paper.PdfTask = TdfPaperDocumentTask.Scan;
            paper.PdfState = TdfPaperState.OnStorage;

            Assert.Equal(number, paper.InventoryNumber);
            Assert.Equal(number.ToDisplayString(), paper.InventoryNumberString);
            Assert.Equal("БН " + number.ToDisplayString(), paper.DisplayName);
            Assert.Equal("Сканирование", paper.PdfTaskString);
            Assert.Equal("Принят на хранение в ФКУ", paper.PdfStateString);

            Assert.Throws<ArgumentOutOfRangeException>(() => paper.PdfTask = (TdfPaperDocumentTask)4);
            Assert.Equal(TdfPaperDocumentTask.Scan, paper.PdfTask);
            Assert.Equal("Сканирование", paper.PdfTaskString);

            paper.InventoryNumber = null;
            Assert.Equal(string.Empty, paper.InventoryNumberString);
        }
    }
}
