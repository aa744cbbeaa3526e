using System.Text;

namespace LanneTra.Configuration.Inventory
{
    /// <summary>Сканер для поиска переменных, обернутых в символы 'собачка': <c>"@@"</c>.</summary>
    internal sealed class DogMacroScanner : BoundaryMacroScanner
    {
        /// <summary>Имя сканера макросов.</summary>
        public const string ScannerName = "dog";

        /// <inheritdoc />
        public DogMacroScanner() : base("dog", Encoding.UTF8.GetBytes("@@"), Encoding.UTF8.GetBytes("@@"))
        {
        }
    }
}
