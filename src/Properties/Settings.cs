namespace MengerSpongeClipping.Properties
{
    /// <summary>
    /// The program's settings, read through Default. Each value is fixed by its default below.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Degrees a piece turns for one key press.
        /// </summary>
        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("90")]
        public double SomaPieceRotateIncrement
        {
            get { return (double)this["SomaPieceRotateIncrement"]; }
        }

        /// <summary>
        /// Seconds a turn takes to animate.
        /// </summary>
        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("0.5")]
        public double AnimationSpeed
        {
            get { return (double)this["AnimationSpeed"]; }
        }

        /// <summary>
        /// Folder of the wall images, relative to the working directory.
        /// </summary>
        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("Images")]
        public string ImageFileLocation
        {
            get { return (string)this["ImageFileLocation"]; }
        }
    }
}
