namespace LorreNor.CompositeEnvironment
{
    using System.Diagnostics.Contracts;

    using LorreNor.Utils;

    using LanneTra;
    using LanneTra.UniversalServices;

    /// <summary>
    /// Видимость подчиненного компонента, т.е. к нему можно получать доступ.
    /// </summary>
    public enum PartVisibilityPolicy
    {
        /// <summary>
        /// Открытый доступ с областью видимости контейнера. Обращение к компоненту
        /// допускается лишь операциями над контейнером. Прямое обращение к экземпляру компонента запрещено.
        /// </summary>
        Public,

        /// <summary>
        /// Доступ к виртуальному компоненту не запрашивается у контейнера, а создается напрямую, например по ссылке на конструктор. Вне
        /// ограничений по областям видимости.
        /// </summary>
        Virtual,

        /// <summary>
        /// Прямой доступ к экземпляру компонента.
        /// </summary>
        Protected,
    }

}
