using System;

namespace LorreNor.Communication
{
    /// <summary>
    /// Представляет основной класс (первую точку входа) клиентской части коммуникационного контекста 
    /// </summary>
    internal abstract class CommunicationAgent
    {
        /// <summary>
        /// Абстрактный метод для создания дополнительных слоев прокси классов поверх TransparentProxy
        /// </summary>
        /// <param name="serviceProvider">Провайдер сервисов</param>
        /// <param name="siteName">Имя сайта</param>
        /// <typeparam name="TContractType">Тип Интерфейса-контракта</typeparam>
        /// <returns>Возвращает первую точку входа - прокси объект реализующий интерфейс контракта</returns>
        public abstract TContractType CreateLowLevelProxy<TContractType>(IServiceProvider serviceProvider, string siteName)
            where TContractType: class;
    }
}
