using System;
using System.Collections.Generic;
using LorreNor.GenericPlatform.Entities;
using GalveBex.BlobInfrastructure;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Подробное описание одного из возможных вложений.
    /// </summary>
    public sealed class AttachDetails
    {
        /// <summary>
        /// Контекст активности.
        /// </summary>
        private readonly SelectAttachesScope.ActivityContext activityContext;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="scope">Задача отбора предполагаемых вложений.</param>
        /// <param name="activityContext">Контекст активности.</param>
        internal AttachDetails(SelectAttachesScope scope, SelectAttachesScope.ActivityContext activityContext)
        {
            this.activityContext = activityContext;
            this.Scope = scope;
            // Int32.MinValue is the lowest priority, so groups and attachments that set no
            // priority rank last.
            this.GroupPriority = Int32.MinValue;
            this.GroupDisplayName = string.Empty;
            this.GroupDescription = string.Empty;
            this.AttachPriority = Int32.MinValue;
            this.AttachDisplayName = string.Empty;
            this.AttachDescription = string.Empty;
            // By default nothing is downloaded until the provider chooses a preference.
            this.DownloadPreference = AttachDownloadPreference.Never;
            this.Exceptions = new List<Exception>();
            this.Visible = true;
        }

        /// <summary>
        /// Попытаться получить закешированный файл вложения, загруженный из репозитория.
        /// </summary>
        /// <param name="attachProvider">Провайдер вложений.</param>
        /// <param name="cachedBlob"><see cref="CachedBlob" />, подготовленный <see cref="IAttachProvider" />, или <see langword="null" />.</param>
        /// <returns>Истина, если переданный <see cref="IAttachProvider" /> соответствует провайдеру, полученному либо установленному в текущем контексте активности, и в указанном контексте есть подготовленный <see cref="CachedBlob" />; иначе ложь.</returns>
        public bool TryGetDownloadedCachedBlob(IAttachProvider attachProvider, out CachedBlob cachedBlob)
        {
            // Reference comparison: only the same provider instance held by this activity context
            // may read its download.
            if (!ReferenceEquals(attachProvider, this.activityContext.AttachProvider))
            {
                cachedBlob = null;
                return false;
            }

            SelectAttachesScope.DownloadContext downloadContext;
            // A missing or failed download context yields false and a null blob instead of an
            // exception.
            if (!this.activityContext.TryGetContext(out downloadContext) || !downloadContext.IsSuccess)
            {
                cachedBlob = null;
                return false;
            }

            cachedBlob = downloadContext.CachedBlob;
            // Success still needs a non-null blob, since a successful context may hold none.
            return (cachedBlob != null);
        }

        /// <summary>
        /// Попытаться получить экземпляр <see cref="Content" />, подготовленный в результате вызова <see cref="IAttachProvider.PrepareContent" />.
        /// </summary>
        /// <param name="content"><see cref="Content" />, полученный в результате вызова <see cref="IAttachProvider.PrepareContent" />, или <see langword="null" />.</param>
        /// <returns>Истина, если текущий контекст активности имеет подготовленное содержимое; иначе ложь.</returns>
        public bool TryGetPreparedContent(out Content content)
        {
            SelectAttachesScope.ContentContext contentContext;
            // Content is returned only if this activity context holds a successful preparation
            // result.
            if (!this.activityContext.TryGetContext(out contentContext) || !contentContext.IsSuccess)
            {
                content = null;
                return false;
            }

            content = contentContext.Content;
            return content != null;
        }

        /// <summary>
        /// Описание репозитория.
        /// </summary>
        public AttachToken AttachToken { get { return this.activityContext.AttachToken; } }

        internal IAttachProvider AttachProvider { get { return this.activityContext.AttachProvider; } }

        /// <summary>
        /// Задача отбора предполагаемых вложений.
        /// </summary>
        internal SelectAttachesScope Scope { get; }

        /// <summary>
        /// Приоритет группы.
        /// </summary>
        public int GroupPriority { get; set; }

        /// <summary>
        /// Представляемое имя группы.
        /// </summary>
        public string GroupDisplayName { get; set; }

        /// <summary>
        /// Необязательное описание группы.
        /// </summary>
        public string GroupDescription { get; set; }

        /// <summary>
        /// Приоритет вложения.
        /// </summary>
        public int AttachPriority { get; set; }

        /// <summary>
        /// Представляемое имя вложения.
        /// </summary>
        public string AttachDisplayName { get; set; }

        /// <summary>
        /// Необязательное описание вложения.
        /// </summary>
        public string AttachDescription { get; set; }

        /// <summary>
        /// Предпочтения загрузки содержимого.
        /// </summary>
        public AttachDownloadPreference DownloadPreference { get; set; }

        /// <summary>
        /// Ключ объединения.
        /// </summary>
        public string UnionKey { get; set; }

        /// <summary>
        /// Представляемое имя объединения.
        /// </summary>
        public string UnionDisplayName { get; set; }

        /// <summary>
        /// Необязательное описание объединения.
        /// </summary>
        public string UnionDescription { get; set; }

        /// <summary>
        /// Определяет, отображается ли элемент вложения на форме документа.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Перечень ошибок и исключений, возникших в процессе обработки провайдера.
        /// </summary>
        public IList<Exception> Exceptions { get; }
    }
}
