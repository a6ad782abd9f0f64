using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.MPExperimentAdapter.Configuration.GeneralConfiguration
{
    /// <summary>
    /// Represents a selctable Platform.
    /// The ToString Method uses the delegate DisplayStringGenerator to 
    /// convert the underlying Platform in a string representation.
    /// </summary>
    public class MPSelectablePlatform
    {
        /// <summary>
        /// The string provider is required: ToString calls it without a null check.
        /// </summary>
        public MPSelectablePlatform(IPlatformObject platform, SingleParamStringProvider stringProvider)
        {
            Platform = platform;
            DisplayStringGenerator = stringProvider;
        }

        public IPlatformObject Platform { get; set; }
        private SingleParamStringProvider DisplayStringGenerator { get; set; }
        public override string ToString()
        {
            // The platform itself is passed, so the provider decides how a null platform is shown.
            return DisplayStringGenerator(Platform);
        }
    }
}
