using System;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
	/// <summary>
	/// Esta clase es inmutable. Todos los miembros de esta clase son de sólo lectura.
	/// </summary>
	[Serializable]
	public sealed class ProgressBarInfoState
	{
		/// <summary>
		/// Defaults to a maximum of 100 in Continuous style, hidden, with value 0.
		/// </summary>
		public static ProgressBarInfoState NewState()
		{
			return NewState(UcProgressBarStyle.Continuous);
		}

		public static ProgressBarInfoState NewState(UcProgressBarStyle style)
		{
			return new ProgressBarInfoState(100, style);
		}

		public static ProgressBarInfoState NewState(int max)
		{
			return NewState(max, UcProgressBarStyle.Continuous);
		}

		public static ProgressBarInfoState NewState(int max, UcProgressBarStyle style)
		{
			// Zero or negative maxima are rejected here, but the NewState(style) overloads pass
			// 100 directly and skip this check.
			if (max <= 0)
				throw new ArgumentException("Must be > 0", nameof(max));
			return new ProgressBarInfoState(max, style);
		}

		public static ProgressBarInfoState NewState(string info)
		{
			// Fields are written after construction and before the state is returned, so callers
			// still only see a finished, unchanged object.
			ProgressBarInfoState state = NewState();
			state.info = (info ?? String.Empty);
			return state;
		}

		public static ProgressBarInfoState NewState(int max, int progress, string info)
		{
			return NewState(max, progress, info, UcProgressBarStyle.Continuous);
		}

		public static ProgressBarInfoState NewState(int max, int progress, string info, UcProgressBarStyle style)
		{
			// A progress equal to max is accepted and yields a visible state, so the bar can show
			// as full.
			if (progress > max)
				throw new ArgumentException("The progress parameter must be <= the max parameter.", nameof(progress));
			ProgressBarInfoState state = NewState(max, style);
			state.value = progress;
			state.info = (info ?? String.Empty);
			state.visible = (progress <= max);
			return state;
		}

		private int max;
		private int value;
		private bool visible;
		private string info;
		private UcProgressBarStyle style;

		private ProgressBarInfoState(int max, UcProgressBarStyle style)
		{
			info = String.Empty;
			this.max = max;
			this.value = 0;
			this.visible = false;
			this.style = style;
		}

		/// <summary>
		/// Only called on a freshly built state, so mutating this never alters an instance already
		/// handed out.
		/// </summary>
		private ProgressBarInfoState Next(int value)
		{
			this.value = value + 1;

			// Reaching max hides the bar and resets to 0. With max 3: 0 to 1 to 2, then 3 becomes
			// hidden with value 0.
			visible = (this.value < max);
			if (!visible)
				this.value = 0;
			return this;
		}

		public string Info
		{
			get
			{
				return info;
			}
		}

		public int Max
		{
			get
			{
				return max;
			}
		}

		public int Value
		{
			get
			{
				return value;
			}
		}

		public bool VisibleProgressBar
		{
			get
			{
				return visible;
			}
		}

		public UcProgressBarStyle Style
		{
			get
			{
				return style;
			}
		}

		/// <summary>
		/// Keeps max and style but resets value to 0 and hides the bar.
		/// </summary>
		public ProgressBarInfoState ShowInfo(string info)
		{
			ProgressBarInfoState state = new ProgressBarInfoState(max, style);
			state.info = (info ?? String.Empty);
			return state;
		}

		/// <summary>
		///		Formula el estado que indica que se ha pruducido un progreso en operación asíncrona.
		/// </summary>
		/// <remarks>
		///		Cada vez que recibe un estado en el que Progress != MaxProgress, incrementa en una unidad el progreso descrito.
		///		En caso en que el Progress llegue a MaxProgress, detiene la representación de porgreso.
		/// </remarks>
		public ProgressBarInfoState ProgressNext()
		{
			// Info is not carried over, so the new state has empty text.
			return new ProgressBarInfoState(max, style).Next(value);
		}

		/// <summary>
		///		Formula el estado que oculta la representación de progreso.
		/// </summary>
		public ProgressBarInfoState ProgressDestroy()
		{
			return new ProgressBarInfoState(max, style);
		}
	}
}
