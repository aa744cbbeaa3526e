using System;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Детали адреса
    /// </summary>
    public interface IAddressDetails : ICloneable
    {
        /// <summary>
        /// Почтовый индекс
        /// </summary>
        string PostalCode { get; set; }

        /// <summary>
        /// Код ИФНС ЮЛ
        /// </summary>
        string IfnsUl { get; set; }

        /// <summary>
        /// Код ИФНС ФЛ
        /// </summary>
        string IfnsFl { get; set; }

        /// <summary>
        /// Код территориального участка ИФНС ЮЛ
        /// </summary>
        string IfnsTUl { get; set; }

        /// <summary>
        /// Код территориального участка ИФНС ФЛ
        /// </summary>
        string IfnsTFl { get; set; }

        /// <summary>
        /// Код ОКАТО
        /// </summary>
        string Okato { get; set; }

        /// <summary>
        /// Код ОКТМО
        /// </summary>
        string Oktmo { get; set; }

        /// <summary>
        /// Код КЛАДР
        /// </summary>
        string KladrCode { get; set; }

        /// <summary>
        /// Кадастровый номер земельного участка
        /// </summary>
        string CadastralNumber { get; set; }

        /// <summary>
        /// Кадастровый номер здания
        /// </summary>
        string ApartBuilding { get; set; }

        /// <summary>
        /// Кадастровый номер помещения
        /// </summary>
        string RemoveCadastr { get; set; }

        /// <summary>
        /// Код ОКТМО муниципального района/городского округа, в состав которого входит поселение, являющееся объектом адресации.
        /// </summary>
        string OktmoBudget { get; set; }
    }
}
