/*
 * Declares an internal class holding only an empty parameterless constructor.
 */
namespace ObmeVia.Monitor.UIthread.Core {
    class UpdateCore_updatewindow {
        public UpdateCore_updatewindow() {
        }
    }
}
