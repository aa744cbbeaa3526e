using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LorreNor.Catalog;
using LorreNor.Catalog.Units;
using LorreNor.GenericPlatform;
using LorreNor.Shared;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Помечает тип как элемент подготовки отчета с указанным именем провайдера.
    /// </summary>
    [UnitMarkerAttributeDefinition(new String[] { GroupName }, new String[] { ItemTypeName })]
    public sealed class PrepareReportUnitAttribute : UnitMarkerAttribute
    {
        private static readonly Type PrepareReportUnitBaseType = typeof(PrepareReportUnit);

        /// <summary>
        /// Содержит название класса, к которому применим данный атрибут.
        /// </summary>
        public const String GroupName = "PrepareReportUnits";

        /// <summary>
        /// Содержит название типа метаданных.
        /// </summary>
        public const String ItemTypeName = "PrepareReportUnit";

        /// <summary>
        /// Содержит имя провайдера.
        /// </summary>
        private readonly string providerName;

        /// <summary>
        /// Инициализирует новый экземпляр атрибута.
        /// </summary>
        /// <param name="providerName">    
        /// Код провайдера.
        /// </param>
        /// <exception cref="ArgumentException">
        /// <para><paramref name="providerName"/> равен <see langword="null" />.</para>
        /// <para>-или</para>
        /// <para><paramref name="providerName"/> равен <see cref="String.Empty"/>.</para>
        /// </exception>
        public PrepareReportUnitAttribute(string providerName)
        {
            if (String.IsNullOrEmpty(providerName))
                throw new ArgumentException(ErrorMessage.ValueCannotBeEmpty, "providerName");

            this.providerName = providerName;
        }

        /// <summary>
        /// Создает собственное описание сопоставляемого объекта.
        /// </summary>
        /// <param name="context">
        /// Контекст индексации, содержащий данные необходимые для корректного выполнения.
        /// </param>
        /// <param name="log">
        /// Журнал индексации.
        /// </param>
        /// <param name="unit">
        /// Сопоставляемый объект.
        /// </param>
        internal override void MakeIndex(UnitMarkerAttributeIndexationContext context, IUnitIndexationLog log, UnitRecord unit)
        {
            // A type that is not derived from PrepareReportUnit is logged on the unit and left out
            // of the name list, so it never reaches the duplicate check.
            if (!PrepareReportUnitBaseType.IsAssignableFrom(unit.UnitType))
            {
                unit.AddErrorMessage(String.Concat("Тип не наследует от обязательного базового класса ", PrepareReportUnitBaseType.FullName));
                return;
            }

            String errorMessageForUnitName;
            // A provider name that fails the Latin-letters-and-digits rule is logged, and the type
            // is skipped.
            if (!UnitMarkerAttribute.UnitNameChecker.LatinLettersDigitsStartsWithLetter(this.providerName, out errorMessageForUnitName))
            {
                unit.AddErrorMessage(errorMessageForUnitName);
                return;
            }

            unit.UnitName = this.providerName;

            // The list must already be placed in the context by BeforeMakeIndex; AfterMakeIndex
            // reads the same list.
            var typedField = context.GetValue<List<KeyValuePair<String, Type>>>();

            typedField.Add(new KeyValuePair<String, Type>(unit.UnitName, unit.UnitType));
        }

        /// <summary>
        /// Выполняет действия перед выполнением сопоставления.
        /// </summary>
        /// <param name="context">
        /// Контекст индексации, содержащий данные необходимые для корректного выполнения.
        /// </param>
        /// <param name="log">
        /// Журнал индексации.
        /// </param>
        internal static void BeforeMakeIndex(UnitMarkerAttributeIndexationContext context, IUnitIndexationLog log)
        {
            // A fresh list is created for each indexing pass, so names from an earlier pass do not
            // count as duplicates.
            context.SetValue(new List<KeyValuePair<String, Type>>());
        }

        /// <summary>
        /// Выполняет действия после выполнения сопоставления.
        /// </summary>
        /// <param name="context">
        /// Контекст индексации, содержащий данные необходимые для корректного выполнения.
        /// </param>
        /// <param name="log">
        /// Журнал индексации.
        /// </param>
        internal static void AfterMakeIndex(UnitMarkerAttributeIndexationContext context, IUnitIndexationLog log)
        {
            var typedField = context.GetValue<List<KeyValuePair<String, Type>>>();
            
            // Поиск определений с одинаковыми именами.
            StringBuilder messageBuilder = null;
            var collisionFormatNumber = 1;

            // Duplicates are compared ignoring case, so "Sales" and "sales" collide.
            foreach (var group in typedField.GroupBy(p => p.Key, StringComparer.OrdinalIgnoreCase))
            {
                if (group.Count() <= 1)
                    continue;

                if (messageBuilder == null)
                    messageBuilder = new StringBuilder();

                messageBuilder.Append(Environment.NewLine);
                // Each collision gets its own number, e.g. two duplicated names produce entries 1
                // and 2.
                messageBuilder.Append(collisionFormatNumber++);
                messageBuilder.Append(". Имя провайдера [");
                messageBuilder.Append(@group.Key);
                messageBuilder.Append("] дублируется для следующих типов: ");
                messageBuilder.Append(Environment.NewLine);

                foreach (var pair in @group)
                {
                    messageBuilder.Append("  - тип [");
                    messageBuilder.Append(pair.Value.AssemblyQualifiedName);
                    messageBuilder.Append("];");
                    messageBuilder.Append(Environment.NewLine);
                }
            }

            // A single error covering all collisions is logged, and only when at least one was
            // found.
            if (messageBuilder != null)
            {
                // The inserts run in reverse order so the text reads newline, header, newline, and
                // then the numbered entries.
                messageBuilder.Insert(0, Environment.NewLine);
                messageBuilder.Insert(0, "Обнаружено дублирование провайдеров по имени: ");
                messageBuilder.Insert(0, Environment.NewLine);
                log.AddErrorMessage(messageBuilder.ToString());
            }
        }
    }
}
