namespace LorreNor.ProcessFlow.JobEngine
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Атрибут, который определяет свойство экземпляра профиля как параметр automation job, который будет зарегистрирован в
    /// качестве параметра профиля.
    /// </summary>
    [Serializable]
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class JobParameterDefinitionAttribute : Attribute
    {
        internal static readonly Type TypeOfStructContext;

        internal static readonly string StructContextTypeName;

        internal static readonly ReadOnlyCollection<Type> AllowedParameterTypes;

        internal static readonly ReadOnlyCollection<string> AllowedParameterTypeNames;
        
        internal static readonly int AllowedParameterTypesCount;

        /// <summary>
        /// The type list and name list are filled in matching index order, and TryGetParameterType
        /// relies on that pairing. Add new types to the array only.
        /// </summary>
        static JobParameterDefinitionAttribute()
        {
            TypeOfStructContext = typeof(StructContext);

            StructContextTypeName = GetShortAssemblyQualifiedName(TypeOfStructContext.AssemblyQualifiedName);

            AllowedParameterTypes = new ReadOnlyCollection<Type>(new[] {
                typeof(bool), typeof(byte), typeof(sbyte), typeof(char), typeof(DateTime), typeof(DateTimeOffset), typeof(TimeSpan), typeof(decimal),
                typeof(float), typeof(double), typeof(Guid), typeof(short), typeof(int), typeof(long), typeof(ushort), typeof(uint), typeof(ulong),
                typeof(Uri), typeof(string), TypeOfStructContext
            });

            AllowedParameterTypesCount = AllowedParameterTypes.Count;

            var parameterTypeNames = new string[AllowedParameterTypesCount];
            for (int i = 0; i < AllowedParameterTypesCount; i++)
                parameterTypeNames[i] = GetShortAssemblyQualifiedName(AllowedParameterTypes[i].AssemblyQualifiedName);

            AllowedParameterTypeNames = new ReadOnlyCollection<string>(parameterTypeNames);
        }

        internal static string GetShortAssemblyQualifiedName(string assemblyQualifiedName)
        {
            int i = 0;
            for (; i < assemblyQualifiedName.Length; i++)
                if (assemblyQualifiedName[i] == ',')
                    break;

            i++;
            for (; i < assemblyQualifiedName.Length; i++)
                if (assemblyQualifiedName[i] == ',')
                    return assemblyQualifiedName.Substring(0, i);

            return assemblyQualifiedName;
        }

        /// <summary>
        /// Case-sensitive prefix match: a stored short name matches any name that starts with it,
        /// so a name that still carries version and key also resolves. The first match in list
        /// order wins, and a null name throws.
        /// </summary>
        internal static bool TryGetParameterType(string parameterTypeName, out Type type)
        {
            for (var i = 0; i < AllowedParameterTypesCount; i++)
            { 
                var t = AllowedParameterTypeNames[i];
                // A stored name longer than the input cannot be its prefix.
                if(t.Length > parameterTypeName.Length)
                    continue;    

                if(String.Compare(t, 0, parameterTypeName, 0, t.Length, false) == 0)
                {
                    type = AllowedParameterTypes[i];               
                    return true;
                }
            }

            type = null;
            return false;
        }

        /// <summary>
        /// Имя параметра.
        /// </summary>
        internal string Name { get; set; }

        /// <summary>
        /// Полное имя типа с именем сборки.
        /// Как минимум должно быть указано имя типа и имя сборки, но не должно быть указано версия, локализация и открытый ключ. 
        /// </summary>
        /// <example>
        /// "System.Int32, mscorlib"
        /// </example>
        internal string AssemblyQualifiedTypeName { get; set; }
        
        /// <summary>
        /// Признак того, что параметр доступен только для чтения.
        /// </summary>
        internal bool IsReadonly { get; set; }
        
        /// <summary>
        /// Описание параметра.
        /// Используется только для генерации словаря значений.
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// Адрес шаблона словаря значений.
        /// Используется только для генерации словаря значений.
        /// </summary>
        public string DictionaryTemplateAddress { get; set; }
    }
}
