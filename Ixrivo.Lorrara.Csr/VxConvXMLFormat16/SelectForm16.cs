using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using CommonTaxServices.Classifiers.FIAS;
using Ixrivo.Lorrara.Csr.CsrObjects;

namespace Ixrivo.Lorrara.Csr.VxConvXMLFormat16
{
    /// <summary>Reads an application XML file into a CSR object.</summary>
    public static class SelectForm16
    {
        /// <summary>
        /// Fills obj from the XML text: the form code (Документ/@КодФорм) gives the registration kind,
        /// every record element below Документ becomes a record of the same place in obj, its attributes
        /// become fields (names through XmlFormatMap). An address ("Адрес") also gets its one-line text
        /// (AdrText) from the FIAS processor. Problems are added to err; what could be read stays in obj.
        /// </summary>
        public static void Sel(string xml, ref CSRObjectGVxod obj, ref string err, IFiasProcessor2 fias)
        {
            var doc = new XmlDocument();
            try
            {
                doc.LoadXml(xml);
            }
            catch (XmlException ex)
            {
                err += "Файл не является XML: " + ex.Message;
                return;
            }
            if (doc.DocumentElement == null || doc.DocumentElement.Name != "Файл")
            {
                err += "Корневой элемент файла должен называться \"Файл\"";
                return;
            }
            XmlElement d = doc.DocumentElement["Документ"];
            if (d == null)
            {
                err += "В файле нет элемента \"Документ\"";
                return;
            }
            string form = d.GetAttribute("КодФорм").Trim().Replace('P', 'Р');
            if (form.StartsWith("М")) form = "M" + form.Substring(1);
            int code;
            if (!XmlFormatMap.FormCodes.TryGetValue(form, out code))
            {
                err += "Форма \"" + form + "\" не поддерживается";
                return;
            }
            int vid;
            // The kind written in the file (ВидРег) is kept; a file without it gets the form's first kind.
            obj.IdVidReg.Value = int.TryParse(d.GetAttribute("ВидРег"), out vid) && vid != 0 ? vid : code;
            if (d.HasAttribute("ЭлПочта")) obj.EMail.Value = d.GetAttribute("ЭлПочта");
            foreach (XmlElement e in d.ChildNodes.OfType<XmlElement>())
                ReadRecord(e, obj, ref err, fias, form.StartsWith("M"));
        }

        static void ReadRecord(XmlElement e, CsrRecord parent, ref string err, IFiasProcessor2 fias, bool mForm)
        {
            CsrRecord r = parent.AddRecord(XmlFormatMap.CsrName(XmlFormatMap.Records, e.Name));
            string name, kind;
            foreach (XmlAttribute a in e.Attributes)
            {
                name = XmlFormatMap.CsrName(XmlFormatMap.Fields, a.Name);
                r.SetValue(name == "Email" && XmlFormatMap.EMailRecords.Contains(r.RecordName) ? "EMail" : name, a.Value);
            }
            if (mForm && r.RecordName == "GOtpr" && XmlFormatMap.MinerSenderKinds.TryGetValue(r.GetValue("IdVidOtpr"), out kind))
                r.SetValue("IdVidOtpr", kind);
            if (r.RecordName == "AdrObj" && r.GetValue("AdrText") == "")
            {
                var parts = e.Attributes.Cast<XmlAttribute>().ToDictionary(a => a.Name, a => a.Value);
                if (fias == null)
                    err += "Адрес не разобран: не задан справочник ФИАС; ";
                else
                    r.SetValue("AdrText", fias.FormatAddress(parts));
            }
            foreach (XmlElement c in e.ChildNodes.OfType<XmlElement>())
                ReadRecord(c, r, ref err, fias, mForm);
        }
    }
}
