namespace RAM.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the strings in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("RAM.Properties.Resources", typeof(Resources).Assembly);
                }

                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string ApplicationTitle => ResourceManager.GetString("ApplicationTitle", Culture);
        internal static string ApplicationVersion => ResourceManager.GetString("ApplicationVersion", Culture);
        internal static string ApplicationManufacturer => ResourceManager.GetString("ApplicationManufacturer", Culture);
        internal static string ApplicationAbbreviation => ResourceManager.GetString("ApplicationAbbreviation", Culture);
        internal static string InstallationFolderFile => ResourceManager.GetString("InstallationFolderFile", Culture);
        internal static string ConnectString => ResourceManager.GetString("ConnectString", Culture);
        internal static string Severity => ResourceManager.GetString("Severity", Culture);
        internal static string Severity3 => ResourceManager.GetString("Severity3", Culture);
        internal static string Likelihood => ResourceManager.GetString("Likelihood", Culture);
        internal static string Likelihood3 => ResourceManager.GetString("Likelihood3", Culture);
        internal static string Exposure => ResourceManager.GetString("Exposure", Culture);
        internal static string Exposure3 => ResourceManager.GetString("Exposure3", Culture);
        internal static string RiskRating => ResourceManager.GetString("RiskRating", Culture);
        internal static string RiskRating3 => ResourceManager.GetString("RiskRating3", Culture);
        internal static string Hazards => ResourceManager.GetString("Hazards", Culture);
        internal static string Factors => ResourceManager.GetString("Factors", Culture);
        internal static string Measures => ResourceManager.GetString("Measures", Culture);
    }
}
