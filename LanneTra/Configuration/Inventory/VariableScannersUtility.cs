namespace LanneTra.Configuration.Inventory
{
    /// <summary>Вспомогательные методы для управления сканерами текста.</summary>
    internal static class VariableScannersUtility
    {
        /// <summary>
        /// One shared instance per kind. Scan keeps all its state in locals, so concurrent scans do
        /// not share mutable state.
        /// </summary>
        private static readonly DogMacroScanner DogMacroScanner = new DogMacroScanner();

        private static readonly BracketMacroScanner BracketMacroScanner = new BracketMacroScanner();

        /// <summary>Возвращает сканер для поиска переменных.
        /// <para>Доступные сканеры: "<c>dog</c>" и "<c>bracket</c>" без учета символов в регистре.</para></summary>
        /// <param name="scannerName">Имя сканера.</param>
        /// <param name="scanner">Сканер <see cref="DogMacroScanner"/> или <see cref="BracketMacroScanner"/>,
        /// если они есть с указанными именами.</param>
        /// <returns>Возвращает <see langword="true"/>, если сканер был найден, в противном случае возвращает
        /// <see langword="false"/>.</returns>
        public static bool TryGetVariablesScanner(string scannerName, out IVariablesScanner scanner)
        {
            // Throws NullReferenceException on a null name. The match ignores case.
            if (scannerName.Equals(DogMacroScanner.ScannerName, System.StringComparison.InvariantCultureIgnoreCase))
            {
                scanner = DogMacroScanner;
                return true;
            }

            if (scannerName.Equals(BracketMacroScanner.ScannerName, System.StringComparison.InvariantCultureIgnoreCase))
            {
                scanner = BracketMacroScanner;
                return true;
            }

            // On failure the out value is null.
            scanner = default;
            return false;
        }

        /// <summary>Возвращает <see langword="true"/>, если сканер макросов с указанием наименованием существует.</summary>
        /// <param name="scannerName">Имя сканера макросов.</param>
        /// <returns>Возвращает <see langword="true"/>, если сканер макросов с указанием наименованием существует,
        /// иначе возвращает <see langword="false"/>.</returns>
        public static bool HasMacroScanner(string scannerName)
        {
            // This must accept exactly the names TryGetVariablesScanner resolves, or the two
            // methods will disagree.
            return scannerName.Equals(DogMacroScanner.ScannerName, System.StringComparison.InvariantCultureIgnoreCase)
                || scannerName.Equals(BracketMacroScanner.ScannerName, System.StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
