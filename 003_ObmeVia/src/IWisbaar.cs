/*
 * Cleanup contract implemented by DownloadLoop, ProcessInvent and FlagToken through Vernietig.
 */
namespace ObmeVia {

    public interface IWisbaar {
        void Vernietig();
    }
}
