/*
 * Declares calls keyed by a ClientInformation that ask for updates (plain and 64 variants),
 * patches and whether a restart is necessary, or just submit that information.
 */
namespace SolneDor.UpdateServer
{
    public interface SolneDorUpdateServer
    {
        UpdateInformation UpdatesAvailable(ClientInformation clientInformation);
        UpdateInformation UpdatesAvailable64(ClientInformation clientInformation);

        PatchInformation PatchesAvailable(ClientInformation clientInformation);

        bool RestartNecessary(ClientInformation clientInformation);

        void SendInformation(ClientInformation clientInformation);
    }
}
