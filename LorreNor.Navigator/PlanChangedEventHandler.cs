namespace LorreNor.Navigator
{
    /// <summary>
    /// Делегат, используемый для объявления метода, обрабатывающего событие <see cref="Navigator.PlanChanged"/>.
    /// </summary>
    public delegate void PlanChangedEventHandler(object sender, PlanChangedEventArgs e);
}
