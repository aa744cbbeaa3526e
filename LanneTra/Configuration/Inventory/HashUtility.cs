using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LanneTra.Configuration.Inventory
{
    /// <summary>Предоставляет прикладные методы для получения значений хеш-функций, а так же — для их кодирования.</summary>
    internal static class HashUtility
    {
        /// <summary>Возвращает записанный в строку в кодировке Base64 SHA256 хеш исходного массива байт.</summary>
        /// <param name="bytes">Массив байт.</param>
        public static string GetSha256AsBase64(byte[] bytes) 
        {
            // initialize the SHA256 hash object
            using (SHA256 sha256 = SHA256.Create())
            {
                // feed the bytes through the hash function
                var hashBytes = sha256.ComputeHash(bytes);

                // Encode bytes to string
                return Convert.ToBase64String(hashBytes);
            }
        }

        /// <summary>Возвращает SHA256 хеш строки.</summary>
        /// <param name="text">Текст, для которого нужно получить хеш.</param>
        public static byte[] GetSha256FromString(string text)
        {
            // Text is encoded as UTF-8 without a BOM, so the same string always gives the same
            // hash.
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            return GetSha256(bytes);
        }

        /// <summary>Возвращает SHA256 хеш содержимого указанного файла.</summary>
        /// <param name="filePath">Полное имя файла, для которого нужно получить хеш.</param>
        public static byte[] GetSha256FromFile(string filePath)
        {
            // The stream is closed once the hash has been computed; the file must be readable and
            // can be any size because it is hashed as a stream.
            using (var source = File.OpenRead(filePath))
            {
                return GetSha256(source);
            }
        }
        
        /// <summary>Возвращает SHA256 хеш для заданного массива байт.</summary>
        /// <param name="bytes">Байты, для которых нужно получить хеш.</param>
        public static byte[] GetSha256(byte[] bytes)
        {
            // initialize the SHA256 hash object
            using (SHA256 sha256 = SHA256.Create())
            {
                return sha256.ComputeHash(bytes);
            }
        }

        /// <summary>
        /// The hash is computed from the stream's current position to its end; the stream is not
        /// rewound and is not disposed here.
        /// </summary>
        public static byte[] GetSha256(Stream stream)
        {
            // initialize the SHA256 hash object
            using (SHA256 sha256 = SHA256.Create())
            {
                // ComputeHash reads the stream to the end, so the caller's stream is left at the
                // end afterward.
                return sha256.ComputeHash(stream);
            }
        }

        /// <summary>Возвращает хеш, записанный в строку в кодировке Base64.</summary>
        /// <param name="hash">Хеш, из которого нужно получить строку.</param>
        public static string ConvertHashToBase64String(byte[] hash)
        {
            // encode to base64
            return Convert.ToBase64String(hash);
        }

        /// <summary>
        /// <para>Возвращает хеш в формате (напр.): "fcc4c321f5c1c3f98111a56e395f1bd0a51293ad67ef2ae01504c66f984e58d9"</para>
        /// <para>На основании ответа <a href="https://stackoverflow.com/a/16620911">отсюда</a>.</para>
        /// </summary>
        /// <param name="hash">Хеш</param>
        public static string ConvertHashToHexString(byte[] hash)
        {
            //to lower case, e.g. "fcc4c321f5c1c3f98111a56e395f1bd0a51293ad67ef2ae01504c66f984e58d9"
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }
    }
}
