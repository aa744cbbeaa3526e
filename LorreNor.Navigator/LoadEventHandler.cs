using System;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Делегат, используемый для объявления метода, обрабатывающего событие <see cref="Navigator.Load"/>.
    /// </summary>
    public delegate void LoadEventHandler(object sender, EventArgs e);
}
