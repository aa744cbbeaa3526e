namespace LorreNor.ThesAccess.Library.ServiceModel
{
	/// <summary> Сервис доступа к кэшированным данным справочников (классификаторов) </summary>
	public interface IClassifierService
	{
		/// <summary> Выборка из классификатора по запросу в указанном конфигурационном профиле </summary>
		IFetch<IDataItem> LookUp(Request request, string namedConfig);
	}
}
