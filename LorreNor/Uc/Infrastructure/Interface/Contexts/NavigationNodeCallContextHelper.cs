using LorreNor.Shared;
using System;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    /// <summary>
    /// Класс, упрощающий работу с <see cref="IDataContext"/> при вызове вложенных прикладных узлов.
    /// </summary>
    [Serializable]
    public class NavigationNodeCallContextHelper : DataContextHelper
    {
        /// <summary>
        /// Конструктор класса <see cref="NavigationNodeCallContextHelper"/>.
        /// </summary>
        /// <param name="context">Исходный <see cref="IDataContext"/>.</param>
        public NavigationNodeCallContextHelper(IDataContext context)
            : base(context) { }

        /// <summary>
        /// Попытаться получить ticketId родительского окна для INCI, в котором был вызван текущий NCI.
        /// </summary>
        ///
        /// <param name="intersystemParentWindowTicketId">Возвращается ticketId или <b>Guid.Empty</b>, если не содержится в данном
        /// <see cref="IDataContext" />.</param>
        ///
        /// <returns><b>true</b>, если значение получено и <paramref name="intersystemParentWindowTicketId" /> содержит
        /// ticketId родительского окна для INCI, в котором был вызван текущий NCI.</returns>
        public bool TryGetIntersystemParentWindowTicketId(out Guid intersystemParentWindowTicketId)
        {
            // Uses the overload without the local-only argument, unlike the lookups in
            // ModalWindowPresentationContextHelper. A false result means this context holds no
            // intersystem parent window ticket for the current call.
            return this.TryGetContextItemValue<Guid>("IntersystemParentWindowTicketId", out intersystemParentWindowTicketId);
        }
    }
}
