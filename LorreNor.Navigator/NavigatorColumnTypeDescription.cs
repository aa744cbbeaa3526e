using System.Drawing;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Представляет класс объекта для типа данных колонок
    /// запроса используемый в различных представлениях навигатора
    /// </summary>
    internal sealed class NavigatorColumnTypeDescription
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса NavigatorColumnTypeDescription
        /// </summary>
        /// <param name="description">Описание типа данных</param>
        /// <param name="image">Изображение, соответствующее типу данных</param>
        public NavigatorColumnTypeDescription(string description, Bitmap image)
        {
            // Either value may be null; the unknown type is described with a null image.
            Description = description;
            Image = image;
        }

        /// <summary>
        /// Получает изображение, соответствующее типу данных
        /// </summary>
        public Bitmap Image { get;private set; }

        /// <summary>
        /// Получает краткое описание типа данных
        /// </summary>
        public string Description { get; private set; }
    }
}
