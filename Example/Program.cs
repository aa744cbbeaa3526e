using System;
using System.Drawing;
using System.Windows.Forms;

namespace Example
{
	/// <summary> Пример библиотеки: одно окно, по вкладке на семейство элементов управления </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			var tabs = new TabControl { Dock = DockStyle.Fill };
			tabs.TabPages.Add(new ThesAccessTab());
			tabs.TabPages.Add(new NavigatorTab());
			var form = new Form { Text = "LorreNor: пример библиотеки", Size = new Size(640, 420) };
			form.Controls.Add(tabs);
			Application.Run(form);
		}
	}
}
