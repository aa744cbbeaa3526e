using System;
using System.Printing;

namespace LorreNor.CorLib.Uc
{
    /// <summary>
    /// Представляет класс для описания настроек печати
    /// </summary>
    public sealed class ContentPrintSettings
    {
        /// <summary>
        /// Создает экземпляр <see cref="ContentPrintSettings"/>
        /// </summary>
        /// <param name="queue">Очередь печати, на которую будет отправлен контент на печать </param>
        /// <param name="printMode">Режим печати</param>
        private ContentPrintSettings(PrintQueue queue, ContentPrintMode printMode)
        {
            // A queue is required only for real printing; None mode allows a null queue.
            if (printMode == ContentPrintMode.Print)
            {
                if (queue == null)
                    throw new ArgumentException("Value cannot be null", "queue");
            }

            // For PrintMode None, PrintQueue may be null, so callers must check the mode before
            // using the queue.
            this.PrintMode = printMode;
            this.printQueue = queue;
        }

        /// <summary>
        /// Создает экземпляр <see cref="ContentPrintSettings"/>
        /// </summary>
        /// <param name="queue">Очередь печати, на которую будет отправлен контент на печать </param>
        public ContentPrintSettings(PrintQueue queue)
            : this(queue, ContentPrintMode.Print)
        {
        }


        /// <summary>
        /// Получает очередь печати, на которую будет отправлен контент на печать 
        /// </summary>
        public PrintQueue PrintQueue => (PrintQueue)this.printQueue;

        // object, not PrintQueue, so the class loads where System.Printing is absent (Mono).
        private readonly object printQueue;

        /// <summary>
        /// Получает режим печати
        /// </summary>
        public ContentPrintMode PrintMode {get;}

        /// <summary>
        /// Настройки печати без физической печати
        /// </summary>
        public static ContentPrintSettings None = new ContentPrintSettings(null, ContentPrintMode.None);
    } 
}
