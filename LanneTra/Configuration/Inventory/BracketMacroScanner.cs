using System.Text;

namespace LanneTra.Configuration.Inventory
{
    /// <summary>Сканер для поиска переменных, обернутых в фигурные скобки: "<c>{{</c>" и "<c>}}</c>".</summary>
    internal sealed class BracketMacroScanner : BoundaryMacroScanner
    {
        /// <summary>Имя сканера макросов.</summary>
        public const string ScannerName = "bracket";

        /// <inheritdoc />
        public BracketMacroScanner() : base("bracket", Encoding.UTF8.GetBytes("{{"), Encoding.UTF8.GetBytes("}}"))
        {
        }
    }
}
