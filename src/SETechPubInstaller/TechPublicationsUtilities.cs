/*
 * Declares an empty internal utility class with only a parameterless constructor.
 */
namespace SETechPubInstaller
{
    using System.Security.Principal;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using InstallerWrapperTools;
    internal class TechPublicationsUtilities
    {
        public TechPublicationsUtilities()
        {
        }
    }
}
