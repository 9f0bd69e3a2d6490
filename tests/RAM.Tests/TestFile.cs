using System;
using System.Collections.ObjectModel;
using System.IO;
using static RAM.RAMTypes;

namespace RAM.Tests
{
    /// <summary>
    /// A fresh RAM file for a test: the template beside the build copied to a temp folder and filled
    /// by DBHandler.CreateDB, as a new file is made by the program, with the one language ENG.lng
    /// lists. The file is left connected, with "admin" as the current administrator.
    /// </summary>
    internal static class TestFile
    {
        static string lastFile;

        public static string Create()
        {
            if (DBHandler.isConnectedToDB())
            {
                DBHandler.rollbackTransaction();
                DBHandler.disconnectFromDB();
            }
            if (lastFile != null) File.Delete(lastFile);
            lastFile = Path.Combine(Path.GetTempPath(), "RAM.Tests." + Guid.NewGuid().ToString("N") + ".mfra");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "RAMTemplateDB.mfra"), lastFile);

            Globals.AllLangs = new Collection<LanguageType> { new LanguageType("ENG", "ENG", "English", 1, true, "", 0) };
            Globals.AllFileLangs = new Collection<LanguageType>();
            Globals.CurrentLanguage = "ENG";
            Globals.CurrentUserName = "admin";
            Globals.CurrentUserIsAdmin = true;
            if (!DBHandler.CreateDB(lastFile, "ENG", new CompanyDataType("ENG", "Test company", "Test company", null, 0)))
                throw new InvalidOperationException("CreateDB failed on " + lastFile);
            Globals.AllFileLangs = Globals.AllLangs;
            return lastFile;
        }
    }
}
