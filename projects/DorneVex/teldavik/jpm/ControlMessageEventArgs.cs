using System;

using TeldaVik.Qualatia.Api.Model;

namespace teldavik.jpm {
	/// <summary>
	/// One control message from the portal, raised by JpmUIManager after a sync.
	/// </summary>
	public class ControlMessageEventArgs : EventArgs {
		protected JpmMessage _message;

		public ControlMessageEventArgs( JpmMessage message ) {
			this._message = message;
		}

		// The name is spelled as its callers spell it.
		public JpmMessage Messeage { get { return this._message; } }
	}
}
