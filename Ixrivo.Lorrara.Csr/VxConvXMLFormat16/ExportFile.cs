using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixrivo.Lorrara.Csr.CsrObjects;

namespace Ixrivo.Lorrara.Csr.VxConvXMLFormat16
{
    /// <summary>An application XML file ("Файл") that is filled from a CSR object and then serialized.</summary>
    public interface IxmlF
    {
        void Fill(string fileName, string vers, ref CSRObjectGVxod obj, ref string errList);
    }

    /// <summary>What a form requires of the filer before its file may be written.</summary>
    public enum ExportSubject
    {
        /// <summary>A legal entity being created: its full name.</summary>
        NewUL,
        /// <summary>A registered legal entity: its OGRN.</summary>
        UL,
        /// <summary>A person registering as a sole trader: surname, name and INN.</summary>
        NewIP,
        /// <summary>A registered sole trader: surname, name and OGRNIP.</summary>
        IP,
    }

    /// <summary>
    /// Writes
    /// &lt;Файл ИдФайл ВерсПрог ВерсФорм&gt;&lt;Документ КодФорм ВидРег ДатаДок&gt; records &lt;/Документ&gt;&lt;/Файл&gt;,
    /// each non-empty record of the application under its XML name (XmlFormatMap) with its non-empty
    /// fields as attributes; records are those of the legal entity or sole trader and the applicants.
    /// </summary>
    [XmlRoot("Файл")]
    public abstract class ExportFile : IxmlF, IXmlSerializable
    {
        protected abstract string FormName { get; }
        protected abstract string FormatVersion { get; }
        protected abstract ExportSubject Subject { get; }

        private string fileId = "";
        private string progVersion = "";
        private CsrRecord data;
        private int idVidReg;
        private DateTime date;

        public void Fill(string fileName, string vers, ref CSRObjectGVxod obj, ref string errList)
        {
            fileId = fileName;
            progVersion = vers;
            data = obj;
            idVidReg = obj.IdVidReg.Value;
            date = obj.DtVx.Value == DateTime.MinValue ? DateTime.Today : obj.DtVx.Value;

            switch (Subject)
            {
                case ExportSubject.NewUL:
                    if (!obj.UL.Any() || (obj.UL[0].NameP.IsEmpty() && !obj.UL[0].NameUL.Any(n => !n.NameP.IsEmpty())))
                        errList += "Не указано полное наименование юридического лица; ";
                    break;
                case ExportSubject.UL:
                    if (!obj.UL.Any() || obj.UL[0].OGRN.IsEmpty())
                        errList += "Не указан ОГРН юридического лица; ";
                    break;
                case ExportSubject.NewIP:
                case ExportSubject.IP:
                    if (!obj.IP.Any() || obj.IP[0].FamFL.IsEmpty() || obj.IP[0].NameFL.IsEmpty())
                        errList += "Не указаны фамилия и имя индивидуального предпринимателя; ";
                    else if (Subject == ExportSubject.NewIP && obj.IP[0].INN.IsEmpty())
                        errList += "Не указан ИНН физического лица; ";
                    else if (Subject == ExportSubject.IP && obj.IP[0].OGRNIP.IsEmpty())
                        errList += "Не указан ОГРНИП; ";
                    break;
            }
            // A legal entity files through its applicants (under UL); a sole trader files in person.
            if (Subject <= ExportSubject.UL && obj.UL.Any() && !obj.UL[0].GOtpr.Any(s => s.FLObj.Any(f => !f.FL.FamFL.IsEmpty())))
                errList += "Не указаны сведения о заявителе; ";
        }

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException("Файл заявления только выгружается"); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("ИдФайл", fileId);
            writer.WriteAttributeString("ВерсПрог", progVersion);
            writer.WriteAttributeString("ВерсФорм", FormatVersion);
            writer.WriteStartElement("Документ");
            writer.WriteAttributeString("КодФорм", FormName);
            writer.WriteAttributeString("ВидРег", idVidReg.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("ДатаДок", date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture));
            if (data != null)
            {
                foreach (var f in data.Fields.Where(f => f.Key == "EMail" && f.Value != ""))
                    writer.WriteAttributeString(XmlFormatMap.XmlName(XmlFormatMap.Fields, f.Key), f.Value);
                foreach (var c in data.Children)
                    WriteRecord(writer, c);
            }
            writer.WriteEndElement();
        }

        /// <summary>Writes one record and those below it, leaving out records with nothing filled in.</summary>
        public static void WriteRecord(XmlWriter writer, CsrRecord r)
        {
            if (r.IsEmptyOrDefault()) return;
            writer.WriteStartElement(XmlFormatMap.XmlName(XmlFormatMap.Records, r.RecordName));
            foreach (var f in r.Fields)
                if (f.Value.Trim() != "")
                    writer.WriteAttributeString(XmlFormatMap.XmlName(XmlFormatMap.Fields, f.Key), f.Value.Trim());
            foreach (var c in r.Children)
                WriteRecord(writer, c);
            writer.WriteEndElement();
        }
    }
}
