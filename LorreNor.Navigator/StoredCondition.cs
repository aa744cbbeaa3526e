using System.Collections.Generic;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Представляет класс для сохранения условий отбора данных
    /// по одной колонке из набора колонок пользовательского запроса
    /// </summary>
    internal sealed class StoredCondition
    {
        /// <summary>
        /// Получает или задает шаблон, в соответствии с которым была сформирована
        /// колонка - содержащая подготовленные условия
        /// </summary>
        public string PatternName { get; set; }

        /// <summary>
        /// Получает или задает имя колонки в пределах текущей выборки, для которой
        /// подготовлены условия
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// Получает или задает имя сравнения (оператора), применимое к данной колонки
        /// </summary>
        public string Operator { get; set; }

        /// <summary>
        /// Получает или задает коллекцию сравниваемых значений
        /// </summary>
        public string[] Values { get; set; }

        /// <summary>
        /// Возвращает или задает порядок сортировки для данной колонки
        /// </summary>
        public string SortOrder { get; set; }

        /// <summary>
        /// Возвращает или задает групповую функцию применимую для данной колонки
        /// </summary>
        public string Function { get; set; }

        /// <summary>
        /// Возвращает или задает имя подключенного к данной колонке пользовательского списка
        /// </summary>
        public string ListName { get; set; }

        /// <summary>
        /// Возвращает или задает значение определяющее, имеются ли изменения
        /// в видимости колонки
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Возвращает или задает значение определяющее, используется ли колонка
        /// в заголовке строки
        /// </summary>
        public bool ShowInHeadline { get; set; }
    }

    /// <summary>
    /// Представляет класс для хранения набора колонок запроса с необходимыми условиями
    /// </summary>
    internal sealed class StoredConditionCollection
    {
        /// <summary>
        /// Возвращает или задает адрес шаблона запроса
        /// </summary>
        public string QueryTemplateAddress { get; set; }

        /// <summary>
        /// Возвращает коллекцию колонок для которых подготовлены условия
        /// </summary>
        public List<StoredCondition> Conditions { get; }

        /// <summary>
        /// Инициализирует новый экземпляр класса StoredConditionCollection
        /// </summary>
        public StoredConditionCollection()
        {
            // The list is created once and has no setter, so callers fill it in place instead of
            // replacing it.
            Conditions = new List<StoredCondition>();
        }
    }
}
