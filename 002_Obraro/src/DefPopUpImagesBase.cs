/*
 * Minimal base for popup-image definitions: an integer TriggerEvent set to 0 and an empty virtual
 * ReadSpelProperties hook.
 */
using System.Xml;

namespace Obraro {
  public class DefPopUpImagesBase {

    public DefPopUpImagesBase(XmlNode node)
    {
      TriggerEvent = 0;
    }
    
    #region [Properties]
    public int TriggerEvent { get; protected set; }
    #endregion //[Properties]

    #region [Methods]
    protected virtual void ReadSpelProperties(XmlNode node)
    {

    }
    #endregion //[Methods]
  }
}
