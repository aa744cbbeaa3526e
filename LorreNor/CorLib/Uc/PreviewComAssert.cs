/*
 * Holds the predefined asserts for failures while finding, creating, initializing and releasing
 * the COM component that renders preview content. Each public static field is a shared instance.
 * Most are private subclasses that replace some of the base texts, and those with empty bodies
 * produce the same texts as ComAssert. ComponentDetermine instead wraps a StringFormatAssert, so
 * its description comes from a template with a {PreviewContentType} placeholder, while its user
 * actions and extended data fall back to the base PreviewAssert texts.
 */
using Microsoft.Win32;
using System.Runtime.CompilerServices;

namespace LorreNor.CorLib.Uc
{
    internal class PreviewComAssert : PreviewAssert
    {
        /// <summary>
        /// No delegate and an Error event type, so every text comes from the Internal methods.
        /// </summary>
        protected PreviewComAssert() { }

        /// <summary>
        /// Lets a static field put a template assert in front of the built-in texts.
        /// </summary>
        protected PreviewComAssert(PreviewAssert delegateAssert) : base(delegateAssert)
        {
        }

        /// <summary>
        ///  При попытке найти соотвестствующий вариант просмотра для данных заданного контекста не удалось найти 
        ///  ни одного варианта, --- следовательно просмотр невозможен
        /// </summary>
        public static readonly PreviewComAssert ComponentDetermine= new PreviewComAssert(StringFormatAssert.Create("Не удалось определить компонент для отображения объектов типа: {PreviewContentType}"));

        /// <summary>
        /// /в процессе проверки наличия просмотрщиков возникла ошибка, простмотр для заданного типа данных невозможен
        /// </summary>
        public static readonly PreviewComAssert ComponentsNotPresent = new ComponentsNotPresentAssert();

        /// <summary>
        /// Созданный компонент  не реализует ни один из интерфейсов: IInitializeWithFile, IInitializeWithStream, IInitializeWithItem
        /// </summary>
        public static readonly PreviewComAssert CompomemtNotImplementKnownContracts = new CompomemtNotImplementKnownContractsAssert();

        /// <summary>
        /// Созданный компонент  не реализует интерфейс IPreviewHandlerter
        /// </summary>
        public static readonly PreviewComAssert CompomemtNotImplementPreviewHandler = new CompomemtNotImplementPreviewHandlerAssert();

        /// <summary>
        /// Созданный компонент  не реализует метод SetWindow, следовательно контент для заданного типа не может быть отображён в окне
        /// </summary>
        public static readonly PreviewComAssert ComponentNotSupportedContent = new ComponentNotSupportedContentAssert();

        /// <summary>
        /// Не удалось освободить ресурсы компонента
        /// </summary>
        public static readonly PreviewComAssert CleanResource = new CleanResourceAssert();

        /// <summary>
        /// Не удалось инициализтиовать компонет данными файла
        /// </summary>
        public static readonly PreviewComAssert InitializeFile = new InitializeFileAssert();

        /// <summary>
        /// Не удалось инициализтиовать компонет через обертку данных в ShellItem
        /// </summary>
        public static readonly PreviewComAssert InitializeWithItem = new InitializeWithItemAssert();

        /// <summary>
        /// Не удалось инициализтиовать компонет данными в потоке
        /// </summary>
        public static readonly PreviewComAssert InitializeWithStream = new InitializeWithStreamAssert();

        /// <summary>
        /// Generic component initialization failure; its subclass has no overrides, so it yields
        /// the base texts.
        /// </summary>
        public static readonly PreviewComAssert CompomemtInitialize = new CompomemtInitializeAssert();

        /// <summary>
        /// Plain instance of this class, with the base PreviewAssert texts and no delegate.
        /// </summary>
        public static readonly PreviewComAssert ComAssert = new PreviewComAssert();

        #region private assert classes


        /// <summary>
        /// Interpolates the content type directly into the description rather than going through a
        /// template.
        /// </summary>
        private class ComponentDetermineAssert : PreviewComAssert
        {
            protected override string GetDescriptionInternal(PreviewStage stage, PreviewControlContext context)
            {
                return $"Не удалось определить компонент для отображения объектов типа: {context.PreviewContentType}";
            }

        }
        /// <summary>
        /// Empty subclass: the description, advice and extended data all come from PreviewAssert.
        /// </summary>
        private class ComponentsNotPresentAssert : PreviewComAssert { }
        /// <summary>
        /// Replaces all three texts; its extended data puts a fixed sentence in front of the
        /// generic stage and content details.
        /// </summary>
        private class CompomemtNotImplementKnownContractsAssert : PreviewComAssert
        {
            protected override string GetDescriptionInternal(PreviewStage stage, PreviewControlContext controlContext)
            {
                return "Компонент с CLSID = {clsid}   не может быть использован для отображения  данных {PreviewContentType}";
            }

            /// <summary>
            /// Advises installing the latest component version and names the content type;
            /// CompomemtNotImplementPreviewHandlerAssert and ComponentNotSupportedContentAssert use
            /// the same wording.
            /// </summary>
            protected override string GetUserActionsInternal(PreviewStage stage, PreviewControlContext controlContext)
            {
                return $"Обратитесь к администратору для установки последней версии компонента для просмотра данных {controlContext.PreviewContentType}" +
                    $" в соответствии с документацией";
            }


            protected override string GetExtendedDataInternal(PreviewStage stage, PreviewControlContext controlContext)
            {
                string extendedData = "Созданный компонент  не реализует ни один из интерфейсов: IInitializeWithFile, IInitializeWithStream, IInitializeWithItem. ";

                // The base extended data follows the fixed sentence, so the stage, the content
                // fields and the exception message are kept.
                return extendedData + base.GetExtendedDataInternal(stage, controlContext);
            }
        }

        private class CompomemtNotImplementPreviewHandlerAssert : PreviewComAssert
        {
            /// <summary>
            /// The CLSID is looked up for the current stage through the context extensions and
            /// shown in quotes in the message.
            /// </summary>
            protected override string GetDescriptionInternal(PreviewStage stage, PreviewControlContext controlContext)
            {
                return $"Компонент с CLSID = \"{PreviewControlContextExtensions.GetClsId(controlContext, stage)}\" :не может быть использован для отображения  данных {controlContext.PreviewContentType}";
            }

            protected override string GetUserActionsInternal(PreviewStage stage, PreviewControlContext controlContext)
            {
                return $"Обратитесь к администратору для установки последней версии компонента для просмотра данных {controlContext.PreviewContentType}" +
                    $" в соответствии с документацией";
            }


            protected override string GetExtendedDataInternal(PreviewStage stage, PreviewControlContext controlContext)
            {
                string extendedData = "Созданный компонент  не реализует интерфейс IPreviewHandlerter";

                return extendedData + base.GetExtendedDataInternal(stage, controlContext);
            }
        }


            /// <summary>
            /// Overrides only the description and the advice; the extended data stays the generic
            /// text from PreviewAssert.
            /// </summary>
            private class ComponentNotSupportedContentAssert : PreviewComAssert
        {
            protected override string GetDescriptionInternal(PreviewStage stage, PreviewControlContext controlContext)
            {
                return $"Компонент с CLSID = \"{PreviewControlContextExtensions.GetClsId(controlContext, stage)}\" :не может быть использован для отображения  данных {controlContext.PreviewContentType}";
            }

            protected override string GetUserActionsInternal(PreviewStage stage, PreviewControlContext controlContext)
            {
                return $"Обратитесь к администратору для установки последней версии компонента для просмотра данных {controlContext.PreviewContentType}" +
                    $" в соответствии с документацией";
            }
        }

        /// <summary>
        /// The empty subclasses from here on keep every base text and differ only by the instance
        /// they back.
        /// </summary>
        private class CleanResourceAssert : PreviewComAssert { }

        private class InitializeFileAssert : PreviewComAssert
        {
        }

        private class InitializeWithItemAssert : PreviewComAssert { }

        private class InitializeWithStreamAssert : PreviewComAssert { }

        private class CompomemtInitializeAssert : PreviewComAssert
        {
            
        }
        #endregion
    }
}
