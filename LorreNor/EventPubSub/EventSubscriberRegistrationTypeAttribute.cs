using System;

namespace LorreNor.EventPubSub
{
    /// <summary>
    /// Указывает способ регистрации подписчика событийных сообщений на событийный сервис.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class EventSubscriberRegistrationTypeAttribute : Attribute
    {
        /// <summary>
        /// Получение способа регистрации подписчика событийных сообщений.「set」: Задание способа регистрации подписчика событийных сообщений. 
        /// </summary>
        public EventSubscriberRegistrationType RegistrationType { get; private set; }

        /// <summary>
        /// Создание экземпляра класса <see cref="EventSubscriberRegistrationTypeAttribute" /> с указанием способа регистрации подписчика событийных сообщений.
        /// </summary>
        /// <param name="type">Способ регистрации подписчика событийных сообщений. (<see cref="EventSubscriberRegistrationType" /> )</param>
        public EventSubscriberRegistrationTypeAttribute(EventSubscriberRegistrationType type)
        {
            // The setter is private, so the registration type is fixed when the attribute is
            // applied to the class.
            RegistrationType = type;
        }
    }

}
