#nullable enable

using System;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Построитель содержимого, предложенный контроллером для нового значения. Из всех
    /// предложенных построителей выбирается построитель с наибольшим рейтингом: он строит
    /// итоговое содержимое, а его контроллер становится текущим.
    /// </summary>
    public abstract class GenericContentBuilder : IComparable<GenericContentBuilder>, IComparable
    {
        /// <summary>
        /// Создает построитель.
        /// </summary>
        /// <param name="controller">Контроллер, предложивший построитель.</param>
        /// <param name="rateIndex">Рейтинг построителя: чем больше, тем предпочтительнее.</param>
        protected GenericContentBuilder(IGenericContentController controller, int rateIndex)
        {
            Controller = controller ?? throw new ArgumentNullException(nameof(controller));
            RateIndex = rateIndex;
        }

        /// <summary>
        /// Контроллер, предложивший построитель.
        /// </summary>
        public IGenericContentController Controller { get; }

        /// <summary>
        /// Рейтинг построителя.
        /// </summary>
        public int RateIndex { get; }

        /// <summary>
        /// Строит итоговое содержимое.
        /// </summary>
        public abstract object? BuildUpFinalContent();

        /// <inheritdoc />
        public int CompareTo(GenericContentBuilder? other)
        {
            if (other is null) return 1;
            return RateIndex.CompareTo(other.RateIndex);
        }

        /// <inheritdoc />
        int IComparable.CompareTo(object? obj)
        {
            return CompareTo(obj as GenericContentBuilder);
        }
    }
}
