
/*
 * Declares an empty class with no fields, methods or behavior.
 */
namespace Obraro.Algemeen.ScenarioStarter
{
    class Verrijker_XPad
    {
    }
}
