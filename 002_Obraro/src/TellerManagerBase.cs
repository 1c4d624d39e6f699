/*
 * Base with a virtual CreateSystemTellers hook that does nothing.
 */
namespace Obraro
{
    public class TellerManagerBase
    {
        public TellerManagerBase()
        {

        }

        public virtual void CreateSystemTellers()
        {
        }
    }
}
