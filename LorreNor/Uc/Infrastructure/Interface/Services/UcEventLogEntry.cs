using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
    /// <summary>
    /// Параметр записи регистрации событий
    /// </summary>
    public sealed class UcEventLogEntryParameter
    {
        /// <summary>
        /// Имя параметра
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Значение параметра
        /// </summary>
        [XmlAttribute("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Сериализуемые данные записи регистрации событий
    /// </summary>
    [XmlRoot("Entry")]
    public sealed class UcEventLogEntrySerializableData
    {
        /// <summary>
        /// Время входа в систему
        /// </summary>
        [XmlAttribute("loginTime")]
        public DateTime LoginTime { get; set; }

        /// <summary>
        /// Время создания записи
        /// </summary>
        [XmlAttribute("entryTime")]
        public DateTime EntryTime { get; set; }

        /// <summary>
        /// Человеческое имя подсистемы
        /// </summary>
        [XmlAttribute("subsystem")]
        public string SubsystemUfName { get; set; }

        /// <summary>
        /// Версия подсистемы
        /// </summary>
        [XmlAttribute("version")]
        public string SubsystemVersion { get; set; }

        /// <summary>
        /// Имя пользователя процесса
        /// </summary>
        [XmlAttribute("pUserName")]
        public string ProcessUserName { get; set; }

        /// <summary>
        /// Имя пользователя подсистемы
        /// </summary>
        [XmlAttribute("sUserName")]
        public string SubsystemUserName { get; set; }

        /// <summary>
        /// Имя активного окна
        /// </summary>
        [XmlAttribute("activeWindowName")]
        public string ActiveWindowName { get; set; }

        /// <summary>
        /// Имя контейнера окна
        /// </summary>
        [XmlAttribute("windowName")]
        public string WindowName { get; set; }

        /// <summary>
        /// Идентификатор инстанса
        /// </summary>
        [XmlAttribute("instance")]
        public string ApplicationInstance { get; set; }

        /// <summary>
        /// Идентификатор функции
        /// </summary>
        [XmlAttribute("function")]
        public string ApplicationFunction { get; set; }

        /// <summary>
        /// Источник данных
        /// </summary>
        [XmlAttribute("dataSource")]
        public string DataSource { get; set; }

        /// <summary>
        /// Тип записи
        /// </summary>
        [XmlAttribute("entryType")]
        public EventLogEntryType EntryType { get; set; }

        /// <summary>
        /// Уровень
        /// </summary>
        [XmlAttribute("entryLevel")]
        public EventLogEntryLevel EntryLevel { get; set; }

        /// <summary>
        /// Категория
        /// </summary>
        [XmlAttribute("category")]
        public string Category { get; set; }

        /// <summary>
        /// Сообщение (форматированный текст в формате html)
        /// </summary>
        [XmlAttribute("description")]
        public string Description { get; set; }

        /// <summary>
        /// Параметры записи
        /// </summary>
        [XmlArrayItem("P")]
        public List<UcEventLogEntryParameter> Parameters { get; set; }

    }
}
