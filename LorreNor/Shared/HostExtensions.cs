/*
 * A call to GetService on a host fails at compile time, because the Obsolete attribute is
 * error-level, and at run time with NotSupportedException.
 */
using System;
using System.Security.Principal;

namespace LorreNor.Shared
{
    public static class HostExtensions
    {
        [Obsolete("Инфраструктура сервисов хоста устарела и будет удалена в последующих версиях", true)]
        public static T GetService<T>(this IHost host)
        {
            throw new NotSupportedException("Получение сервисов через хост запрещено");
        }
    }
}
