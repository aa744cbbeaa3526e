using System;

namespace LorreNor.Communication
{
    /// <summary>
    /// Данный класс предназначен для маркировки дополнительной информации серверных классов   
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class FaultDetailAttribute : Attribute
    {
        /// <summary>
        /// Сериализует указанную информацию и передает ее клиенту при возникновении серверной 
        /// ошибки выполнения.
        /// </summary>
        /// <param name="detailType">Тип информации, которая передается клиенту</param>
        public FaultDetailAttribute(Type detailType)
        {
            // A null type is rejected. AllowMultiple lets one method declare several detail types,
            // and Inherited=false means overrides do not pick them up.
            if (detailType == null) throw new ArgumentNullException(nameof(detailType));

            DetailType = detailType;
        }

        /// <summary>
        /// Получает значение типа дополнительной информации об ошибке сервера.
        /// </summary>
        public Type DetailType { get; }
    }
}
