namespace LorreNor.Dal {

	using System;
	using System.Data;

	/// <summary>
	/// Класс предназначен для вызова DAL-загрузчика на уровне BLL без обращения к PAL уровню.
	/// </summary>
	public sealed class PrimaryResultReader : IDalReader<BaseResultRecord>, IDalReaderBase {
		private readonly Action<IDataReader> loader;
		public PrimaryResultReader(Action<IDataReader> loader) {
			// Rejecting null here means MakeRead never invokes a null delegate.
			this.loader = loader is null ? throw new ArgumentNullException(nameof(loader)) : loader;
		}

		internal void MakeReadInternal(BaseResultRecord recordView) => ((IDalReader<BaseResultRecord>)this).MakeRead(recordView);

		/// <summary>
		/// A null recordView causes NullReferenceException here; the loader receives the record's
		/// reader directly.
		/// </summary>
		void IDalReader<BaseResultRecord>.MakeRead(BaseResultRecord recordView) { recordView.LoadFullReader(loader); }
	}
}
