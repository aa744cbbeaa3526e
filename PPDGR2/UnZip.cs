/*
 * Decompresses an in-memory archive with SevenZipExtractor and returns the entry at index 1 as a
 * new stream rewound to its start, or null if anything fails.
 */
using SevenZip;
using System.IO;

namespace PPDGR2
{
    class UnZip
    {
        /// <summary>
        /// Распаковка    
        /// </summary>
        public static MemoryStream ExtractMS(MemoryStream data)
        {
            MemoryStream NewData = new MemoryStream();
            {
                try
                {
                    using (SevenZip.SevenZipExtractor se = new SevenZipExtractor(data))
                    {
                        se.ExtractFile(1, NewData);
                        // Rewinds the output so the caller reads from the first extracted byte.
                        NewData.Position = 0;
                        return NewData;
                    }
                }
                catch
                {//Если выдает ошибку, значит не распаковалось                

                    return null;
                }//Конец catch
            }
        }
    }
}
