/*
 * Names three sound types numbered from 1, so default value 0 names none.
 */
namespace Obraro.Sound
{
	public enum enumGeluidType
	{
		Standaard = 1,
		Repeat = 2,
		Sweep = 3
	}
}
