/*
 * Holds application-wide static state that every part of the program reads and writes: the current
 * user and language, UI defaults, per-user and shared document folders, and data table names. All
 * fields are set once when the class is first used, and static initializers run in declaration
 * order, so the fields that later ones depend on must stay above them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Globalization;
using static RAM.RAMTypes;

namespace RAM
{
    class Globals
    {
        public Globals()
        {
        }

        public static Collection<LanguageType> AllLangs = new Collection<LanguageType>();
        public static Collection<LanguageType> AllFileLangs = new Collection<LanguageType>();

        public static string CurrentUserName = "";
        public static bool CurrentUserIsAdmin = false;

        public static string CurrentLanguage = "ENG";
        public static float CurrentFontSize = 9;

        public static string LastOpenDir = "";
        public static string LastLinkFileDir = "";

        public static System.IO.MemoryStream BackgroundLogoImageStream;

        public static int LogRecordsDisplayed = 200;

        /// <summary>
        /// A value of 2 selects the base tables below, and any other value selects the tables
        /// ending in "3".
        /// </summary>
        public static int MethodologyParameters = 2;

        public static List<string> RAMeasureVisibleColumns = new List<string>();
        public static List<string> RepRAMeasureVisibleColumns = new List<string>();

        public static Color ABackColor = Color.LightGray;

        /// <summary>
        /// Parsing with the invariant culture makes this 1 January 1901 on every machine locale.
        /// </summary>
        public static DateTime MinDate = System.DateTime.ParseExact("19010101", "yyyyMMdd", CultureInfo.InvariantCulture);

        public static Dictionary<string, string> ApplicationLabels = new Dictionary<string, string>();
        public static Dictionary<string, string> ApplicationMessages = new Dictionary<string, string>();

        public static string OldActivationFile = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
            "LORVITIXAct.tbo");

        /// <summary>
        /// The per-user folder sits under Personal, while PublicAppDocumentsDir below sits under
        /// CommonDocuments, which all users share.
        /// </summary>
        public static string AppDocumentsDir = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.Personal),
            Properties.Resources.ApplicationManufacturer,
            Properties.Resources.ApplicationTitle);

        public static string PublicAppDocumentsDir = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
            Properties.Resources.ApplicationManufacturer,
            Properties.Resources.ApplicationTitle);

        /// <summary>
        /// This depends on PublicAppDocumentsDir already being set. If that field were moved below
        /// this one, it would still be null here and Path.Combine would throw during type
        /// initialization.
        /// </summary>
        public static string ActivationFile = System.IO.Path.Combine(
            Globals.PublicAppDocumentsDir,
            "Files",
            "LORVITIXAct.tbo");

        public static string DeactivationFile = System.IO.Path.Combine(
            Globals.PublicAppDocumentsDir,
            "Files",
            "MFGRAD.tbo");

        /// <summary>
        /// These names are chosen once, when the class initializes. Changing MethodologyParameters
        /// later does not change them, so with the default of 2 they stay "Severities",
        /// "Likelihood" and so on.
        /// </summary>
        public static string severitiesTable = MethodologyParameters == 2 ? "Severities" : "Severities3";
        public static string likelihoodTable = MethodologyParameters == 2 ? "Likelihood" : "Likelihood3";
        public static string exposuresTable = MethodologyParameters == 2 ? "Exposures" : "Exposures3";
        public static string riskratingTable = MethodologyParameters == 2 ? "RiskRating" : "RiskRating3";

        //products with a custom state
        public static ProductCustomizationType productCustomization = ProductCustomizationType.None;

        public static bool FillInFinalRisk = true;
    }
}
