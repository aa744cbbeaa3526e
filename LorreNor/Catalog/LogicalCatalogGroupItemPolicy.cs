using System.Diagnostics.Contracts;

namespace LorreNor.Catalog
{
    /// <summary>
    /// Политика идентификации группы
    /// </summary>
    public enum LogicalCatalogGroupItemPolicy
    {
        /// <summary>
        /// По умолчанию. Группу образуют явно помеченные и реальные наследники опознавательных типов. 
        /// </summary>
        ExplicitlyDecorated = 0,

        /// <summary>
        /// Элементами группы являются все потомки опознавательных типов из групппы,
        /// которые могут быть созданны, независимо от того, помечены они или не помечены.
        /// </summary>
        AllDerivedConstructable = 1,

        /// <summary>
        /// В группе для каждого назначения каталога допускается только один элемент с данным именем.
        /// </summary>
        UniqueForPurpose = 2,

        /// <summary>
        /// В группе допускается только один элемент.
        /// </summary>
        Singleton = 3,
    }
}
