namespace Obraro
{
    using System.Xml;

    /// <summary>
    /// Base for game-specific publish steps; the default does nothing.
    /// </summary>
    public class PublisherBase
    {
        /// <summary>
        /// Conversie-acties specifiek voor het spel of de spellen
        /// </summary>
        /// <param name="root"></param>
        /// <param name="data"></param>
        public virtual void StartSpecializedActions(XmlElement root, PublishData data)
        {
        }
    }
}
