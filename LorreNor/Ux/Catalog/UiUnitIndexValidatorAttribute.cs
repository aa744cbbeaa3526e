using System;

namespace LorreNor.Ux.Catalog
{
    /// <summary>
    /// Атрибут-класс, который определяет валидатор индекса компонентов каталога UI-юнитов.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Валидаторы не могут быть подключены напрямую, вместо этого используется класс UI-юнита, описывающий атрибут <see cref="UiUnitMarkerAttribute"/>.
    /// </para>
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class UiUnitIndexValidatorAttribute : LorreNor.Catalog.LogicalCatalogTypeAttribute
    {
        /// <summary>
        /// The internal constructor means only this assembly can apply this attribute. A class may
        /// carry it at most once, and derived classes do not inherit it.
        /// </summary>
        internal UiUnitIndexValidatorAttribute()
        {
        }
    }
}
