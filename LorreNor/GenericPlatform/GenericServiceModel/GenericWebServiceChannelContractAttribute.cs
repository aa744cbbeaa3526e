namespace LorreNor.GenericPlatform.GenericServiceModel
{
    using LorreNor.Catalog.Units;

    /// <summary>
    /// Атрибут, помечающий тип как контракт канала взаимодействия веб-сервиса.
    /// </summary>
    [UnitMarkerAttributeDefinition(new [] { GroupName }, new [] { ItemTypeName })]
    public sealed class GenericWebServiceChannelContractAttribute : UnitMarkerAttribute
    {
        /// <summary>
        /// Название структурной группы юнитов в каталоге - WebServiceChannels.
        /// </summary>
        public const string GroupName = "WebServiceChannels";

        /// <summary>
        /// Название типа юнита в каталоге - WebServiceChannel
        /// </summary>
        public const string ItemTypeName = "WebServiceChannel";

        private readonly string name;

        // Being internal, this constructor lets only code in this assembly apply the attribute.
        internal GenericWebServiceChannelContractAttribute(string name)
        {
            this.name = name;
        }

        internal static void BeforeMakeIndex(
            UnitMarkerAttributeIndexationContext context, IUnitIndexationLog log)
        {
        }

        public string Name => this.name;

        internal override void MakeIndex(
            UnitMarkerAttributeIndexationContext context, IUnitIndexationLog log, UnitRecord unit)
        {
            // The unit is recorded in the catalog under the name given to the constructor. That
            // name is stored as given, with no null or empty check.
            unit.UnitName = this.name;
        }
    }
}
