using Microsoft.Win32;

namespace Lanratra.AutoUpdate.Base.Helper
{
    /// <summary>
    /// Reads the password for the communication with the service, which the service stores in the
    /// registry when it starts.
    /// </summary>
    public class RegistryPasswordHelper
    {
        private const string KeyName = @"SOFTWARE\Lanratra\AutoUpdate";
        private readonly RegistryView _view;

        /// <param name="use32BitView">true to read the 32-bit view of the registry</param>
        public RegistryPasswordHelper(bool use32BitView)
        {
            _view = use32BitView ? RegistryView.Registry32 : RegistryView.Registry64;
        }

        /// <summary>
        /// The stored password, or null when the service has not stored one.
        /// </summary>
        public string GetPass()
        {
            using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, _view))
            using (var key = baseKey.OpenSubKey(KeyName))
            {
                return key?.GetValue("Password") as string;
            }
        }
    }
}
