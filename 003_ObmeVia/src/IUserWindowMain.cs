/*
 * Lets callers push an update count and description to the user window.
 */
namespace ObmeVia {

    public interface IUserWindowMain {
        void VulUpdateTekst(int updateCount, string updateOms);
    }
}
