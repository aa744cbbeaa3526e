using System;
using System.Windows.Forms;

using LorreNor.Templates;
using LorreNor.Templates.Navigator;
using LorreNor.Templates.Query;
using LorreNor.Shared;
using LorreNor.Validation;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Предоставляет возмоджность устанавливать условия выборки.
    /// </summary>
    public interface IConditionsEditorProvider
    {
        /// <summary>
        /// Строит корректный объект проверки результатов выполнения операции.
        /// </summary>
        IValidationResult CreateValidationResult(IServiceProvider serviceProvider);

        /// <summary>
        /// Устанавливает условия выборки списков и параметры представления.
        /// </summary>
        /// <param name="serviceProvider">Предоставляет доступ к системным службам.</param>
        /// <param name="control">Контрол <see cref="LorreNor.Navigator.Navigator"/> в котором обрабатывается запрос.</param>
        /// <param name="queryTemplate">Объект, представляющий шаблон запроса, или значение null.
        /// В последнем случае должно использоваться значение, возвращаемое методом <see cref="IQueryProvider.GetQuery"/></param>
        /// <param name="conditionsTemplates">Массив объектов шаблонов условий, или значение null.
        /// В последнем случае должно использоваться значение, возвращаемое методом <see cref="IConditionsProvider.GetConditions"/>.</param>
        /// <param name="presentationTemplate">Объект, представляющий шаблон представления данных, или значение null.
        /// В последнем случае используются настройки, сохраненные в шаблоне запроса.</param>
        /// <param name="validationResult">Предоставляет доступ к результатам выполнения функций проверки данных.</param>
        bool TrySetConditions(IServiceProvider serviceProvider, string defaultSites, Control control, ITemplateContainerType queryTemplate,
            ITemplateContainerType[] conditionsTemplates, ITemplateContainerType presentationTemplate, IValidationResult validationResult);

        /// <summary>
        /// Устанавливает условия выборки списков и параметры представления, переопределяет настройки отображения для вложенных списков,
        /// если присутствует в шаблонах запросов и условий.
        /// </summary>
        /// <param name="serviceProvider">Предоставляет доступ к системным службам.</param>
        /// <param name="control">Контрол <see cref="LorreNor.Navigator.Navigator"/> в котором обрабатывается запрос.</param>
        /// <param name="queryTemplate">Объект, представляющий шаблон запроса, или значение null.
        /// В последнем случае должно использоваться значение, возвращаемое методом <see cref="IQueryProvider.GetQuery"/></param>
        /// <param name="conditionsTemplates">Массив объектов шаблонов условий, или значение null.
        /// В последнем случае должно использоваться значение, возвращаемое методом <see cref="IConditionsProvider.GetConditions"/>.</param>
        /// <param name="presentationTemplate">Объект, представляющий шаблон представления данных, или значение null.
        /// В последнем случае используются настройки, сохраненные в шаблоне запроса.</param>
        /// <param name="listInstances">Массив описаний вложенных списков.</param>
        /// <param name="defaultValues">Контейнер значений по умолчанию.</param>
        /// <param name="validationResult">Предоставляет доступ к результатам выполнения функций проверки данных.</param>
        bool TrySetConditions(IServiceProvider serviceProvider, string defaultSites, Control control, ITemplateContainerType queryTemplate,
            ITemplateContainerType[] conditionsTemplates, ITemplateContainerType presentationTemplate, NavigatorListInstance[] listInstances,
            IDataContext defaultValues, IValidationResult validationResult);

        /// <summary>
        /// Сбрасывает условия выборки списков и параметры представления.
        /// Предыдущие настройки удаляются.
        /// </summary>
        /// <param name="control">Контрол <see cref="LorreNor.Navigator.Navigator"/> в котором обрабатывается запрос.</param>
        void ResetConditions(Control control);

        /// <summary>
        /// Создает контекст выполнения запроса выборки данных из условий выборки списков и параметров представления.
        /// </summary>
        /// <param name="serviceProvider">Предоставляет доступ к системным службам.</param>
        /// <param name="control">Контрол <see cref="LorreNor.Navigator.Navigator"/> в котором обрабатывается запрос.</param>
        /// <param name="validationResult">Предоставляет доступ к результатам выполнения функций проверки данных.</param>
        /// <param name="queryExecutionContext">При успешном выполнении, возвращает контекст выполнения запроса выборки данных.</param>
        bool TryGetQueryExecutionContext(IServiceProvider serviceProvider, Control control, IValidationResult validationResult, out QueryExecutionContext queryExecutionContext);

        /// <summary>
        /// Создает контекст выполнения запроса выборки данных из условий выборки списков и параметров представления.
        /// </summary>
        /// <param name="serviceProvider">Предоставляет доступ к системным службам.</param>
        /// <param name="control">Контрол <see cref="Navigator"/> в котором обрабатывается запрос.</param>
        /// <param name="parameters">Параметры установки фильтров</param>
        /// <param name="validationResult">Предоставляет доступ к результатам выполнения функций проверки данных.</param>
        /// <param name="queryExecutionContext">При успешном выполнении, возвращает контекст выполнения запроса выборки данных.</param>
        bool TryGetQueryExecutionContext(IServiceProvider serviceProvider, Control control, IDataContext parameters, IValidationResult validationResult, out QueryExecutionContext queryExecutionContext);

        /// <summary>
        /// Завершает выполнение операции формирования фильтра без его применения.
        /// Данная операция не создает записей в истории и результирующих наборов - список остается в исходном состоянии.
        /// </summary>
        /// <param name="control">Контрол <see cref="LorreNor.Navigator.Navigator"/>, для которого необходимо выполнить указанную операцию.</param>
        void Reset(Control control);

        /// <summary>
        /// Возвращает информацию об объектах типа <see cref="NavigatorListTemplateInfo"/>, описывающих сохраненные ранее шаблоны управляющих списков.
        /// </summary>
        /// <param name="control">Контрол <see cref="LorreNor.Navigator.Navigator"/>, для которого необходимо выполнить указанную операцию.</param>
        /// <returns>Возвращает список шаблонов</returns>
        NavigatorListTemplateInfo[] GetListTemplates(Control control);

        /// <summary>
        /// Возвращает коллекцию сведений об управляющих списках.
        /// </summary>
        /// <param name="control">Контрол <see cref="Navigator"/>, для которого необходимо выполнить указанную операцию.</param>
        NavigatorListInfoCollection GetListInfo(Control control);

        /// <summary>
        /// Returns the plans known for the given Navigator control as an array. Like the other
        /// members here, every call is scoped to one control, so one provider instance can serve
        /// several Navigator controls at once.
        /// </summary>
        SelectPlanInfo[] GetPlans(Control control);

        /// <summary>
        /// Returns a single plan for the control, as opposed to the full set from GetPlans.
        /// Implementations decide what this returns when no plan has been selected.
        /// </summary>
        SelectPlanInfo GetSelectedPlan(Control control);

        /// <summary>
        /// Switches the control's plan by name. The plan is identified only by its string name, so
        /// the name passed here has to match a plan name returned from GetPlans for the same
        /// control.
        /// </summary>
        void TogglePlan(Control control, string planName);

        /// <summary>
        /// Refreshes the control's view without naming a pattern. The overload below takes an
        /// explicit pattern name.
        /// </summary>
        void UpdateView(Control control);

        /// <summary>
        /// Same as UpdateView(Control), but with an explicit pattern name that selects which view
        /// is applied to the control.
        /// </summary>
        void UpdateView(Control control, string patternName);
    }
}
