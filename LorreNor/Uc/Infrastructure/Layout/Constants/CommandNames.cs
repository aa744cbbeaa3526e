namespace LorreNor.Uc.Infrastructure.Layout.Constants
{
    /// <summary>
    /// Класс обеспечит использования ASCil-кодов имен команд вместо русских название команд
    /// </summary>
    public class CommandNames : Interface.Constants.CommandNames
    {
        /// <summary>
        /// Имя метода обработки команд 
        /// </summary>
        private const string FixedPrefix = "command:UnifiedClient.CAI.Layout.";

        /// <summary>
        /// Сброс диалога опций по умолчаниию
        /// </summary>
        public const string UcOptionsDefaultCommand = FixedPrefix + "OptionsDefault";

        /// <summary>
        /// Применить опции
        /// </summary>
        public const string UcOptionsApplyCommand = FixedPrefix + "OptionsApply";

        /// <summary>
        /// Применить опции в архив.
        /// </summary>
        public const string UcOptionsAtoApplyCommand = FixedPrefix + "OptionsAtoApply";

        /// <summary>
        /// Сохранить все опции в файл
        /// </summary>
        public const string UcOptionsSaveAllCommand = FixedPrefix + "OptionsSaveAll";

        /// <summary>
        /// Читать из файла все опции
        /// </summary>
        public const string UcOptionsReadAllCommand = FixedPrefix + "OptionsReadAll";

        /// <summary>
        /// Обновить журнал протокола
        /// </summary>
        public const string UcJournalRefreshCommand = FixedPrefix + "JournalRefresh";

        /// <summary>
        /// Очистить журнал протокола
        /// </summary>
        public const string UcJournalClearCommand = FixedPrefix + "JournalClear";

        /// <summary>
        /// Урезать журнал протокола
        /// Оставить последние записи
        /// </summary>
        public const string UcJournalTruncateCommand = FixedPrefix + "JournalTruncate";

        /// <summary>
        /// Сохранить просмотренный в данный момент журнал
        /// в файл
        /// </summary>
        public const string UcJournalSaveAllCommand = FixedPrefix + "JournalSaveAll";

        /// <summary>
        /// Прочитать файл того же формата как журнал,
        /// и отобразить его
        /// </summary>
        public const string UcJournalReadAllCommand = FixedPrefix + "JournalReadAll";
    };
}
