/*
 * Adds a SetRigid extension that sets an item's deceleration to 0.1.
 */
namespace Obraro
{
	using TortaRio;

	public static class ScatterViewItemHelper
	{
		public static void SetRigid(this ScatterViewItem misanor)
		{
			misanor.Deceleration = 0.1;
		}
	}
}
