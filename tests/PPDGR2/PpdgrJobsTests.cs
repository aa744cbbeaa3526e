/*
 * Drives PPDGR2's main window end to end against a private temporary workspace. The constructor
 * copies one schema file under several names into a fresh spr/XSD folder and points the
 * application's Settings at that workspace. Only then does it create MainForm, and Dispose closes
 * the form and removes the workspace. Tests create, save, reopen, import, export and print
 * applications through MainForm and formAction. They answer modal dialogs with ModalDialog.Accept
 * and read fields through the shared Field helper.
 */
using System;
using System.IO;
using Ixrivo.Lorrara.Rmo.VxEditForms;
using Infragistics.Win.UltraWinTabControl;
using PPDGR2;
using Xunit;
using static Tests.PPDGR2.PpdgrRulesTests;

namespace Tests.PPDGR2
{
    /// <summary>The jobs of PPDGR2, run through its main window and formAction as the user runs them.</summary>
    public class PpdgrJobsTests : IDisposable
    {
        // CodeBase, not Location: the runner may shadow-copy the assembly without its data folder.
        static readonly string DataDir = Path.Combine(Path.GetDirectoryName(new Uri(typeof(PpdgrJobsTests).Assembly.CodeBase).LocalPath), "PPDGR2", "data");
        /// <summary>
        /// Each name receives a copy of the same RO_form.xsd in the workspace's spr/XSD folder, so
        /// the files differ in name only.
        /// </summary>
        static readonly string[] XsdNames =
        {
            "RO_R11001_1_700_01_05_03_02", "RO_R13014_1_731_01_05_02_03", "RO_R21001_1_713_01_05_03_01", "RO_R24001_1_715_01_05_03_01",
        };

        readonly string root;
        readonly MainForm main;

        public PpdgrJobsTests()
        {
            // A new GUID per test instance keeps separate tests from sharing folders.
            root = Path.Combine(Path.GetTempPath(), "ppdgr_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "spr", "XSD"));
            Directory.CreateDirectory(Path.Combine(root, "out"));
            Directory.CreateDirectory(Path.Combine(root, "docs"));
            foreach (var n in XsdNames)
                File.Copy(Path.Combine(DataDir, "RO_form.xsd"), Path.Combine(root, "spr", "XSD", n + ".xsd"));
            // Settings.Default is process-wide, so each test overwrites the three paths with its
            // own workspace and turns PDF off before MainForm is constructed below.
            var s = global::PPDGR2.Properties.Settings.Default;
            s.Spr_path = Path.Combine(root, "spr");
            s.Out_path = Path.Combine(root, "out");
            s.Doc_path = Path.Combine(root, "docs");
            s.PDF = false;
            main = new MainForm();
        }

        public void Dispose()
        {
            main.Dispose();
            // An IOException on delete, such as a file still held open, is swallowed so cleanup
            // cannot fail the test.
            try { Directory.Delete(root, true); } catch (IOException) { }
        }

        [Fact]
        public void SettingsAreSavedAndReadBackAndAnEmptyFolderIsRefused()
        {
            using (var f = new FrmSettings())
            {
                string message;
                // The second argument, the output folder, is empty here, which makes TryApply
                // refuse with the setup message.
                f.SetValues(Path.Combine(root, "spr"), "", Path.Combine(root, "docs"), false, "", "Заявитель", "http://127.0.0.1/spas");
                Assert.False(f.TryApply(out message));
                Assert.Equal("Прежде чем приступить к работе, необходимо настроить пути к рабочим каталогам", message);

                f.SetValues(Path.Combine(root, "spr"), Path.Combine(root, "out2"), Path.Combine(root, "docs"), true, "AB12", "Нотариус", "http://127.0.0.1/spas");
                Assert.True(f.TryApply(out message));
            }
            // Reload rereads the stored settings, so the asserts check what TryApply saved rather
            // than in-memory values. The out2 folder is also expected to have been created.
            global::PPDGR2.Properties.Settings.Default.Reload();
            Assert.Equal(Path.Combine(root, "out2"), global::PPDGR2.Properties.Settings.Default.Out_path);
            Assert.True(Directory.Exists(Path.Combine(root, "out2")));
            Assert.True(global::PPDGR2.Properties.Settings.Default.PDF);
            Assert.Equal("Нотариус", global::PPDGR2.Properties.Settings.Default.Signer_Type);
        }

        [Fact]
        public void NewCreatesAnApplicationOfEveryFormCodeWithoutTheDocumentTabs()
        {
            foreach (string code in MainForm.FormCodes)
            {
                Assert.True(main.NewForm(code), code);
                // The kind the new application gets maps back to the same form (Latin or Cyrillic first letter).
                Assert.Equal(code.Substring(1), formAction.WhatForm(main.mainCSRObject.IdVidReg.Value).Substring(1));
                foreach (UltraTab t in main.form.tabControl.Tabs)
                    if (t.Text == "Документы" || t.Text == "Комментарий") Assert.False(t.Visible, code + " " + t.Text);
            }
        }

        [Fact]
        public void AFieldFilledInIsSavedToDg2AndOpenedBack()
        {
            Assert.True(main.NewForm("P21001"));
            Field(main.form, "FamFL").Value = "ПЕТРОВ";
            // "Сохранить" offers a new file in the applications folder, "Открыть" the file being edited.
            using (ModalDialog.Accept())
                main.SaveForm();
            // After the save dialog is accepted, EditFileName holds the new file's path, which is
            // expected inside the docs folder.
            string file = main.EditFileName;
            Assert.Equal(Path.Combine(root, "docs"), Path.GetDirectoryName(file));
            Assert.True(File.Exists(file));

            Assert.True(main.NewForm("P11001"));
            // A P11001 form is made current first, so the type assert shows that Open replaced it
            // with the saved R21001.
            main.EditFileName = file;
            using (ModalDialog.Accept())
                main.OpenForm();
            Assert.IsType<Ixrivo.Lorrara.Csr.VxEditFormsIP16.R21001>(main.form);
            Assert.Equal("ПЕТРОВ", Field(main.form, "FamFL").Value);
        }

        [Fact]
        public void ASavedApplicationOfR17001IsOpenedBack()
        {
            Assert.True(main.NewForm("P17001"));
            using (ModalDialog.Accept())
                main.SaveForm();
            string file = main.EditFileName;

            Assert.True(main.NewForm("P11001"));
            main.EditFileName = file;
            using (ModalDialog.Accept())
                main.OpenForm();
            Assert.IsType<Ixrivo.Lorrara.Csr.VxEditFormsUL16.R17001>(main.form);
        }

        [Fact]
        public void AnApplicationXmlOfM70001IsImportedAndShown()
        {
            main.ImportXml(Path.Combine(DataDir, "M70001_import.xml"));
            Assert.IsType<M70001>(main.form);
            Assert.Equal("ПЕТРОВ", Field(main.form, "FamFL").Value);
            Assert.Equal("304770000012345", Field(main.form, "OGRNIP").Value);
        }

        [Fact]
        public void AFilledApplicationIsExportedAsXmlThatPassesItsSchema()
        {
            Assert.True(main.NewForm("P11001"));
            Field(main.form, "NameP").Value = "ООО РОМАШКА";
            Field(main.form, "IdVidOtpr").Value = "1";
            Field(main.form, "FamFL").Value = "ИВАНОВ";
            Field(main.form, "NameFL").Value = "ИВАН";

            // uploadForm returns the XML as text. Its names are Cyrillic, so the form code is
            // matched as Р11001 with a Cyrillic first letter, although the form was created as
            // P11001.
            string xml = formAction.uploadForm(main.form, main.mainCSRObject, "ППДГР_test", false);

            Assert.Contains("КодФорм=\"Р11001\"", xml);
            Assert.Contains("<СвЮЛ НаимПолн=\"ООО РОМАШКА\">", xml);
            Assert.Contains("Фамилия=\"ИВАНОВ\"", xml);
        }

        [Fact]
        public void PrintReportsTheMissingPrintModule()
        {
            Assert.True(main.NewForm("P13014"));
            Field(main.form, "OGRN").Value = "1027700000000";
            Field(main.form, "IdVidOtpr").Value = "1";
            Field(main.form, "FamFL").Value = "ИВАНОВ";
            Field(main.form, "NameFL").Value = "ИВАН";

            // With no print module available, printForm is expected to throw ApplicationException
            // whose message starts with the missing-module text.
            var ex = Assert.Throws<ApplicationException>(() => formAction.printForm(main.form, main.mainCSRObject, "1", 0));
            Assert.StartsWith("Не найден модуль печати", ex.Message);
        }
    }
}
