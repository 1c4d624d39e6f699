/*
 * Eleven table kinds numbered 1 to 11, environment first; zero matches no member.
 */
namespace ObmeVia {
	public enum enumStamTabel {
		environment = 1,
		patchfile_status,
		product_alert_log_type,
		product_alert_type,
		sna_request_type,
		sw_release_action,
		sw_reg_file_status,
		updates_appmode,
		updates_result,
		updates_route,
		updates_tasktype,
	}
}
