using LorreNor.Instrumentation;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Служебный класс, обеспечивающий профилирование этих сборок.
    /// </summary>
    internal class DfProfiling : Profiling
    {
        /// <summary>
        /// Префикс имен блоков инструментирования СПУФИ.
        /// </summary>
        public const string DfPrefix = "Csc-DF";

        /// <summary>
        /// Префикс настроек инструментирования СПУФИ. 
        /// </summary>
        public const string PfInstrumentationSettingsPrefix = "dfcatalog/df/";

        /// <summary>
        /// Полные имена блоков инструментирования СПУФИ. 
        /// </summary>
        public static class DfBlocks
        {
            /// <summary>
            /// Csc-DF-CommunicationServiceController
            /// </summary>
            public const string CommunicationServiceController = DfPrefix + "-CommunicationServiceController";

            /// <summary>
            /// Csc-DF-LocalRepository
            /// </summary>
            public const string LocalRepository = DfPrefix + "-LocalRepository";

            /// <summary>
            /// Csc-DF-RegNumberCounter
            /// </summary>
            public const string RegNumberCounter = DfPrefix + "-RegNumberCounter";
        }
    }
}
