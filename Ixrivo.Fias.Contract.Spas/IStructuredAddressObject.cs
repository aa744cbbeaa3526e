namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Структурированный объект адреса.
    /// Для полноценного поиска необходимо использовать все значения из классификатора типов адресных объектов согласно приказу Минфина России №171н от 5.11.2015.
    /// </summary>
    public interface IStructuredAddressObject
    {
        /// <summary>
        /// Наименование
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Тип объекта
        /// </summary>
        string TypeName { get; set; }
    }
}
