namespace torneTec.MPExperimentAdapter.Configuration
{
    /// <summary>
    /// A delegate definition for functions which take a parameter and may return a string value.
    /// The information is intented to be displayed on the user interface.
    /// Strings which shall be displayed in the user interface and which may change 
    /// during the execution of the program, e.g. after shifting the selection to another tree item,
    /// should be provided to the controls wizard page by using this delegate.
    /// Further information about wizard pages and how to provide information for user interface
    /// elements please have a look to the kPlatformAdapterSDKTutorial_CSharp.
    /// </summary>
    /// <param name="Parameter">The parameter which may be associated with the tree item on which the configuration process currently is focused.</param>
    /// <returns>A string value which shall be displayed in the user interface.</returns>
    public delegate string SingleParamStringProvider(object Parameter);

    /// <summary>
    /// A delegate definition for functions which return a string value.
    /// Strings which shall be displayed in the user interface and which may change 
    /// during the execution of the program, e.g. after shifting the selection to another tree item,
    /// should be provided to the controls wizard page by using this delegate.
    /// </summary>
    /// <returns>A string value which shall be displayed in the user interface.</returns>
    public delegate string StringProvider();

    /// <summary>
    /// A delegate definition for functions which return a boolean value.
    /// </summary>
    /// <returns></returns>
    public delegate bool BoolProvider();

    /// <summary>
    /// Provides information about the kind of event about which the wizard page shall be informed
    /// </summary>
    public enum WizardPaneAction
    {
        /// <summary>
        /// The users moves to the configuration page.
        /// </summary>
        PaneEntered,

        /// <summary>
        /// The user leaves the configuration page.
        /// </summary>
        PaneLeft,

        /// <summary>
        /// The user aborts the configuration process.
        /// </summary>
        WizardCanceled,

        /// <summary>
        /// The user finishes the configuration process.
        /// </summary>
        WizardFinished
    }
}
