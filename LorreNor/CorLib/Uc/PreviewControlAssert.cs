/*
 * Defines the predefined asserts for failures while choosing, creating and ranking the control
 * context that displays preview content. The base class shares one user-action text, which
 * suggests installing the current version of the application and sending logs to support.
 * ControlContextRankDetermine alone replaces it with advice to contact the control's developer.
 * Each private subclass overrides the description and builds it from the content type and the
 * model type reported for the stage. No instance has a delegate, so the texts always come from
 * these overrides and the PreviewAssert defaults.
 */
namespace LorreNor.CorLib.Uc
{
    internal class PreviewControlAssert : PreviewAssert
    {
        /// <summary>
        /// Leaves the delegate null, so each public getter of PreviewAssert always reaches the
        /// Internal overrides.
        /// </summary>
        protected PreviewControlAssert() { }

        
        /// <summary>
        /// Applies to every instance except ControlContextRankDetermine, which overrides it.
        /// </summary>
        protected override string GetUserActionsInternal(PreviewStage stage, PreviewControlContext controlContext)
        {
            return $"Возможно, приложение установлено некорректно. "+
                    $"Необходимо установить актуальную версию приложения. " +
                    $"Если ошибка буде повторяться, нужно обратиться в службу поддерки и предоставить логи из RTM";
        }

        /// <summary>
        /// Событие инициируется в случае, если не удалось определить контекст, в котором будет отображаться содержимое
        /// </summary>

        public static readonly PreviewControlAssert ControlContextDetermine = new ControlContextDetermineAssert();

        /// <summary>
        /// Событие инициируется в случае, если метод получения контекстов для заданной типов объекта вернул пустой список
        /// </summary>
        public static readonly PreviewControlAssert ControlContextMetdataNotFound = new ControlContextsNotFoundAssert();

        /// <summary>
        /// Событие инициируется в случае, если не удалось создать ни одного контекста для заданных метаданных
        /// </summary>
        public static readonly PreviewControlAssert ControlContextNotCreated = new ControlContextNotCreatedAssert();

        /// <summary>
        /// События инициериется в случае, если контекст не создан или проверка возможности заданного контекста выполнение вернула ошибку
        /// </summary>
        public static readonly PreviewControlAssert ControlContextRankDetermine = new ControlContextRankDetermineAssert();

        /// <summary>
        /// Собтытие инициируется в случае, если контроллер или разработчик контроллера передал контекст неизвестного типа
        /// </summary>
        public static readonly PreviewControlAssert UnkownContext = new UnkownContextAssert();

        /// <summary>
        /// Событие инициирется в случае, если ни для одного из способов просмовтра не сформирован контект просмотра
        /// </summary>
        public static readonly PreviewControlAssert AllControlContextsNotCreated = new AllControlContextsNotCreatedAssert();

        #region private class
        private class ControlContextDetermineAssert : PreviewControlAssert
        {
            protected override string GetDescriptionInternal(PreviewStage stage, PreviewControlContext controlContext)
            {
                // Through ?. and ??, a null model type is shown as an empty string and the
                // description is still built; every subclass below uses the same pattern.
                return $"Для содержииого типа + \"{controlContext.PreviewContentType}\" м модели данных "+
                        $"{PreviewControlContextExtensions.GetModelTpe(controlContext, stage)?.ToString()??string.Empty} не удалось определить контекст";
            }
               
        }

        /// <summary>
        /// Backs the ControlContextMetdataNotFound field and reports that no metadata was found for
        /// the content and model types.
        /// </summary>
        private class ControlContextsNotFoundAssert : PreviewControlAssert
        {
            protected override string GetDescriptionInternal(PreviewStage stage, PreviewControlContext controlContext)
            {
                return $"Для содержииого типа + \"{controlContext.PreviewContentType}\" м модели данных " +
                        $"{PreviewControlContextExtensions.GetModelTpe(controlContext, stage)?.ToString() ?? string.Empty} не удалось обнаружить метаданные";
            }
        }

        /// <summary>
        /// Differs from the other asserts by adding the context's control name at the end of the
        /// description.
        /// </summary>
        private class ControlContextNotCreatedAssert : PreviewControlAssert
        {
            protected override string GetDescriptionInternal(PreviewStage stage, PreviewControlContext controlContext)
            {
                return $"Для содержииого типа + \"{controlContext.PreviewContentType}\" м модели данных " +
                        $"{PreviewControlContextExtensions.GetModelTpe(controlContext, stage)?.ToString() ?? string.Empty} не удалось создать контекст для контрола"+
                        controlContext.ControlName;
            }
        }

        private class ControlContextRankDetermineAssert : PreviewControlAssert
        {
            /// <summary>
            /// Names, in quotes, the control whose suitability check failed.
            /// </summary>
            protected override string GetDescriptionInternal(PreviewStage stage, PreviewControlContext controlContext)
            {
                return $"Для содержииого типа + \"{controlContext.PreviewContentType}\" м модели данных " +
                        $"{PreviewControlContextExtensions.GetModelTpe(controlContext, stage)?.ToString() ?? string.Empty} проверка возможности использования " +
                        $"контроала \"{controlContext.ControlName}\" завершилась неудачно";
            }

            /// <summary>
            /// Points the user to the control's developer instead of the base class's generic
            /// reinstall advice.
            /// </summary>
            protected override string GetUserActionsInternal(PreviewStage stage, PreviewControlContext controlContext)
            {
                return $"Обратитесь в поддержку разаработчика контрола \"{controlContext.ControlName}\"";
            }
        }

        /// <summary>
        /// Backs UnkownContext; only the closing phrase of its description differs from the sibling
        /// asserts.
        /// </summary>
        private class UnkownContextAssert : PreviewControlAssert
        {
            protected override string GetDescriptionInternal(PreviewStage stage, PreviewControlContext controlContext)
            {
                return $"Для содержииого типа + \"{controlContext.PreviewContentType}\" м модели данных "+
                        $"{PreviewControlContextExtensions.GetModelTpe(controlContext, stage)?.ToString() ?? string.Empty} получен неподдерживаемвый контекст";
            }
        }

        /// <summary>
        /// Backs AllControlContextsNotCreated, the case where no viewing method got a context; the
        /// other texts come from the base classes.
        /// </summary>
        private class AllControlContextsNotCreatedAssert : PreviewControlAssert
        {
            protected override string GetDescriptionInternal(PreviewStage stage, PreviewControlContext controlContext)
            {
                return $"Для содержииого типа + \"{controlContext.PreviewContentType}\" м модели данных " +
                        $"{PreviewControlContextExtensions.GetModelTpe(controlContext, stage)?.ToString() ?? string.Empty} не удалось создать ни одного контекста для контролов просмотра. ";
            }
        }

        #endregion
    }
}
