/*
 * Reports a bug with a code, text, exception and weight.
 */
using System;

namespace ObmeVia {
	public interface IBugUnit {
		void SendBug(enumBugCode code, string info, Exception error, int weight);
	}
}
