/*
 * Base class whose virtual Init does nothing and may be overridden.
 */
namespace Obraro
{
    public class AppStarterBase
    {

        public virtual void Init()
        {
        }
    }
}
