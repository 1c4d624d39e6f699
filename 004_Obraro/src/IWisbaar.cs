/*
 * Declares a single parameterless void method, Vernietig, for implementers to provide.
 */
namespace Obraro
{
    public interface IWisbaar
    {
        void Vernietig();
    }
}
