using System;
#nullable enable

namespace LorreNor.GenericPlatform.GenericServiceModel
{
    /// <summary>Сеть отправки запроса частей бизнес-процесса.</summary>
    public static class GenericWebServiceNetwork
    {
        /// <summary>Балансировщик доменного адреса.</summary>
        public const String Balancer = "balancer";

        /// <summary>Публичный доменный адрес.</summary>
        public const String Public = "public";

        /// <summary>Частный доменный адрес.</summary>
        public const String Private = "private";
    }
}
