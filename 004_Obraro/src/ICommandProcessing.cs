
namespace Obraro
{
    /// <summary>
    /// Folders and a counter identity that command processing uses.
    /// </summary>
    public interface ICommandProcessing
    {
        string XamlDir { get; }
        string PlaatjesDir { get; }
        string TellerID { get; } // voor registratie van monitoring
    }
}
