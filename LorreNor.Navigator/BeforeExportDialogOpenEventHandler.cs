namespace LorreNor.Navigator
{
    /// <summary>
    /// Делегат, используемый для объявления метода, обрабатывающего событие <see cref="Navigator.BeforeExportDialogOpen"/>.
    /// </summary>
    public delegate void BeforeExportDialogOpenEventHandler(object sender, CancelableEventArgs e);
}
