using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;


namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Определяет шаблон записи журнала.
    /// </summary>
    [Serializable]
    [Obsolete( "Данный тип считается устаревшим. Используйте: IProfilingEntry" )]
    public class LogEntryTemplate
    {
        #region Constructor

        /// <summary>
        /// This constructor leaves the field initializers in effect: empty title, message and
        /// context, Information severity, Debug level, priority 0.
        /// </summary>
        [SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Метод прекомпилированной библиотеки" )]
        protected LogEntryTemplate()
        {
        }

        /// <summary>
        /// Создает копию шаблона.
        /// </summary>
        /// <param name="template">Copy Template.</param>
        public LogEntryTemplate( LogEntryTemplate template )
        {
            // Copies every field one by one, so any field added later must also be added here. A
            // null template throws when its first field is read.
            this._context = template._context;
            this._eventId = template._eventId;
            this._level = template._level;
            this._message = template._message;
            this._priority = template._priority;
            this._severity = template._severity;
            this._subsystemId = template._subsystemId;
            this._title = template._title;
        }

		/// <summary>
		/// Инициализирует шаблон событий.
		/// </summary>
		/// <param name="subsystemId">Идентификатор подсистемы.</param>
		/// <param name="eventId">Идентификатор события в подсистеме.</param>
		public LogEntryTemplate(short subsystemId, int eventId)
			: this(subsystemId, eventId, TraceEventType.Information) {
		}

		/// <summary>
		/// Инициализирует шаблон событий.
		/// </summary>
		/// <param name="subsystemId">Идентификатор подсистемы.</param>
		/// <param name="eventId">Идентификатор события в подсистеме.</param>
		/// <param name="severity">Уровень публикации.</param>
		public LogEntryTemplate(short subsystemId, int eventId, TraceEventType severity)
			: this(subsystemId, eventId, severity, InstrumentationLevel.Debug) {
		}

		/// <summary>
		/// Инициализирует шаблон событий.
		/// </summary>
		/// <param name="subsystemId">Идентификатор подсистемы.</param>
		/// <param name="eventId">Идентификатор события в подсистеме.</param>
		/// <param name="severity">Уровень публикации.</param>
		/// <param name="level">Уровень трассирования.</param>
		public LogEntryTemplate(short subsystemId, int eventId, TraceEventType severity, InstrumentationLevel level)
			: this(subsystemId, eventId, severity, level, null, null) {
		}

		/// <summary>
		/// Инициализирует шаблон событий.
		/// </summary>
		/// <param name="subsystemId">Идентификатор подсистемы.</param>
		/// <param name="eventId">Идентификатор события в подсистеме.</param>
		/// <param name="severity">Уровень публикации.</param>
		/// <param name="level">Уровень трассирования.</param>
		/// <param name="title">Заголовок ошибки.</param>
		/// <param name="message">Форматная строка с описанием ошибки.</param>
		public LogEntryTemplate(short subsystemId, int eventId, TraceEventType severity, InstrumentationLevel level, string title, string message)
			: this(subsystemId, eventId, severity, level, title, message, null, 0) {
		}

		/// <summary>
		/// Инициализирует шаблон событий.
		/// </summary>
		/// <param name="subsystemId">Идентификатор подсистемы.</param>
		/// <param name="eventId">Идентификатор события в подсистеме.</param>
		/// <param name="severity">Уровень публикации.</param>
		/// <param name="level">Уровень трассирования.</param>
		/// <param name="title">Заголовок ошибки.</param>
		/// <param name="message">Форматная строка с описанием ошибки.</param>
		/// <param name="context">Контекст ошибки.</param>
		/// <param name="priority">Приоритет ошибки.</param>
		public LogEntryTemplate(
			short subsystemId,
			int eventId,
			TraceEventType severity,
			InstrumentationLevel level,
			string title,
			string message,
			string context,
			int priority) {
			// Every public constructor except the copy constructor ends here. The shorter
			// overloads pass null for title, message and context, which replaces the String.Empty
			// initializers. For example, new LogEntryTemplate(1, 5) gives Information severity,
			// Debug level, null Title, Message and Context, and Priority 0.
			_subsystemId = subsystemId;
			_eventId = eventId;
			_severity = severity;
			_level = level;
			_title = title;
			_message = message;
			_context = context;
			_priority = priority;
		}

        #endregion

		#region Properties

	    /// <summary>
	    /// Объект, предназначенный для подсчета затраченного времени.
	    /// </summary>
	    public virtual Stopwatch TimeCounter {
	        // Each read returns a new Stopwatch that has not been started. A caller that needs
	        // timing must start it and keep that one instance.
	        get { return new Stopwatch(); }
	    }
        
		/// <summary>
		/// Уровень трассирования.
		/// </summary>
		public InstrumentationLevel Level {
			get { return this._level; }
		}

		/// <summary>
		/// Идентификатор подсистемы.
		/// </summary>
		public short SubsystemId {
			get { return this._subsystemId; }
		}

		/// <summary>
		/// Идентификатор события в подсистеме.
		/// </summary>
		public int EventId {
			get { return this._eventId; }
		}

		/// <summary>
		/// Контекст ошибки.
		/// </summary>
		public string Context {
			get { return this._context; }
		}

		/// <summary>
		/// Форматная строка с описанием ошибки.
		/// </summary>
		public string Message {
			get { return this._message; }
		}

		/// <summary>
		/// Приоритет ошибки.
		/// </summary>
		public int Priority {
			get { return this._priority; }
		}

		/// <summary>
		/// Уровень публикации.
		/// </summary>
		public TraceEventType Severity {
			get { return this._severity; }
		}

		/// <summary>
		/// Заголовок ошибки.
		/// </summary>
		public string Title {
			get { return this._title; }
		}
		#endregion

		#region Fields

		/// <summary>
		/// Идентификатор подсистемы.
		/// </summary>
		protected short _subsystemId;

		/// <summary>
		/// Идентификатор события в подсистеме.
		/// </summary>
		protected int _eventId;

		/// <summary>
		/// Приоритет ошибки.
		/// </summary>
		protected int _priority;

		/// <summary>
		/// Контекст ошибки.
		/// </summary>
		protected string _context = String.Empty;

		/// <summary>
		/// Форматная строка с описанием ошибки.
		/// </summary>
		protected string _message = String.Empty;

		/// <summary>
		/// Уровень публикации.
		/// </summary>
		protected TraceEventType _severity = TraceEventType.Information;

		/// <summary>
		/// Уровень трассирования.
		/// </summary>
		protected InstrumentationLevel _level = InstrumentationLevel.Debug;

		/// <summary>
		/// Заголовок сообщения
		/// </summary>
		protected string _title = String.Empty;
		#endregion
	}
}
