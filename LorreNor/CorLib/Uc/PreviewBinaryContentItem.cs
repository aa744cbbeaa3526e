using GalveBex.BlobInfrastructure;

namespace LorreNor.CorLib.Uc
{
    /// <summary>
    /// Holds one result in a batch of previews: either a cached blob on success or error info on
    /// failure, with the other left null.
    /// </summary>
    public class PreviewBinaryContentItem
    {
        private readonly string contentName;
        private readonly string extention;
        private readonly CachedBlob cachedBlob;
        /// <summary>
        /// Position within the batch, so results can be matched back to their requests.
        /// </summary>
        private readonly int index;
        private readonly PreviewErrorInfo errorInfo;

        /// <summary>
        /// Наименование объекта просмотра
        /// </summary>
        public string ContentName
        {
            get { return this.contentName; }
        }
        
        /// <summary>
        /// Расширение содержимого
        /// </summary>
        public string Extention
        {
            get { return this.extention; }
        }

        /// <summary>
        /// Файл содержит объект для просмотра
        /// </summary>
        public CachedBlob CachedBlob
        {
            get { return this.cachedBlob; }
        }

        /// <summary>
        /// Порядковый номер документа в порции
        /// </summary>
        public int Index
        {
            get { return index; }
        }
        
        /// <summary>
        /// Информация об ошибке
        /// </summary>
        public PreviewErrorInfo ErrorInfo
        {
            get { return this.errorInfo; }
        }

        /// <summary>
        /// Создает экземпляр <see cref="PreviewBinaryContentItem"/>
        /// </summary>
        /// <param name="contentName">Наименование ресурса</param>
        /// <param name="extention">Расширение содержимого</param>
        /// <param name="index">Индекс объекта для просмотра в порции данных на предоставление для просмотра</param>
        private PreviewBinaryContentItem(string contentName, string extention, int index)
        {
            this.contentName = contentName;
            this.extention = extention;
            this.index = index;
        }

        /// <summary>
        /// Создает экземпляр <see cref="PreviewBinaryContentItem"/> для успешного просмотра объекта
        /// </summary>
        /// <param name="cachedBlob">Файл с объектом для просмотра</param>
        /// <param name="contentName">Наименование ресурса</param>
        /// <param name="extention">Расширение содержимого</param>
        /// <param name="index">Индекс объекта для просмотра в порции данных на предоставление для просмотра</param>
        public PreviewBinaryContentItem(string contentName, string extention, CachedBlob cachedBlob, int index)
            : this(contentName, extention, index)
        {
            // The success constructor leaves ErrorInfo null, so callers can test that to tell
            // success from failure.
            this.cachedBlob = cachedBlob;
        }

        /// <summary>
        /// Создает экземпляр <see cref="PreviewBinaryContentItem"/> для возникшей ошибки просмотра объекта
        /// </summary>
        /// <param name="contentName">Наименование ресурса</param>
        /// <param name="extention">Расширение содержимого</param>
        /// <param name="errorInfo">Информация об ошибке просмотра объекта</param>
        /// <param name="index">Индекс объекта</param>
        public PreviewBinaryContentItem(string contentName, string extention, PreviewErrorInfo errorInfo, int index)
            : this(contentName, extention, index)
        {
            // The error constructor leaves CachedBlob null.
            this.errorInfo = errorInfo;
        }
    }
}
