/*
 * Defines the preview pipeline's stages as static singletons of private nested subclasses, each
 * with a numeric order and a Russian description. Stage orders rise in the order the fields are
 * declared: 10 for ContentCollect, 20, 30, 40, 50, then 100 for ContentShow. Undefinded sits at 0,
 * below all of them. Descriptions from the control-determine stage onward read PreviewContentType
 * from the passed context, and the control-create and show stages also read ControlName.
 */
namespace LorreNor.CorLib.Uc
{
    abstract class PreviewStage
    {
        #region Предопределённые стэйджи
        /// <summary>
        /// Each field is built once, when the type is first used, so code that takes a stage from
        /// here always gets that same shared object.
        /// </summary>
        public static readonly PreviewStage ContentCollect = new StageContentCollect();
        public static readonly PreviewStage ControlDetermine = new StageControlDetermine();
        public static readonly PreviewStage ModelCreate = new StageModelCreate();
        public static readonly PreviewStage ContentPrepare = new StageContentPrepare();
        public static readonly PreviewStage ControlCreate = new StageControlCreate();
        public static readonly PreviewStage ContentShow = new StageContentShow();
        public static readonly PreviewStage Undefinded = new StageUndefinded();
        #endregion

        /// <summary>
        /// Only subclasses set this, from their constructors, so outside code sees each stage's
        /// order as fixed.
        /// </summary>
        public int StageOrder { get; protected set; }
        /// <summary>
        /// Builds the text shown for this stage; the undefined and content-collect stages return
        /// constant strings and never read the context.
        /// </summary>
        public abstract string GetStageDescription(PreviewControlContext context);

        #region private class StageUndefinded : PreviewStage
        private class StageUndefinded : PreviewStage
        {
            public StageUndefinded() => StageOrder = 0;
            public override string GetStageDescription(PreviewControlContext context) => "Не определён";
        }
        #endregion

        #region private class StageContentCollect : PreviewStage
        private class StageContentCollect : PreviewStage
        {
            public StageContentCollect() => StageOrder = 10;
            public override string GetStageDescription(PreviewControlContext context) => "Получение данных";
        }
        #endregion

        #region private class StageControlDetermine : PreviewStage
        private class StageControlDetermine : PreviewStage
        {
            public StageControlDetermine() => StageOrder = 20;
            /// <summary>
            /// Interpolates the context's content type into the message through its string
            /// conversion.
            /// </summary>
            public override string GetStageDescription(PreviewControlContext context) => $"Подбор контрола для отображения данных типа {context.PreviewContentType}";
        }
        #endregion

        #region private class StageModelCreate : PreviewStage
        private class StageModelCreate : PreviewStage
        {
            public StageModelCreate() => StageOrder = 30;
            public override string GetStageDescription(PreviewControlContext context) => $"Создание модели для отображения данных типа {context.PreviewContentType}";
        }
        #endregion

        #region private class StageContentPrepare : PreviewStage
        private class StageContentPrepare : PreviewStage
        {
            public StageContentPrepare() => StageOrder = 40;
            public override string GetStageDescription(PreviewControlContext context) => $"Подготовка данных для отображения данных типа {context.PreviewContentType}";
        }
        #endregion

        #region private class StageControlCreate : PreviewStage
        private class StageControlCreate : PreviewStage
        {
            public StageControlCreate() => StageOrder = 50;
            public override string GetStageDescription(PreviewControlContext context) => $"Создание контрола {context.ControlName} для отображения данных типа {context.PreviewContentType}";
        }
        #endregion

        #region private class StageContentShow : PreviewStage
        private class StageContentShow : PreviewStage
        {
            public StageContentShow() => StageOrder = 100;
            /// <summary>
            /// Quotes the control name and puts the content type before it, unlike the
            /// control-create message.
            /// </summary>
            public override string GetStageDescription(PreviewControlContext context) => $"Отображение данных типа {context.PreviewContentType} в контроле \"{context.ControlName}\"";
        }
        #endregion
    }
}
