namespace LorreNor.CorLib.Uc
{
    /// <summary>
    /// Problems with the file's own data; the advice names the data source from the context.
    /// </summary>
    internal class PreviewFileAssert : PreviewAssert
    {
        protected PreviewFileAssert(PreviewAssert delegateAssert = null) : base(delegateAssert) { }



        protected override string GetUserActionsInternal( PreviewStage stage,PreviewControlContext context)
        {
            return $"Возможно, в процессе создания или передачи файла произошили ошибки. Обратиесь к отправителю данных: {context.PreviewContentSource}";
        }

        /// <summary>
        /// В имени файла присутстуствуют символы, использование которых невозможно с платформой .NET
        /// </summary>
        public static readonly PreviewFileAssert IncorrectExtension = new PreviewFileAssert(StringFormatAssert.Create("Ошибка определения расширения для файла \"{filename}\". В расширении файла присутствуют неподдерживаемые символы"));

        /// <summary>
        /// Файл не содержит расширения
        /// </summary>
        public static readonly PreviewFileAssert ExtensionNotPresent = new PreviewFileAssert(StringFormatAssert.Create("У файла \"{filename}\" отсутствет расширение. Компонент для просмотра определить невозможно"));

        /// <summary>
        /// Несоответствие передаваемых ("{PreviewContentType}" от  "{extention}") данных заявленному типу 
        /// </summary>
        public static readonly PreviewFileAssert PreviewDataIncorrect = new PreviewFileAssert(StringFormatAssert.Create("Файл \"{filename}\" поврежден, или его содержимое не соответсвтует типу  \"{PreviewContentType}\""));
    }
}
