/*
 * Tests the checks and readers under PPDGR2's jobs directly, without MainForm. Forms are bound to
 * a fresh CSRObjectGVxod with a given registration kind, and fields are found by record field name
 * through a recursive control walk. Validate results and messages are then inspected, and the .dg2
 * deserializer and the SelectForm16 importer are fed inline XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Ixrivo.Lorrara.Csr.CsrObjects;
using Ixrivo.Lorrara.Csr.VxConvXMLFormat16;
using Ixrivo.Lorrara.Csr.VxEditControls16;
using Ixrivo.Lorrara.Csr.VxEditFormsIP16;
using Ixrivo.Lorrara.Csr.VxEditFormsUL16;
using Xunit;

namespace Tests.PPDGR2
{
    /// <summary>The rules the jobs rest on: form checks, the .dg2 reader, the XML importer.</summary>
    public class PpdgrRulesTests
    {
        /// <summary>
        /// Recursive pre-order walk that yields each control before its descendants.
        /// </summary>
        static IEnumerable<Control> All(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (var y in All(x)) yield return y;
            }
        }

        /// <summary>
        /// First throws InvalidOperationException when no field has that name, so a misspelled name
        /// fails the test at the lookup.
        /// </summary>
        internal static VxEditFieldControl Field(Control form, string name)
        {
            return All(form).OfType<VxEditFieldControl>().First(f => f.CSRRecordFieldName == name);
        }

        /// <summary>
        /// Sets IdVidReg before binding, then returns the same form so it can be used straight in
        /// asserts.
        /// </summary>
        static VxEditForm NewBound(VxEditForm form, int kind)
        {
            var obj = new CSRObjectGVxod();
            obj.IdVidReg.Value = kind;
            form.Bind(obj);
            return form;
        }

        [Fact]
        public void ValidateNamesTheRequiredFieldLeftEmpty()
        {
            var form = NewBound(new R13014(), 121011);
            Assert.Equal(ValidateRes.Error, form.Control.Control.Validate());
            Assert.Contains(form.Control.Control.Messages, m => m.Contains("Сведения о юридическом лице / ОГРН: не заполнено обязательное поле"));
            Assert.Equal("ОГРН", form.Control.Control.FirstFailed.CSRCaption);
        }

        [Fact]
        public void AValueNotMatchingItsMaskFails()
        {
            var form = NewBound(new R21001(), 2100111);
            Field(form, "FamFL").Value = "ПЕТРОВ";
            Field(form, "NameFL").Value = "ПЕТР";
            // Eleven digits against the twelve-place mask nnnnnnnnnnnn fails, and the twelve-digit
            // value set below passes.
            Field(form, "INN").Value = "12345678901";
            Assert.Equal(ValidateRes.Error, form.Control.Control.Validate());
            Assert.Contains(form.Control.Control.Messages, m => m.Contains("ИНН") && m.Contains("маске nnnnnnnnnnnn"));

            Field(form, "INN").Value = "123456789012";
            Assert.Equal(ValidateRes.Ok, form.Control.Control.Validate());
        }

        [Fact]
        public void AnOptionalBlockIsCheckedOnlyOnceSomethingInItIsFilled()
        {
            var form = NewBound(new Ixrivo.Lorrara.Rmo.VxEditForms.M70001(), 731001);
            // With nothing filled in the block, ОГРНИП is not reported. Filling FamFL afterwards
            // brings ОГРНИП into the messages.
            form.Control.Control.Validate();
            Assert.DoesNotContain(form.Control.Control.Messages, m => m.Contains("ОГРНИП"));

            Field(form, "FamFL").Value = "ПЕТРОВ";
            form.Control.Control.Validate();
            Assert.Contains(form.Control.Control.Messages, m => m.Contains("ОГРНИП"));
        }

        [Fact]
        public void TheDg2ReaderRefusesAFileOfAnotherKind()
        {
            var obj = new CSRObjectGVxod();
            var reader = new XmlTextReader(new StringReader("<Файл><Документ/></Файл>"));
            bool all = true;
            while (reader.Read()) all &= obj.DeSerialize(reader);
            Assert.False(all);
        }

        [Fact]
        public void TheImporterReportsAFormItDoesNotKnow()
        {
            var obj = new CSRObjectGVxod();
            string err = "";
            // The unknown form code Р99999 is expected in err, with IdVidReg left at 0.
            SelectForm16.Sel("<Файл><Документ КодФорм=\"Р99999\"/></Файл>", ref obj, ref err, null);
            Assert.Contains("Р99999", err);
            Assert.Equal(0, obj.IdVidReg.Value);
        }
    }
}
