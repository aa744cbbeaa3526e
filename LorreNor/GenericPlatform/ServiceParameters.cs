using System;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Базовый класс параметров запроса к сервису; наследники сериализуются вместе с запросом.
    /// </summary>
    [Serializable]
    public abstract class ServiceParameters
    {
    }
}
