using System;

namespace teldavik.jpm {
	/// <summary>
	/// Raised by JpmUIManager when a sync has applied and saved a newer portal configuration;
	/// the data is the new data version.
	/// </summary>
	public class NewDataSyncCompletedEventArgs : EventArgs {
		protected string _data;

		public NewDataSyncCompletedEventArgs( string data ) {
			this._data = data;
		}
	}
}
