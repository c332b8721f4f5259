namespace SolneDor.UpdateServer.Enums
{
    /// <summary>
    /// UNSPECIFIC and AUTOUPDATER both use "Unspecific" for the update and key file names, and
    /// LANRATRA_VMS reuses CAYUGA's key file name, so these names do not identify a variant.
    /// </summary>
    public enum Oem
    {
        [ProductName("Unspecific"), UpdateFileName("Unspecific"), KeyFileName("Unspecific")]
        UNSPECIFIC = 0,

        [ProductName("Ocularis Recorder"), UpdateFileName("OcularisRecorder_V"), KeyFileName("License.key")]
        ZALDALIA = 1,

        [ProductName("SolneDor Cayuga R"), UpdateFileName("SolneDor_V"), KeyFileName("SolneDor.key")]
        CAYUGA = 2,

        [ProductName("Lanratra VMS"), UpdateFileName("VMS_SetupPackage_V"), KeyFileName("SolneDor.key")]
        LANRATRA_VMS = 3,

        [ProductName("Lanratra Update Agent"), UpdateFileName("Unspecific"), KeyFileName("Unspecific")]
        AUTOUPDATER = 4,
    }
}
