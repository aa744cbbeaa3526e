using System;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Объект, содержащий данные сообщения.
	/// </summary>
	[Serializable]
	public class Message : DataContainer
	{
		/// <summary>
		/// Creates an new instance of <see cref="Message"/>.
		/// </summary>
		public Message() : base("Message")
		{
		}

		/// <summary>
		/// Creates an new instance of <see cref="Message"/>.
		/// </summary>
		/// <param name="name">Имя контейнера.</param>
		public Message(string name) : base(name)
		{
		}
	}
}
