using System.Collections.Generic;
using System.Linq;
using LorreNor.Templates.Types;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Представляет описание запроса навигатора для выборки данных
    /// </summary>
    public class SelectPlanInfo
    {
        /// <summary>
        /// Инициализирует экземпляр класса SelectPlanInfo
        /// </summary>
        /// <param name="name">Имя плана запроса</param>
        /// <param name="extendMode">Режим расширения</param>
        public SelectPlanInfo(string name, QueryConditionTemplatePlanTypeExtendMode extendMode)
        {
            // The name is not checked, so null or empty names are accepted.
            Name = name;
            ExtendMode = extendMode;
            // Columns are keyed by pattern name; Patterns returns these keys, so each pattern can
            // hold only one column in the plan.
            Columns = new Dictionary<string, NavigatorColumn>();
        }

        /// <summary>
        /// Возвращает имя плана запроса
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Возвращает или задает краткое описание плана запроса
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Возвращает или задает подробное описание плана запроса
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Возвращает режим расширения
        /// </summary>
        public QueryConditionTemplatePlanTypeExtendMode ExtendMode { get; }

        /// <summary>
        /// Возвращает коллекцию имен шаблонов условий, участвующих в плане запроса
        /// </summary>
        public string[] Patterns => Columns.Keys.ToArray();

        /// <summary>
        /// Возвращает коллекцию колонок запроса навигатора
        /// </summary>
        internal Dictionary<string, NavigatorColumn> Columns { get; }
    }
}
