namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Роль хоста, ответственного за обслуживание шага.
    /// </summary>
    public enum HostRole
    {
        UnifiedClient,
        AutomaticProcesses,
        InteractiveServices,
    }
}
