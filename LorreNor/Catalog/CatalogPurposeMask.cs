using System;
using System.Diagnostics.Contracts;

namespace LorreNor.Catalog
{
    /// <summary> Назначение элемента предопределенной иерархии. </summary>
    /// <remarks> Должно иметь тип enum для их сравнения, конвертации и парсинга в UserContext-ах. </remarks>
    public enum CatalogPurpose
    {
        /// <summary>
        /// Single bit values so they can map one to one onto CatalogPurposeMask.
        /// </summary>
        System = 0x01,

        Infra = 0x02,

        Dynamic = 0x04,

        Complementary = 0x08,

        Role = 0x10,
    }

    /// <summary>Указывает, к какому типу он применяется каталогам.</summary>
    [Flags]
    public enum CatalogPurposeMask
    {
        /// <summary>
        /// Bits equal the CatalogPurpose values, so casting between the two enums keeps meaning.
        /// </summary>
        None = 0,

        #region Mandatory groups that are insulated from deployment(anyone can request not only by itself descendants, but the group itself).

        /// <summary> Группа резидентных каталогов. Cуть - встроенные в компоненты ресурсы. </summary>
        System = (int)CatalogPurpose.System,

        /// <summary> Группа каталогов инфраструктурных сервисов. </summary>
        Infra = (int)CatalogPurpose.Infra,

        /// <summary> Группа динамических типов и каталгов. </summary>
        Dynamic = (int)CatalogPurpose.Dynamic,

        #endregion Mandatory groups that are insulated from deployment(anyone can request not only by itself descendants, but the group itself).

        /// <summary> Группа разработчиков, поставщиков или партнеров. </summary>
        Complementary = (int)CatalogPurpose.Complementary,

        /// <summary> Группа с точки зрения бизнеса (грубо — где для банка «внутренняя роль», а где «внешняя»). </summary>
        Role = (int)CatalogPurpose.Role,

        /// <summary> Любой каталог. </summary>
        Any = System | Infra | Dynamic | Complementary | Role,

        /// <summary>Каталог мобильного (клиентского) рабочего места.</summary>
        Mobile = 0x20,

        /// <summary>Каталог хранилища.</summary>
        Warehouse = 0x40,

        /// <summary>Каталог сервисов.</summary>
        Service = 0x80,

        /// <summary>Каталог обработчиков.</summary>
        Handler = 0x100
    }
}
