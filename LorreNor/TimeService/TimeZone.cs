using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LorreNor.TimeService
{
    /// <summary>
    /// Карта перехода на летнее/зимнее время.
    /// </summary>
    internal sealed class TimeZoneMap
    {
        private readonly string mapName;
        private readonly IReadOnlyList<TimeZoneMapItem> items;
        public TimeZoneMap(string mapName, IReadOnlyList<TimeZoneMapItem> items)
        {
            this.mapName = mapName;
            // Items are copied into a new array, so later changes to the caller's list are not
            // seen. A null list throws ArgumentNullException, and the items themselves stay
            // changeable through their setters.
            this.items = new ReadOnlyCollection<TimeZoneMapItem>(items.ToArray());
        }

        /// <summary>
        /// Имя карты.
        /// </summary>
        public string MapName
        {
            get { return mapName; }
        }

        /// <summary>
        /// Элементы карты.
        /// </summary>
        public IReadOnlyList<TimeZoneMapItem> Items
        {
            get { return items; }
        }
    }

    /// <summary>
    /// Элемент карты переходов на летнее/зимнее время.
    /// </summary>
    internal sealed class TimeZoneMapItem
    {
        /// <summary>
        /// Values are stored as given. Nothing here enforces DateFrom before DateTo or a unique Id.
        /// </summary>
        public TimeZoneMapItem(string id, DateTime dateFrom, DateTime dateTo, int offset)
        {
            Id = id;
            DateFrom = dateFrom;
            DateTo = dateTo;
            Offset = offset;
        }
        /// <summary>
        /// Уникальный идентификатор элемента карты.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Точка(дата/время) начала летнего/зимнего времени.
        /// </summary>
        public DateTime DateFrom { get; set; }

        /// <summary>
        /// Точка(дата/время) окончания летнего/зимнего времени.
        /// </summary>
        public DateTime DateTo { get; set; }

        /// <summary>
        /// Смещение(в часах) относительно UTC.
        /// </summary>
        public int Offset { get; set; }
    }
}
