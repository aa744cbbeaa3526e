using System;
using System.Windows.Forms;

using LorreNor.Templates;
using LorreNor.Templates.Navigator;
using LorreNor.Templates.Query;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Предоставляет возможность устанавливать настройки сетки и получать сводную информацию о списке.
    /// </summary>
    public interface IPresentationProvider
    {
        /// <summary>
        /// Устанавливает параметры представления данных в Дизайнере Navigator.
        /// </summary>
        /// <param name="serviceProvider">Предоставляет доступ к системным службам.</param>
        /// <param name="control">Контрол <see cref="LorreNor.Navigator.Navigator"/> в котором обрабатывается запрос.</param>
        /// <param name="value">Шаблон, обеспечивающий хранение настроек представления данных,
        /// либо значение null, в случае вызова метода <see cref="LorreNor.Navigator.IPresentationProvider.Reset"/>
        /// или если упралвяющий список представляет собой вложенный список</param>
        [Obsolete("Данный метод не использует справочники и будет удален")]
        void SetPresentation(IServiceProvider serviceProvider, Control control, ITemplateContainerType value);

        /// <summary>
        /// Устанавливает параметры представления данных в Дизайнере Navigator.
        /// </summary>
        /// <param name="serviceProvider">Предоставляет доступ к системным службам.</param>
        /// <param name="communicationContextName">Наименование контекста взаимодействия.</param>
        /// <param name="control">Контрол <see cref="LorreNor.Navigator.Navigator"/> в котором обрабатывается запрос.</param>
        /// <param name="value">Шаблон, обеспечивающий хранение настроек представления данных,
        /// либо значение null, в случае вызова метода <see cref="LorreNor.Navigator.IPresentationProvider.Reset"/>
        /// или если упралвяющий список представляет собой вложенный список</param>
        void SetPresentation(IServiceProvider serviceProvider, string communicationContextName, Control control, ITemplateContainerType value);

        /// <summary>
        /// Устанавливает параметры представления данных в Дизайнере Navigator.
        /// </summary>
        /// <param name="serviceProvider">Предоставляет доступ к системным службам.</param>
        /// <param name="communicationContextName">Наименование контекста взаимодействия.</param>
        /// <param name="sites">Магазины для запроса</param>
        /// <param name="control">Контрол <see cref="LorreNor.Navigator.Navigator"/> в котором обрабатывается запрос.</param>
        /// <param name="value">Шаблон, обеспечивающий хранение настроек представления данных,
        /// либо значение null, в случае вызова метода <see cref="LorreNor.Navigator.IPresentationProvider.Reset"/>
        /// или если упралвяющий список представляет собой вложенный список</param>
        void SetPresentation(IServiceProvider serviceProvider, string communicationContextName, string sites, Control control, ITemplateContainerType value);

        /// <summary>
        /// Убирает у <see cref="LorreNor.Navigator.Navigator"/> шаблоны представления данных и настроек запроса.
        /// </summary>
        /// <param name="control">Контрол, на который действие расопространяется</param>
        void Reset(Control control);

        /// <summary>
        /// Возвращает шаблон, обеспечивающий хранение настроек представления данных,
        /// либо значение null, если шаблон не установлен или если упралвяющий список
        /// находится в <see cref="LorreNor.Navigator.NavigatorLayout.Simple"/>.
        /// </summary>
        /// <param name="control">Контрол <see cref="LorreNor.Navigator.Navigator"/> в котором обрабатывается запрос.</param>
        ITemplateContainerType GetPresentation(Control control);
    }
}
