/*
 * Builds the three user-facing texts of a preview error or event: a short description, advice on
 * what to do, and extended diagnostic data. Each public getter first asks an optional delegate
 * assert and uses its answer if it is non-empty. Otherwise it falls back to this instance's
 * overridable Internal method. Subclasses change wording by overriding those Internal methods,
 * while a delegate such as a StringFormatAssert can supply any single text and leave the rest to
 * the subclass. For example, a StringFormatAssert with only a description template returns an
 * empty user action, so the outer assert's own GetUserActionsInternal text is used.
 */
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace LorreNor.CorLib.Uc
{
    internal class PreviewAssert
    {
        /// <summary>
        /// Optional assert that every public getter consults first; when it is null, the Internal
        /// methods always decide.
        /// </summary>
        private readonly PreviewAssert deleagateAssert;

        /// <summary>
        /// Defaults to an Error event type with no delegate.
        /// </summary>
        protected PreviewAssert() : this(TraceEventType.Error, null) { }

        protected PreviewAssert(PreviewAssert deleagateAssert) : this(TraceEventType.Error, deleagateAssert) { }
        protected PreviewAssert(TraceEventType eventType,PreviewAssert deleagateAssert)
        {
            this.EventType = eventType;
            this.deleagateAssert = deleagateAssert;
        }

        public TraceEventType EventType { get; }

        // получить краткое описание ошибки/ события
        public string GetDescription(PreviewStage stage, PreviewControlContext controlContext)
        {
            // Calling the delegate's public getter lets that delegate's own delegate answer first,
            // so the innermost non-empty text wins.
            string desc = deleagateAssert?.GetDescription(stage, controlContext);

            if (!string.IsNullOrEmpty(desc))
                return desc;
            else
                return this.GetDescriptionInternal(stage, controlContext);
        }

        protected virtual string GetDescriptionInternal(PreviewStage stage, PreviewControlContext controlContext)
        {
            var controlName = controlContext.ControlName;

            // When the context has no control name, the name is looked up for the given stage; a
            // null result becomes an empty string so the message is still built.
            if (string.IsNullOrEmpty(controlName))
                controlName = PreviewControlContextExtensions.GetBrokenControlName(controlContext, stage)??string.Empty;

            return $"Не удалось отобразить данные типа \"{controlContext.PreviewContentType}\" в контроле {controlName}";
        }



        // получить подробное описание что можно сделать при возникновнии ошибки / события
        public string GetUserActions(PreviewStage stage, PreviewControlContext controlContext)
        {
            var userAction = deleagateAssert?.GetUserActions(stage, controlContext);

            if (!string.IsNullOrEmpty(userAction))
                return userAction;
            else
                return this.GetUserActionsInternal(stage, controlContext);
        }

        /// <summary>
        /// Получить подробное описание что можно сделать для устранения ошибки/ или для понимания события
        /// </summary>
        protected virtual string GetUserActionsInternal(PreviewStage stage, PreviewControlContext controlContext)
        {
            return "Обратитесь в службу поддержки и предоставьте данные об ошибке - снимки экрана, логи из RTM на момент возникновения ошибки";
        }

        /// <summary>
        /// Получить расширенное описание ошибки/ или события
        /// </summary>
        public string GetExtendedData(PreviewStage stage, PreviewControlContext controlContext)
        {
            var extendedData = deleagateAssert?.GetExtendedData(stage, controlContext);

            if (!string.IsNullOrEmpty(extendedData))
                return extendedData;
            else
                return this.GetExtendedDataInternal(stage, controlContext);

        }

        /// <summary>
        /// Получить расширенное описание ошибки/ или для понимания события
        /// </summary>
       
        protected virtual string GetExtendedDataInternal( PreviewStage stage, PreviewControlContext controlContext)
        {
            // The pieces are joined with "; " separators, and the exception message, when there is
            // one, comes last.
            var extendedData = new StringBuilder();

            //добавляем стадию, на которой произошла ошибка
            extendedData.Append($"Этап процесса просмотра: {stage.GetStageDescription(controlContext)}; ");
           
            // спец данные об просмотрваиемом объекте
            extendedData.Append($"тип данных: \"{controlContext.PreviewContentType}\"; ");
            extendedData.Append($"наименование данных: \"{controlContext.PreviewContentName}\"; ");
            extendedData.Append($"источник данных: \"{controlContext.PreviewContentSource}\"; ");

            //  добавляем экшепшен к описанию ошибки если есть
            var exception = PreviewControlContextExtensions.GetException(controlContext, stage);

            // If no exception is recorded for the stage, the text ends after the source entry.
            if (exception!=null)
                extendedData.Append($"мсключение: {exception.Message}");

            return extendedData.ToString();
        }

        /// <summary>
        /// Предопределенные сообщения об ошибке
        /// </summary>
        public static readonly PreviewAssert Undefimed = new PreviewAssert();
    }
}
