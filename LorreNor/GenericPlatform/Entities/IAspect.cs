using System;

#nullable enable 

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary>Этот интерфейс описывает любые мета-данные, которые можно прикрепить к объекту в системе в виде аспекта.</summary>
    public interface IAspect
    {
        /// <summary>Это свойство возвращает тип аспекта (для группировки или просто как мета-данные).</summary>
        String      AspectKind      { get; }
        
        /// <summary>Это свойство возвращает ключ аспекта (имя свойства).</summary>
        String      AspectKey       { get; }

        /// <summary>Это свойство возвращает значение аспекта (значение свойства) полученное при его формировании)</summary>
        Object?      AspectValue     { get; }
        
        /// <summary>Этот метод возвращает значение аспекта приведенное к строке.</summary>
        String?      GetStringValue ();
        
        /// <summary>
        /// Возвращает значение аспекта, приведенное к строке с использованием указанного формата.
        /// </summary>
        /// <param name="format">
        /// Формат, совместимый с реализацией IFormattable.ToString. Значение <see langword="null"/> позволяет ссылаться на стандартную форму для типа IFormattable.
        /// </param>
        /// <param name="formatProvider">
        /// Поставщик формата, совместимый с реализацией IFormattable.ToString.
        /// </param>
        String? GetStringValue (String? format, IFormatProvider? formatProvider);
        
        /// <summary>Это свойство возвращает значение аспекта приведенное к специфицированному типу.</summary>
        Object?      ConvertedValue  { get; }

        /// <summary>Это свойство возвращает приоритет аспекта (свойства). Чем больше число тем выше приоритет.</summary>
        Int32       Priority        { get; }
    }
}
