namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает режимы диалоговой папки открытия и сохранения файла
    /// </summary>
    public enum ConditionsFileDialogMode
    {
        /// <summary>
        /// Открытие файла. В этом режиме отображаются все фильтры.
        /// </summary>
        Open,
        /// <summary>
        /// Сохранение в файл. В этом режиме отображается только фильтры с истоничком Checked.
        /// </summary>
        Save
    }
}
