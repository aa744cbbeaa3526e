/*
 * Groups the four servicing types along two axes, automatic versus manual and calling versus
 * non-calling, and maps between servicing types and host roles. ToHostRole and
 * GetServicingTypeCodesForRole agree: each of the four types appears in the array returned for its
 * own role. IsApServicing holds exactly for the types mapped to AutomaticProcesses.
 */
using System;
using System.Diagnostics;

namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Вспомогательный класс для работы с комбинациями типов обслуживания.
    /// </summary>
    public static class ServicingTypeCodes
    {
        /// <summary>
        /// Признак, что обслуживание происходит автоматически.
        /// </summary>
        public static bool IsApServicing(this ServicingType servicing)
        {
            // Automatic side of the split. IsUcServicing below covers the other two types, so each
            // of the four named types satisfies exactly one of the two.
            return servicing == ServicingType.CallingServicing || servicing == ServicingType.AutomaticServicing;
        }

        /// <summary>
        /// Признак, что обслуживание происходит человеком.
        /// </summary>
        public static bool IsUcServicing(this ServicingType servicing)
        {
            return servicing == ServicingType.ManualCallingServicing || servicing == ServicingType.ManualServicing;
        }

        /// <summary>
        /// Признак, что шаг является вызывающим.
        /// </summary>
        public static bool IsCallingServicing(this ServicingType servicing)
        {
            // Cuts across the other two checks: CallingServicing is automatic and calling, while
            // ManualCallingServicing is manual and calling.
            return servicing == ServicingType.ManualCallingServicing || servicing == ServicingType.CallingServicing;
        }

        /// <summary>
        /// Возвращает роль ответственного хоста.
        /// </summary>
        public static HostRole ToHostRole(this ServicingType servicingType)
        {
            switch (servicingType)
            {
                case ServicingType.CallingServicing:
                {
                    return HostRole.AutomaticProcesses;
                }
                case ServicingType.ManualServicing:
                {
                    return HostRole.UnifiedClient;
                }
                case ServicingType.AutomaticServicing:
                {
                    return HostRole.AutomaticProcesses;
                }
                case ServicingType.ManualCallingServicing:
                {
                    return HostRole.UnifiedClient;
                }
                // Any value outside the four named types, such as an undefined cast integer,
                // throws.
                default:
                {
                    throw new ArgumentOutOfRangeException("servicingType");
                }
            }
        }

        /// <summary>
        /// Возвращает типы обслуживания, доступные для данной роли.
        /// </summary>
        public static ServicingType[] GetServicingTypeCodesForRole(HostRole role)
        {
            switch (role)
            {
                case HostRole.AutomaticProcesses:
                {
                    return new[] {ServicingType.AutomaticServicing, ServicingType.CallingServicing};
                }
                case HostRole.InteractiveServices:
                {
                    // No servicing type belongs to InteractiveServices, so callers get an empty
                    // array rather than an exception.
                    return new ServicingType[0];
                }
                case HostRole.UnifiedClient:
                {
                    return new[] {ServicingType.ManualServicing, ServicingType.ManualCallingServicing};
                }
                default:
                {
                    // Debug.Assert fires only in builds with DEBUG defined; otherwise an unknown
                    // role yields an empty array without complaint.
                    Debug.Assert(false, "Должно работать все от и до.");
                    return new ServicingType[0];
                }
            }
        }
    }
}
