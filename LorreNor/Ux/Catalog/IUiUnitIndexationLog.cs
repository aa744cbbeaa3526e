/*
 * Sink for error, warning and info messages during indexation.
 */
namespace LorreNor.Ux.Catalog
{
    public interface IUiUnitIndexationLog
    {
        void AddErrorMessage(string message);
        void AddWarningMessage(string message);
        void AddInfoMessage(string message);
    }
}
