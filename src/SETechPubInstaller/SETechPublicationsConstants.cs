namespace SETechPubInstaller
{
    /// <summary>
    /// Defined constants to be used for SE installation process
    /// </summary>
    public class SETechPublicationsConstants
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SETechPublicationsConstants"/> class.
        /// </summary>
        public SETechPublicationsConstants()
        {
        }
    }
}
