/*
 * Four log line priorities; Normal is zero and Information is three.
 */
namespace ObmeVia {
    public enum enumLogRegelPriority { Normal, Warning, Error, Information }
}
