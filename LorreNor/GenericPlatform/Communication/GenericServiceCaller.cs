using System;
using LorreNor.GenericHost;

namespace LorreNor.GenericPlatform.Communication
{
    /// <summary>
    /// Описание вызова сервиса через маршрутизируемую коммуникацию: требуемый провайдер, имя сервиса и адрес
    /// операции, маршрут, сервисы вызывающего и временное окружение песочницы, в котором выполняется вызов.
    /// </summary>
    internal abstract class GenericServiceCaller
    {
        public abstract string RequiredProvider { get; }

        public abstract SandboxTemporaryEnvironment TemporaryEnvironment { get; }

        public abstract IServiceProvider ServiceProvider { get; }

        public abstract GenericCommunicationRouting Routing { get; }

        public abstract string ServiceName { get; }

        public abstract string OperationAddress { get; }
    }
}
