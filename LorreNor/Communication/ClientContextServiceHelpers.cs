using System;

namespace LorreNor.Communication
{
    /// <summary>
    /// Предоставляет вспомогательные методы для работы с коммуникационным контекстом клиента.
    /// </summary>
    public static class ClientContextServiceHelpers
    {
        /// <summary>
        /// Создает прокси-объект для подключения по указанному контракту с удаленным сервисом построенном на подключенном коммуникационном слое
        /// </summary>
        /// <param name="serviceProvider">Провайдер сервисов. Не может быть null.</param>
        /// <param name="siteName">Имя сайта к сервису которого необходимо подключиться. Если не указано или указано специальное
        /// значение __default, то используется сайт по умолчанию.</param>
        /// <typeparam name="TContractType">Тип контракта удаленного сервиса</typeparam>
        /// <returns>Прокси-объект, реализующий тип контракта <typeparamref name="TContractType"/></returns>
        public static TContractType CreateCommunicationProxy<TContractType>(this IServiceProvider serviceProvider, string siteName)
            where TContractType: class
        {
            // The check comes before the service lookup because GetService is called on this
            // provider. The method is an extension, so a null receiver reaches this line instead
            // of failing at the call site.
            if(serviceProvider == null) throw new ArgumentNullException(nameof(serviceProvider));

            // Находим основной класс (первую точку входа) клиентской части коммуникационного контекста
            var communicationAgent = (CommunicationAgent)serviceProvider.GetService(typeof(CommunicationAgent));

            // Если основного класса не нашли, получается, что подсистема коммуникаций не подключена
            // об этом выбрасываем ошибку
            if (communicationAgent == null) throw new NotSupportedException("В данной среде не подключены коммуникации через коммуникационный слой.");

            // обращаемся к первой точке входа чтобы создать прокси для вызова контракта
            return communicationAgent.CreateLowLevelProxy<TContractType>(serviceProvider, siteName);
        }
    }
}
