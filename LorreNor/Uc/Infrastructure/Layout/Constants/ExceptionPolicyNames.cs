namespace LorreNor.Uc.Infrastructure.Layout.Constants
{
    /// <summary>
    /// Класс описывает наименования ExceptionPolicy
    /// </summary>
    public class ExceptionPolicyNames : Interface.Constants.ExceptionPolicyNames
    {
        /// <summary>
        /// Фиксиорованная часть
        /// </summary>
        private const string FixedPart = "ExceptionPolicyName: UnifiedClient.Layout.";
    }
}
