using System;
using System.IO;
using Ixrivo.Lorrara.Csr.VxEditControls16;
using Ixrivo.Lorrara.Rmo.VxEditForms;
using PPDGR2;
using Xunit;
using static Tests.PPDGR2.PpdgrRulesTests;

namespace Tests.PPDGR2
{
    /// <summary>An application XML imported through the main window, and the window after an Open that failed.</summary>
    public class PpdgrImportTests : IDisposable
    {
        static readonly string M70001File = Path.Combine(Path.GetDirectoryName(new Uri(typeof(PpdgrImportTests).Assembly.CodeBase).LocalPath), "PPDGR2", "data", "M70001_import.xml");

        readonly MainForm main = new MainForm();
        readonly string wrongFile = Path.Combine(Path.GetTempPath(), "ppdgr_" + Guid.NewGuid().ToString("N") + ".dg2");

        public void Dispose()
        {
            main.Dispose();
            File.Delete(wrongFile);
        }

        [Fact]
        public void TheApplicantsEMailIsShownOnTheApplicantPage()
        {
            main.ImportXml(M70001File);
            Assert.Equal("PETROV@EXAMPLE.RU", Field(main.form, "EMail").Value);
        }

        [Fact]
        public void TheApplicantKindOfTheFileTicksItsItemOnTheApplicantPage()
        {
            main.ImportXml(M70001File);
            var kind = (VxEditCase)Field(main.form, "IdVidOtpr");
            Assert.Equal("1 - майнер", kind.Items[kind.CheckedIndex].DisplayText);
        }

        [Fact]
        public void AfterAFailedOpenNoFormIsOpenAndAnImportWorks()
        {
            main.ImportXml(M70001File);
            File.WriteAllText(wrongFile, "<Файл/>");
            main.EditFileName = wrongFile;   // the Open dialog offers this file
            // The Open dialog and the "Ошибка десериализации" message are answered as a user would.
            using (ModalDialog.Accept())
                main.OpenForm();

            Assert.Null(main.form);
            main.ImportXml(M70001File);
            Assert.IsType<M70001>(main.form);
        }
    }
}
