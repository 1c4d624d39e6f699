/*
 * Declares one callback that receives the entered text once input is done.
 */
namespace Obraro
{
    public interface IInvoerPad
    {
        void InputDone(string tekst);
    }
}
