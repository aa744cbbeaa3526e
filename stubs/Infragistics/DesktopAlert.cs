// Stands in for Infragistics.Win.Misc.UltraDesktopAlert (Infragistics WinForms): a small window at the bottom right of
// the screen that shows a caption, an image and text (line breaks given as <br/>), plays its sound, closes after its
// delay or by its close button, and reports a click on its text (DesktopAlertLinkClicked) and its closing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	/// <summary>
	/// Each alert is built as a plain tool window. Windows stack upward from the bottom right of
	/// the primary screen's working area. An optional timer closes the window, and its sound plays
	/// once it is shown.
	/// </summary>
	public enum AnimationStyle { Fade }
	public enum AnimationSpeed { Fast }
	public enum MultipleWindowDisplayStyle { Tiled }

	/// <summary>What one alert window shows.</summary>
	public class UltraDesktopAlertShowWindowInfo
	{
		public string Key { get; set; }
		public string Caption { get; set; }
		public string Text { get; set; }
		public Image Image { get; set; }
		/// <summary>The sound played when the window opens: a wave stream or a wave file name.</summary>
		public object Sound { get; set; }
	}

	public class DesktopAlertClosedEventArgs : EventArgs
	{
	}

	public class DesktopAlertLinkClickedEventArgs : EventArgs
	{
		public DesktopAlertLinkClickedEventArgs(UltraDesktopAlertShowWindowInfo windowInfo) { WindowInfo = windowInfo; }
		public UltraDesktopAlertShowWindowInfo WindowInfo { get; }
	}

	/// <summary>Shows alert windows.</summary>
	public class UltraDesktopAlert : Component
	{
		private static readonly List<Form> open = new List<Form>();
		private Appearance captionAreaAppearance;

		public UltraDesktopAlert(IContainer container) { container?.Add(this); }

		public event EventHandler<DesktopAlertClosedEventArgs> DesktopAlertClosed;
		public event EventHandler<DesktopAlertLinkClickedEventArgs> DesktopAlertLinkClicked;

		public Appearance CaptionAreaAppearance { get { return captionAreaAppearance ?? (captionAreaAppearance = new Appearance()); } set { captionAreaAppearance = value; } }
		/// <summary>
		/// AnimationStyleShow, AnimationStyleAutoClose and AnimationSpeed are only stored, and
		/// windows appear and close without animation in this stub, unlike Infragistics, which
		/// fades them as set.
		/// </summary>
		public AnimationStyle AnimationStyleShow { get; set; }
		public AnimationStyle AnimationStyleAutoClose { get; set; }
		public AnimationSpeed AnimationSpeed { get; set; }
		public DefaultableBoolean AllowMove { get; set; }
		public Size ImageSize { get; set; }
		public Size ButtonImageSize { get; set; }
		public MultipleWindowDisplayStyle MultipleWindowDisplayStyle { get; set; }
		public DefaultableBoolean CloseButtonVisible { get; set; }
		public DefaultableBoolean TreatTextAsLink { get; set; }
		public DefaultableBoolean TreatCaptionAsLink { get; set; }
		public DefaultableBoolean TreatFooterTextAsLink { get; set; }
		public int AutoCloseDelay { get; set; }
		public DefaultableBoolean AutoClose { get; set; }

		/// <summary>Opens an alert window for <paramref name="info"/>.</summary>
		public void Show(UltraDesktopAlertShowWindowInfo info)
		{
			var form = new Form
			{
				FormBorderStyle = FormBorderStyle.FixedToolWindow, ShowInTaskbar = false, TopMost = true, StartPosition = FormStartPosition.Manual,
				Text = info.Caption ?? string.Empty, Size = new Size(320, 120), BackColor = SystemColors.Info,
			};
			if (CloseButtonVisible == DefaultableBoolean.False) form.ControlBox = false;
			var picture = new PictureBox { Image = info.Image, Dock = DockStyle.Left, Width = (ImageSize.IsEmpty ? 32 : ImageSize.Width) + 12, SizeMode = PictureBoxSizeMode.CenterImage };
			var text = new LinkLabel
			{
				Text = (info.Text ?? string.Empty).Replace("<br/>", Environment.NewLine), Dock = DockStyle.Fill, Padding = new Padding(4),
				LinkBehavior = LinkBehavior.HoverUnderline,
			};
			if (TreatTextAsLink != DefaultableBoolean.True) text.LinkArea = new LinkArea(0, 0);
			text.LinkClicked += (s, e) => DesktopAlertLinkClicked?.Invoke(this, new DesktopAlertLinkClickedEventArgs(info));
			form.Controls.Add(text);
			form.Controls.Add(picture);
			Rectangle area = Screen.PrimaryScreen.WorkingArea;
			int offset = 0;
			foreach (var f in open) offset += f.Height + 4;
			form.Location = new Point(area.Right - form.Width - 8, area.Bottom - form.Height - 8 - offset);
			form.FormClosed += (s, e) => { open.Remove(form); DesktopAlertClosed?.Invoke(this, new DesktopAlertClosedEventArgs()); };
			if (AutoClose != DefaultableBoolean.False && AutoCloseDelay > 0)
			{
				var timer = new Timer { Interval = AutoCloseDelay };
				timer.Tick += (s, e) => { timer.Dispose(); if (!form.IsDisposed) form.Close(); };
				timer.Start();
			}
			open.Add(form);
			form.Show();
			PlaySound(info.Sound);
		}

		private static void PlaySound(object sound)
		{
			if (sound == null) return;
			try
			{
				var stream = sound as Stream;
				if (stream != null && stream.CanSeek) stream.Position = 0;
				var player = stream != null ? new System.Media.SoundPlayer(stream) : new System.Media.SoundPlayer(sound.ToString());
				player.Play();
			}
			catch (Exception) { }
		}
	}
}
