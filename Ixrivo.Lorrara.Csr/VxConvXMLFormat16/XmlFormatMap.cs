using System.Collections.Generic;
using System.Linq;

namespace Ixrivo.Lorrara.Csr.VxConvXMLFormat16
{
    /// <summary>
    /// The names an application XML file gives the records and fields of a CSR object. Export writes
    /// these names and import reads them; a record or field without an entry keeps its CSR name.
    /// </summary>
    public static class XmlFormatMap
    {
        public static readonly Dictionary<string, string> Records = new Dictionary<string, string>
        {
            { "MN", "СвМайнер" }, { "UL", "СвЮЛ" }, { "IP", "СвИП" }, { "NameUL", "СвНаимЮЛ" },
            { "GOtpr", "СвЗаявитель" }, { "FLObj", "СвФЛ" }, { "FL", "ФЛ" }, { "IPFL", "ФЛИП" },
            { "ContactObj", "СвКонтакт" }, { "Contact", "Контакт" },
            { "MiningInfrSobstv", "АдрБезОпер" }, { "Operator", "АдрСОпер" }, { "AdrObj", "Адрес" },
            { "PointAttach", "ТочкаПост" }, { "IPObj", "ОперИП" }, { "ULObj", "ОперЮЛ" },
        };

        public static readonly Dictionary<string, string> Fields = new Dictionary<string, string>
        {
            { "FamFL", "Фамилия" }, { "NameFL", "Имя" }, { "OtchFL", "Отчество" }, { "INN", "ИНН" },
            { "OGRN", "ОГРН" }, { "OGRNIP", "ОГРНИП" }, { "NameP", "НаимПолн" }, { "NameC", "НаимСокр" },
            { "Email", "ЭлПочта" }, { "EMail", "ЭлПочта" }, { "Phone", "Телефон" }, { "IdVidOtpr", "ВидЗаяв" },
            { "IdVidDolgn", "Должность" }, { "IdStatus", "Причина" }, { "DescObjBef", "ОбъектРанее" },
            { "Power", "Мощность" }, { "PowerOwn", "МощностьСобств" }, { "NamePoint", "НаимТочки" },
            { "NetWorkOrgName", "НаимСетОрг" }, { "NetWorkOrgOGRN", "ОГРНСетОрг" }, { "IdSex", "Пол" },
            { "Num", "НомПП" }, { "Id", "НомРеестр" }, { "AdrText", "АдрТекст" },
            { "DtBirth", "ДатаРожд" }, { "IdCitizen", "Гражданство" }, { "DocSer", "СерНомДок" },
        };

        /// <summary>The records whose forms bind the e-mail (ЭлПочта) as "EMail"; the others bind "Email".</summary>
        public static readonly string[] EMailRecords = { "GOtpr", "Contact" };

        /// <summary>The applicant kinds of the M-forms: ВидЗаяв of the file (1 - майнер, 2 - оператор) and the value their applicant page keeps.</summary>
        public static readonly Dictionary<string, string> MinerSenderKinds = new Dictionary<string, string> { { "1", "70" }, { "2", "80" } };

        /// <summary>The CSR name of an XML name: the first entry giving that XML name, else the name itself.</summary>
        public static string CsrName(Dictionary<string, string> map, string xmlName)
        {
            foreach (var kv in map)
                if (kv.Value == xmlName) return kv.Key;
            return xmlName;
        }

        public static string XmlName(Dictionary<string, string> map, string csrName)
        {
            string x;
            return map.TryGetValue(csrName, out x) ? x : csrName;
        }

        /// <summary>
        /// The registration kind a new application of each form gets (the first code of the form in the
        /// registry's code table).
        /// </summary>
        public static readonly Dictionary<string, int> FormCodes = new Dictionary<string, int>
        {
            { "Р11001", 100001 }, { "Р12016", 113011 }, { "Р12003", 123011 }, { "Р13014", 121011 },
            { "Р15016", 100010 }, { "Р16002", 100063 }, { "Р17001", 100006 }, { "Р18002", 111041 },
            { "Р18003", 111061 }, { "Р18004", 111071 }, { "Р19001", 141461 }, { "Р19002", 141471 },
            { "Р21001", 2100111 }, { "Р24001", 2200011 }, { "Р24002", 2200012 }, { "Р26001", 2300011 },
            { "Р26002", 2300012 }, { "Р34001", 170221 }, { "Р34002", 99906 }, { "Р38001", 99903 },
            { "M70001", 731001 }, { "M70010", 732001 }, { "M80001", 841001 }, { "M80010", 842001 },
        };

        public static string FormName(int idVidReg)
        {
            return FormCodes.Where(kv => kv.Value == idVidReg).Select(kv => kv.Key).FirstOrDefault();
        }
    }
}
