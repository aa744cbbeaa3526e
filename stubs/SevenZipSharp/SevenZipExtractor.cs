// Stands in for SevenZipSharp (namespace SevenZip): the archive extractor PPDGR2 uses to unpack the
// archive the online PDF service returns. The work is done by SharpCompress (7z, zip, tar, rar ...).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using SharpCompress.Archives;

namespace SevenZip
{
    /// <summary>One entry of an archive: its position, name and whether it is a folder.</summary>
    public struct ArchiveFileInfo
    {
        public int Index { get; set; }
        public string FileName { get; set; }
        public bool IsDirectory { get; set; }
    }

    public sealed class SevenZipExtractor : IDisposable
    {
        private readonly IArchive archive;
        private readonly List<IArchiveEntry> entries;

        /// <summary>Opens the archive in the stream, read from its start.</summary>
        public SevenZipExtractor(Stream archiveStream)
        {
            if (archiveStream.CanSeek) archiveStream.Position = 0;
            archive = ArchiveFactory.Open(archiveStream);
            entries = archive.Entries.ToList();
        }

        public ReadOnlyCollection<ArchiveFileInfo> ArchiveFileData
        {
            get
            {
                return entries.Select((e, i) => new ArchiveFileInfo { Index = i, FileName = e.Key, IsDirectory = e.IsDirectory }).ToList().AsReadOnly();
            }
        }

        public ReadOnlyCollection<string> ArchiveFileNames
        {
            get { return entries.Select(e => e.Key).ToList().AsReadOnly(); }
        }

        /// <summary>Unpacks entry number index into stream.</summary>
        public void ExtractFile(int index, Stream stream)
        {
            if (index < 0 || index >= entries.Count)
                throw new ArgumentOutOfRangeException("index", "Архив не содержит файла с индексом " + index);
            using (Stream s = entries[index].OpenEntryStream())
            {
                s.CopyTo(stream);
            }
        }

        public void Dispose()
        {
            archive.Dispose();
        }
    }
}
