using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Краткие сведения об адресном объекте/узле для подсказок
    /// </summary>
    public interface IAddressHintItem
    {
        /// <summary>
        /// Id адресного объекта
        /// </summary>
        long ObjectId { get; set; }

        /// <summary>
        /// Полный адрес
        /// </summary>
        string FullName { get; set; }

        /// <summary>
        /// HTML-маркированные читаемые элементы полного адреса
        /// </summary>
        string FullNameHtml { get; set; }
    }
}
