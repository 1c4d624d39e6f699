/*
 * Publisher adds no actions of its own to PublisherBase.
 */
namespace Obraro
{
    public class Publisher : PublisherBase
    {
        public Publisher()
            : base()
        {
        }
    }
}
