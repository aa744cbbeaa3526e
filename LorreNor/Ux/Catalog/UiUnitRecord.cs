using System;

namespace LorreNor.Ux.Catalog
{
    /// <summary>
    /// Контейнер данных об UI-юните для индексации.
    /// </summary>
    internal abstract class UiUnitRecord : IUiUnitIndexationLog
    {
        /// <summary>
        /// Тип UI-юнита.
        /// </summary>
        public readonly Type UnitType;
        /// <summary>
        /// Используемый атрибут-маркер.
        /// </summary>
        public readonly Type MarkerAttributeType;
        /// <summary>
        /// Имя UI-юнита.
        /// </summary>
        public String UnitName;
        /// <summary>
        /// Имя типа UI-юнита.
        /// </summary>
        public String UnitItemType;
        /// <summary>
        /// Приоритет юнита.
        /// </summary>
        public Int32 Priority;
        /// <summary>
        /// Свойства UI-юнита.
        /// </summary>
        public UiUnitProperty[] UnitProperties;
        /// <summary>
        /// Признак, что индексация UI-юнита должна быть пропущена.
        /// </summary>
        public Boolean SkipUnit;

        /// <summary>
        /// Добавляет сообщение об ошибке.
        /// </summary>
        public abstract void AddErrorMessage(String message);

        /// <summary>
        /// Добавляет предупреждение.
        /// </summary>
        public abstract void AddWarningMessage(String message);

        /// <summary>
        /// Добавляет информационное сообщение.
        /// </summary>
        public abstract void AddInfoMessage(String message);

        /// <summary>
        /// Создает новый экземпляр с указанными параметрами.
        /// </summary>
        internal UiUnitRecord(Type unitType, Type markerAttributeType)
        {
            // Only the unit and marker types are fixed here, and neither is checked for null.
            // Name, item type, priority, properties and the skip flag start at their defaults
            // (null, 0, false) and are set later. The record is itself an IUiUnitIndexationLog, so
            // messages about a unit go through it.
            UnitType = unitType;
            MarkerAttributeType = markerAttributeType;
        }
    }
}
