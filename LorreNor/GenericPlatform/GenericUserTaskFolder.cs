namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Определяет базовый класс для виртуальных папок, которые могут быть доступны внутри системы.
	/// Принадлежность пользовательской задачи к той или иной папке осуществляется по иерархии обратных
	/// свойств <see cref="GenericUserTask.Parent" />.
	/// Все виртуальные папки дожны быть определены в главной сборке системы (модуле) или во внешних сборках (модулях), однако
	/// нужно учитывать, что если папка определена во внешней сборка (модуле), относительно текущей, то ее доступность в текущей
	/// версии ядра не гарантируется и необходимо убедиться в том, что модуль загружается первым перед регистрацией всех возможных
	/// потребителей внутри текущей системы.
	/// </summary>
	public abstract class GenericUserTaskFolder : GenericUserTask
	{
		/// <summary>
		/// Internal constructor, so folders can only be derived inside this assembly.
		/// </summary>
		internal GenericUserTaskFolder(GenericUserTask parent, string displayName, string description, int order, GenericUserTaskAvailabilityStatus availabilityStatus, GenericUserTaskPolicy policy) : base(parent, displayName, description, order, availabilityStatus, policy)
		{ }

		/// <summary>
		/// Возвращает признак того, что текущий экземпляр является папкой (под-папкой).
		/// </summary>
		public override bool IsFolder { get => true; }
	}
}
