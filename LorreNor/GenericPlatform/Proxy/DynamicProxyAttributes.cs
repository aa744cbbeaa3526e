using System;

namespace LorreNor.GenericPlatform.Proxy
{
    /// <summary>
    /// Отмечает контракт, вызовы которого динамический прокси пропускает через перехватчики.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    public sealed class DynamicProxyInterceptedAttribute : Attribute
    {
        public DynamicProxyInterceptedAttribute(bool intercepted)
        {
            Intercepted = intercepted;
        }

        public bool Intercepted { get; }
    }

    /// <summary>
    /// Прокси контракта дополнительно реализует указанный контракт-расширение.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = true, Inherited = false)]
    public sealed class DynamicProxyExtensionFromAttribute : Attribute
    {
        public DynamicProxyExtensionFromAttribute(Type extensionType)
        {
            ExtensionType = extensionType ?? throw new ArgumentNullException(nameof(extensionType));
        }

        public Type ExtensionType { get; }
    }

    /// <summary>
    /// Контракт служит расширением прокси указанного контракта.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = true, Inherited = false)]
    public sealed class DynamicProxyExtensionToAttribute : Attribute
    {
        public DynamicProxyExtensionToAttribute(Type targetType)
        {
            TargetType = targetType ?? throw new ArgumentNullException(nameof(targetType));
        }

        public Type TargetType { get; }
    }

    /// <summary>
    /// Метод контракта исполняется в процессе вызывающей стороны и не передается по каналу
    /// сервиса.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public sealed class LocalMethodAttribute : Attribute
    {
    }
}
