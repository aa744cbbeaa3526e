using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanneTra.Security.Authentication;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Shell;

namespace Shell
{
    /// <summary>
    /// Сведения "О программе", которые хост отдает оболочке: программа (имя и версия сборки программы), загруженные сборки
    /// платформы (сборка оболочки и сборки, которые на нее ссылаются) и пользователь, выполнивший вход (по клеймам принципала процесса).
    /// Сведения собираются при каждом запросе. Описания изменений версии у хоста нет.
    /// </summary>
    internal sealed class HostAboutInfoService : IAboutInfoService
    {
        public string HotfixDescription => null;

        public List<AboutInfoGroup> GetAboutInfo()
        {
            var program = typeof(Program).Assembly;
            var programGroup = new AboutInfoGroup { Name = "Программа" };
            programGroup.Items.Add(new AboutInfoItem { Name = "Наименование", Info = program.GetName().Name });
            programGroup.Items.Add(new AboutInfoItem { Name = "Версия", Info = program.GetName().Version.ToString() });

            var platform = typeof(ShellApplication).Assembly;
            var platformName = platform.GetName().Name;
            var assembliesGroup = new AboutInfoGroup { Name = "Сборки платформы" };
            assembliesGroup.Items.AddRange(AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a != program && !a.IsDynamic && (a == platform || a.GetReferencedAssemblies().Any(r => r.Name == platformName)))
                .Select(a => a.GetName())
                .OrderBy(n => n.Name, StringComparer.OrdinalIgnoreCase)
                .Select(n => new AboutInfoItem { Name = n.Name, Info = n.Version.ToString() }));

            var userGroup = new AboutInfoGroup { Name = "Пользователь" };
            userGroup.Items.Add(new AboutInfoItem { Name = "Имя", Info = AcpIdentityHelper.CurrentUserName });
            userGroup.Items.Add(new AboutInfoItem { Name = "SID", Info = AcpIdentityHelper.CurrentUserSid });

            return new List<AboutInfoGroup> { programGroup, assembliesGroup, userGroup };
        }

        /// <summary>
        /// Клеймы пользователя, выполнившего вход: по строке "тип: значение".
        /// </summary>
        public string GetRawUserInfo()
        {
            var text = new StringBuilder();
            var identity = AcpIdentityHelper.GetCurrent();
            if (identity != null)
            {
                foreach (var claim in identity.Claims)
                    text.AppendLine(claim.Type + ": " + claim.Value);
            }

            return text.ToString();
        }
    }
}
