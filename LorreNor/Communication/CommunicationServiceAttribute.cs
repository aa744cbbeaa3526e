using System;

namespace LorreNor.Communication
{
    /// <summary>
    /// Атрибут, определяющий способ регистрации данного сервиса в системе коммуникационных сервисов.
    /// Должен быть определен как атрибут класса-реализации сервиса.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class CommunicationServiceAttribute : Attribute
    {
        /// <summary>
        /// Позволяет указать участие данного серверного контракта в работе <see cref="IServerContextService"/>
        /// </summary>
        public CommunicationServiceAttribute()
        {
        }

        /// <summary>
        /// Устанавливает имена данного сервиса внутри системы коммуникационных сервисов.
        /// </summary>
        /// <param name="names">Список имен сервиса, разделенный запятой.</param>
        public CommunicationServiceAttribute(string names)
        {
            // Names is kept as one comma-separated string and is not split or validated here. With
            // the parameterless constructor it stays null.
            Names = names;
        }

        /// <summary>
        /// Устанавливает режим инициализации данного сервиса. По умолчанию АПИ создает экземпляр сервиса с помощью метода
        /// <see cref="Activator.CreateInstance(Type)"/>. Однако не обычных случаях это неудобно, так как серверные контракты
        /// зачастую имеют ссылки на рабочие сервера и для их создания требуется IoC-подход. В этом случае следует применять
        /// режим инициализации <see cref="ServiceInstanceMode.SelfManaged"/> и использовать <see cref="ISelfManagedServerContract"/>
        /// для заведения контрактов самостоятельно.
        /// </summary>
        /// <param name="instanceMode"></param>
        public CommunicationServiceAttribute(ServiceInstanceMode instanceMode)
        {
            // InstanceMode is get-only, so it can be set only through a constructor. The name-only
            // and parameterless constructors leave it at the enum's default value.
            InstanceMode = instanceMode;
        }

        /// <summary>
        /// Устанавливает имена данного сервиса и способ его инициализации.
        /// </summary>
        /// <param name="names">Список имен сервиса, разделенный запятой.</param>
        /// <param name="instanceMode">Способ инициализации контракта</param>
        public CommunicationServiceAttribute(string names, ServiceInstanceMode instanceMode)
        {
            Names = names;
            InstanceMode = instanceMode;
        }

        /// <summary>
        /// Получает способ инициализации данного сервиса.
        /// </summary>
        public ServiceInstanceMode InstanceMode { get; }
        
        /// <summary>
        /// Устанавливает или получает имена данного сервиса.
        /// Задаются в виде списка строк, разделенных запятыми.
        /// </summary>
        public string Names { get; set; }

        /// <summary>
        /// Устанавливает или получает имена сайтов, разрешенных к подключению к данному серверному контракту.
        /// Задаются в виде строк, разделенных запятыми. Если символ "*" указан первым, доступ сайтов рассматривается нежелающим, 
        /// т.е указанные имена будут указывать на "ЧС", в противном случае (символ "*" отсутствует, указан последним) указанные в списке
        /// (если таковые имеются) сайты будут рассматриваться как желающие на доступ к серверу.
        /// </summary>
        public string Sites { get; set; }
    }
}
