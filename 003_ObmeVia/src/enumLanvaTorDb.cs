/*
 * Single member Production, so every default value of this type equals it.
 */
namespace ObmeVia {

    public enum enumLanvaTorDb {
        Production
    }
}
