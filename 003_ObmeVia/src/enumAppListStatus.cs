/*
 * Three app list states with implicit values 0 through 2.
 */
namespace ObmeVia {
	public enum enumAppListStatus { noapplist, notinapplist, inapplist }
}
