/*
 * Converts notice filter criteria between the INoticeFilterObject interface and a JSON shape with
 * snake_case property names. NoticeFilterObject is the serialized form: under System.Text.Json any
 * property left null is dropped from the written JSON, so only the criteria that were set appear.
 * GetImplementation copies an interface instance into a new NoticeFilterObject for serialization,
 * and GetInterface turns one back into an interface through NoticeFilterObjectImplementation. Both
 * directions copy the same six values, so a round trip keeps them unchanged.
 */
using Ixrivo.Fias.Contract.Spas;

using System;
using System.Text.Json.Serialization;

namespace Ixrivo.Fias.Models
{
    /// <inheritdoc cref="INoticeFilterObject"/>
    public class NoticeFilterObject
    {
        /// <inheritdoc cref="INoticeFilterObject.SenderCode"/>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string sender_code { get; set; }

        /// <inheritdoc cref="INoticeFilterObject.RequestId"/>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string request_id { get; set; }

        /// <inheritdoc cref="INoticeFilterObject.StartDate"/>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public DateTime? start_date { get; set; }

        /// <inheritdoc cref="INoticeFilterObject.EndDate"/>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public DateTime? end_date { get; set; }

        /// <inheritdoc cref="INoticeFilterObject.Status"/>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? status { get; set; }

        /// <inheritdoc cref="INoticeFilterObject.ParentObjectGuid"/>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public Guid? parent_object_guid { get; set; }
    }

    /// <summary>
    /// Дополнительный класс-расширение для простого добавления в класс NoticeFilterObject
    /// параметров из <inheritdoc cref="INoticeFilterObject" path="/summary"/>
    /// </summary>
    public static class NoticeFilterObjectJsonExtension
    {
        /// <summary>
        /// Метод простого добавления в класс NoticeFilterObject
        /// параметров из <inheritdoc cref="INoticeFilterObject" path="/summary"/>
        /// </summary>
        public static NoticeFilterObject GetImplementation (this INoticeFilterObject source)
            => new NoticeFilterObject()
            {
                sender_code = source.SenderCode,
                request_id = source.RequestId,
                start_date = source.StartDate,
                end_date = source.EndDate,
                parent_object_guid = source.ParentObjectGuid,
                status = source.Status,
            };

        /// <summary>
        /// Метод получения интерфейса INoticeFilterObject
        /// из параметров класса NoticeFilterObject
        /// </summary>
        public static INoticeFilterObject GetInterface(this NoticeFilterObject source)
            => new NoticeFilterObjectImplementation(source);
    }

    /// <summary>
    /// Keeps its own copy of the six filter values instead of reading through to the
    /// NoticeFilterObject it was built from; outside code gets it only as the INoticeFilterObject
    /// returned by GetInterface.
    /// </summary>
    internal class NoticeFilterObjectImplementation : INoticeFilterObject
    {

        /// <inheritdoc/>
        public string SenderCode { get; set; }

        /// <inheritdoc/>
        public string RequestId { get; set; }

        /// <inheritdoc/>
        public DateTime? StartDate { get; set; }

        /// <inheritdoc/>
        public DateTime? EndDate { get; set; }

        /// <inheritdoc/>
        public int? Status { get; set; }

        /// <inheritdoc/>
        public Guid? ParentObjectGuid { get; set; }

        /// <summary>
        /// Values are read once here, so later changes to the source NoticeFilterObject do not show
        /// up in this instance; a null source throws NullReferenceException at the first read.
        /// </summary>
        public NoticeFilterObjectImplementation (NoticeFilterObject source)
        {
            // Each assignment mirrors one line in GetImplementation; a new criterion must be
            // mapped in both places, or its value is not carried across a round trip.
            SenderCode = source.sender_code;
            RequestId = source.request_id;
            StartDate = source.start_date;
            EndDate = source.end_date;
            Status = source.status;
            ParentObjectGuid = source.parent_object_guid;
        }
    }
}
