/*
 * Base for pop-up definitions: an integer TriggerEvent fixed at 0, and an empty ReadSpelProperties
 * hook that subclasses override and call themselves.
 */
using System.Windows.Controls;
using System.Xml;

namespace Obraro
{
    public class DefPopUpImagesBase
    {

        #region Const voor XML

        public int TriggerEvent { get; protected set; }
        #endregion

        public DefPopUpImagesBase(XmlNode node)
        {
            this.TriggerEvent = 0;

        }
        protected virtual void ReadSpelProperties(XmlNode node)
        {
        }
   }
}
