namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Адрес
    /// </summary>
    public interface INoticeAddress
    {
        /// <summary>
        /// Описание местонахождения объекта безадресации или полный адрес объекта
        /// </summary>
        string FullName { get; set; }

        /// <summary>
        /// Код ОКТМО
        /// </summary>
        string Oktmo { get; set; }

        /// <summary>
        /// Код региона
        /// </summary>
        string RegionCode { get; set; }

        /// <summary>
        /// Кадастровый номер, информацию о котором необходимо получить из ЕГРН
        /// </summary>
        string CadastralNumber { get; set; }

        /// <summary>
        /// Тип адреса.Административный или Муниципальный
        /// </summary>
        AddressType AddressViewType { get; set; }

        /// <summary>
        /// Глобальный уникальный идентификатор родительского объекта
        /// </summary>
        string ParentGuid { get; set; }

        /// <summary>
        /// Адрес декомпозированный
        /// </summary>
        IStructuredAddress Address { get; set; }
    }
}
