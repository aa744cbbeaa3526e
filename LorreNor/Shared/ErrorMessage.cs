namespace LorreNor.Shared
{
    /// <summary>
    /// Common texts of argument exceptions.
    /// </summary>
    internal static class ErrorMessage
    {
        public const string ValueCannotBeEmpty = "Значение не может быть пустым.";

        public const string ValueOutOfRange = "Значение вне допустимого диапазона.";
    }
}
