/*
 * Defines the classes XmlSerializer turns into the container description: the header values and
 * the subject become attributes, and the applicants and documents become repeated elements.
 */
using System.Xml.Serialization;

namespace Ixrivo.Lorrara.Csr.RegTransportContainer
{
    /// <summary>Description of a registration transport container (its XML is written by ClientRegForm).</summary>
    [XmlRoot("REG_TRANS_DOC_DESC_02")]
    public class REG_TRANS_DOC_DESC_02
    {
        /// <summary>Document flow of the container: 0 for a legal entity, 1 for a sole trader.</summary>
        public enum ДокумОборотТип
        {
            /// <summary>
            /// XmlEnum makes the serializer write "0" or "1" instead of the member names.
            /// </summary>
            [XmlEnum("0")] Item0,
            [XmlEnum("1")] Item1,
        }

        [XmlAttribute] public string КодДок;
        [XmlAttribute] public ДокумОборотТип ДокумОборот;
        [XmlAttribute] public string ВерсПрог;
        [XmlAttribute] public string Роль;
        [XmlAttribute] public string Отпечаток;
        [XmlElement] public Субъект СвСубъект;
        /// <summary>
        /// An array with XmlElement writes one element per item directly under the root, with no
        /// wrapping element, and a null array writes none.
        /// </summary>
        [XmlElement("Заявитель")] public Заявитель[] Заявители;
        [XmlElement("Документ")] public Документ[] Документы;

        public class Субъект
        {
            [XmlAttribute] public string НаимПолн;
            [XmlAttribute] public string ОГРН;
        }

        public class Заявитель
        {
            [XmlAttribute] public string Фамилия;
            [XmlAttribute] public string Имя;
            [XmlAttribute] public string Отчество;
            [XmlAttribute] public string ИНН;
            [XmlAttribute] public string ЭлПочта;
        }

        public class Документ
        {
            [XmlAttribute] public string КодСвед;
            [XmlAttribute] public string ИмяФайла;
            [XmlAttribute] public string ТипСодерж;
        }
    }
}
