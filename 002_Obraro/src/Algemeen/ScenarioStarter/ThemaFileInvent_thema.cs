/*
 * Declares ThemaFileInvent_thema, an internal class with no members.
 */
namespace Obraro.Algemeen.ScenarioStarter
{
  class ThemaFileInvent_thema
  {
  }
}
