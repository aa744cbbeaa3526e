// Stands in for the outside library UBS.FileMime (MIME type lookup by file extension), which no
// registry serves. Uses the framework's System.Web.MimeMapping table.
using System;
using System.Web;

namespace UBS.FileMime
{
    public static class MimeTypesHelper
    {
        /// <summary>
        /// MIME type for a file extension given with or without the leading dot;
        /// "application/octet-stream" when the extension is unknown or empty.
        /// </summary>
        public static string GetMimeTypeOrDefault(string ext)
        {
            if (string.IsNullOrEmpty(ext))
                return "application/octet-stream";

            return MimeMapping.GetMimeMapping(ext[0] == '.' ? "file" + ext : "file." + ext);
        }
    }
}
