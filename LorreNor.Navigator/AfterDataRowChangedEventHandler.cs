using System;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Делегат, используемый для объявления метода, обрабатывающего событие после изменения строки сетки.
    /// </summary>
    public delegate void AfterDataRowChangedEventHandler(object sender, EventArgs e);
}
