// Stand-in for the host program's framework, written from the project's callers:
// torneTec.PlatformManagement.Platforms.Automation.
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Automation facade of a hardware platform: keeps what it was asked to load, flash and stop.
    /// </summary>
    public class BasePlatformNGAutomation
    {
        /// <summary>
        /// The real-time application loaded on the platform.
        /// </summary>
        private class LoadedApplication : IPmRealTimeApplication
        {
            public string Path;
        }

        private LoadedApplication application;

        /// <summary>
        /// The loaded real-time application, or null.
        /// </summary>
        public IPmRealTimeApplication RealTimeApplication
        {
            get { return application; }
        }

        /// <summary>
        /// The path of the loaded application, or null.
        /// </summary>
        public string ApplicationPath
        {
            get { return application == null ? null : application.Path; }
        }

        /// <summary>
        /// True while the loaded application runs.
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// The application stored in the flash memory, or null when the flash is empty.
        /// </summary>
        public string FlashApplicationPath { get; private set; }

        public void LoadRealtimeApplication(string applicationFullPath)
        {
            application = new LoadedApplication { Path = applicationFullPath };
            IsRunning = true;
        }

        public void StopRTP()
        {
            IsRunning = false;
        }

        public void ClearCompleteFlash()
        {
            FlashApplicationPath = null;
        }

        public void LoadRealTimeApplicationToFlash(string applicationFullPath)
        {
            FlashApplicationPath = applicationFullPath;
        }
    }
}
