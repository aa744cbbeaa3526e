namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Вид обслуживания шага (см. ServicingTypeCodes).
    /// </summary>
    public enum ServicingType
    {
        ManualServicing,
        ManualCallingServicing,
        CallingServicing,
        AutomaticServicing,
    }
}
