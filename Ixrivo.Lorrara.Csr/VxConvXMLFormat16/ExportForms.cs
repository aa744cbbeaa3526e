/*
 * Each nested Файл class supplies the three values ExportFile leaves abstract, and the inherited
 * Fill and WriteXml do the rest. Fill runs the check that Subject picks, and WriteXml writes
 * FormName as КодФорм and FormatVersion as ВерсФорм. Because every class sits inside its own
 * static class, all nineteen can use the name Файл in one namespace. Every FormName here is also a
 * key of XmlFormatMap.FormCodes, so SelectForm16 can read back any file these classes write.
 * Thirteen forms need an existing legal entity and four an existing sole trader; one needs a new
 * legal entity and one a new sole trader.
 */
using System.Xml.Serialization;

namespace Ixrivo.Lorrara.Csr.VxConvXMLFormat16
{
    // The application files of each form: its code, the format version of its XSD (the version digits
    // of the schema name formAction checks it against) and what it requires of the filer.
    public static class Export11001
    {
        /// <summary>
        /// XmlRoot gives the serialized root element the name Файл, which is the document element
        /// name SelectForm16 requires.
        /// </summary>
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            /// <summary>
            /// The Р is Cyrillic. SelectForm16 turns a Latin P in КодФорм into it before looking
            /// the code up in FormCodes, where Р11001 gives 100001.
            /// </summary>
            protected override string FormName { get { return "Р11001"; } }
            protected override string FormatVersion { get { return "5.03"; } }
            /// <summary>
            /// NewUL makes Fill demand a full name, taken from NameP of the first UL record or of
            /// one of its NameUL records. NewUL sorts before UL in the enum, so the applicant check
            /// runs as well.
            /// </summary>
            protected override ExportSubject Subject { get { return ExportSubject.NewUL; } }
        }
    }

    public static class Export13014_502
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р13014"; } }
            protected override string FormatVersion { get { return "5.02"; } }
            /// <summary>
            /// With UL, Fill wants the OGRN of the first UL record. Since UL is not after UL in the
            /// enum, it also wants an applicant with a surname under that record.
            /// </summary>
            protected override ExportSubject Subject { get { return ExportSubject.UL; } }
        }
    }

    public static class Export21001_503
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р21001"; } }
            protected override string FormatVersion { get { return "5.03"; } }
            /// <summary>
            /// NewIP asks for the first IP record's surname, name and INN. The INN is checked only
            /// once surname and name are present. No applicant check follows, because NewIP sorts
            /// after UL.
            /// </summary>
            protected override ExportSubject Subject { get { return ExportSubject.NewIP; } }
        }
    }

    public static class Export24001_503
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р24001"; } }
            protected override string FormatVersion { get { return "5.03"; } }
            /// <summary>
            /// IP asks for surname, name and OGRNIP. A missing surname or name yields only the
            /// surname-and-name message, never the OGRNIP one.
            /// </summary>
            protected override ExportSubject Subject { get { return ExportSubject.IP; } }
        }
    }

    public static class Export24002
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р24002"; } }
            protected override string FormatVersion { get { return "5.02"; } }
            /// <summary>
            /// Р24002 differs from Р24001 only in its code and format version, so Fill checks both
            /// in the same way.
            /// </summary>
            protected override ExportSubject Subject { get { return ExportSubject.IP; } }
        }
    }

    public static class Export26001_503
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р26001"; } }
            protected override string FormatVersion { get { return "5.03"; } }
            protected override ExportSubject Subject { get { return ExportSubject.IP; } }
        }
    }

    public static class Export26002
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р26002"; } }
            protected override string FormatVersion { get { return "5.02"; } }
            /// <summary>
            /// Р26002 shares Subject IP with Р24001, Р24002 and Р26001, so incomplete data gets the
            /// same messages for all four.
            /// </summary>
            protected override ExportSubject Subject { get { return ExportSubject.IP; } }
        }
    }

    public static class Export15016
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р15016"; } }
            protected override string FormatVersion { get { return "5.01"; } }
            protected override ExportSubject Subject { get { return ExportSubject.UL; } }
        }
    }

    public static class Export18003
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р18003"; } }
            protected override string FormatVersion { get { return "5.01"; } }
            protected override ExportSubject Subject { get { return ExportSubject.UL; } }
        }
    }

    public static class Export18004
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р18004"; } }
            protected override string FormatVersion { get { return "5.01"; } }
            protected override ExportSubject Subject { get { return ExportSubject.UL; } }
        }
    }

    public static class Export18002_502
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р18002"; } }
            protected override string FormatVersion { get { return "5.02"; } }
            protected override ExportSubject Subject { get { return ExportSubject.UL; } }
        }
    }

    public static class Export16002
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р16002"; } }
            protected override string FormatVersion { get { return "5.02"; } }
            protected override ExportSubject Subject { get { return ExportSubject.UL; } }
        }
    }

    public static class Export12016
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р12016"; } }
            protected override string FormatVersion { get { return "5.01"; } }
            protected override ExportSubject Subject { get { return ExportSubject.UL; } }
        }
    }

    public static class Export12003
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р12003"; } }
            protected override string FormatVersion { get { return "5.02"; } }
            protected override ExportSubject Subject { get { return ExportSubject.UL; } }
        }
    }

    public static class Export34001
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р34001"; } }
            protected override string FormatVersion { get { return "5.02"; } }
            protected override ExportSubject Subject { get { return ExportSubject.UL; } }
        }
    }

    public static class Export34002
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р34002"; } }
            protected override string FormatVersion { get { return "5.02"; } }
            protected override ExportSubject Subject { get { return ExportSubject.UL; } }
        }
    }

    public static class Export38001
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р38001"; } }
            protected override string FormatVersion { get { return "5.02"; } }
            protected override ExportSubject Subject { get { return ExportSubject.UL; } }
        }
    }

    public static class Export19001_502
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р19001"; } }
            protected override string FormatVersion { get { return "5.02"; } }
            /// <summary>
            /// On import, a file of this form without a ВидРег attribute, or with ВидРег 0, gets
            /// 141461 from FormCodes; a file with any other parsable ВидРег keeps that value.
            /// </summary>
            protected override ExportSubject Subject { get { return ExportSubject.UL; } }
        }
    }

    public static class Export19002
    {
        [XmlRoot("Файл")]
        public class Файл : ExportFile
        {
            protected override string FormName { get { return "Р19002"; } }
            protected override string FormatVersion { get { return "5.01"; } }
            protected override ExportSubject Subject { get { return ExportSubject.UL; } }
        }
    }
}
