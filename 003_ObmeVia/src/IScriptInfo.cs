/*
 * Web endpoint settings with credentials, also obtainable as a NetworkCredential.
 */
namespace ObmeVia {
	public interface IScriptInfo {
		string HTTPAddress { get; }
		string UserName { get; }
		string PassWord { get; }
		System.Net.NetworkCredential GetNetworkCredentials();
	}
}
