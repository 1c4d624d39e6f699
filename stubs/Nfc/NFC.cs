// Stand-in for the NFC card reader of the touch table (a PC/SC device with no package here).
// It finds no reader and no card: ConnectCard always answers false, so the menu turns NFC off.
namespace IxnoDex
{
    public class NFC
    {
        public bool ConnectCard()
        {
            return false;
        }

        public string GetcardUID()
        {
            return string.Empty;
        }
    }
}
