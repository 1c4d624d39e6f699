/*
 * Defines enums for a version's status and the kind of stored XML snapshot.
 */
namespace ObmeVia
{
    public enum enumVersionStatus : int
    {
        /// <summary>
        /// Zero is the default value; later members number upward from 1.
        /// </summary>
        unknown =0,
        approval,
        waiting,
        downloading,
        finished,
        installing,
        done
    }

    public enum enumXmlStorage { 
        ReleaseSnapshot =0,
        UpdateSnapshot 
    }
}
