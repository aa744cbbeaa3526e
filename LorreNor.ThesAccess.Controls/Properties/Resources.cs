namespace LorreNor.ThesAccess.Controls.Properties
{
	using System.Drawing;
	using System.IO;

	/// <summary>
	/// Ресурсы элементов управления: анимация загрузки данных (loading5.gif, встроенный ресурс сборки).
	/// </summary>
	internal static class Resources
	{
		private const string Loading5ResourceName = "LorreNor.ThesAccess.Controls.Properties.loading5.gif";

		private static readonly object sync = new object();
		private static Bitmap loading5Image;

		/// <summary>
		/// Анимированное изображение загрузки (одно на сборку; вызывающие берут копию через Clone).
		/// </summary>
		internal static Bitmap loading5
		{
			get
			{
				lock (sync)
				{
					if (loading5Image == null)
					{
						// GDI+ читает кадры анимации из потока по мере показа, поэтому поток не закрывается.
						var buffer = new MemoryStream();
						using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream(Loading5ResourceName))
						{
							if (stream == null)
								throw new FileNotFoundException("Ресурс не найден в сборке.", Loading5ResourceName);
							stream.CopyTo(buffer);
						}
						buffer.Position = 0;
						loading5Image = new Bitmap(buffer);
					}
					return loading5Image;
				}
			}
		}
	}
}
