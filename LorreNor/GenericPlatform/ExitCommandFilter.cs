namespace LorreNor.GenericPlatform
{
    using System;

    /// <summary>Предоставляет набор базовых фильтров по умолчанию для команды <c>ExitCommand</c>.</summary>
    /// <remarks>Данных вид фильтра реализует принцип "Смотри на события в зависимости от состояния". Фильтр выполняет назначение команд под конкретное состояние/значения.</remarks>
    public sealed class ExitCommandFilter
    {
        #region Fields

        private Boolean useActiveForm;

        #endregion

        #region .ctor

        /// <summary>Можно использовать только команд с признаком активный.</summary>
        public static GenericCommandFilterDelegate UseActiveForm
        {
            get
            {
                // Each read of the property builds a new filter object and a new delegate. Two
                // reads therefore never return the same delegate instance.
                return new GenericCommandFilterDelegate(new ExitCommandFilter
                    {
                        useActiveForm = true
                    }
                    .IsApplicable);
            }
        }

        /// <summary>Можно использовать только команд с признаком неактивный.</summary>
        public static GenericCommandFilterDelegate UseInactiveForm
        {
            get
            {
                return new GenericCommandFilterDelegate(new ExitCommandFilter
                    {
                        useActiveForm = false
                    }
                    .IsApplicable);
            }
        }

        #endregion

        #region Methods

        /// <summary>Проверяет возможность использования объекта команды в текущем контексте.</summary>
        /// <param name="commandInstance">Объект команды, применение фильтра которой возможно.</param>
        /// <returns><c>True</c>, если объект команды возможно использовать в текущем контексте, иначе <c>False</c>.</returns>
        private Boolean IsApplicable(GenericCommandInstance commandInstance)
        {
            // The owner's selector cache is keyed by MethodInfo. Both properties point at this one
            // method, so within an owner the first filter registered is reused for the other as
            // well.
            String description;
            commandInstance.TryGetValue(Commands.Exit.Description, out description);
            
            String form;
            // Description and Form are read but not used. The result depends only on the flag set
            // when the filter was created.
            Commands.Exit.Form.TryGetValue(commandInstance, out form);
            // Returns true for UseActiveForm and false for UseInactiveForm, whatever values the
            // instance holds.
            return useActiveForm;
        }

        #endregion
    }
}
