using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace RAM
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        private void ReadLangFile()
        {
            bool addedNewLanguage = false;
            bool addedNewLanguageOrig = false;
            var DicNewLabels = new Dictionary<string, string>();
            var DicNewMessages = new Dictionary<string, string>();
            var DicNewLanguages = new Dictionary<string, string>();

            var DicOldLabels = new Dictionary<string, string>();
            var DicOldMessages = new Dictionary<string, string>();
            var DicOldLanguages = new Dictionary<string, string>();

            FileInfo fi = new FileInfo(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + "chg.lng"));
            if ((fi != null) && fi.Exists)
            {
                FileInfo fiNew = new FileInfo(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + ".lng"));

                if ((fiNew != null) && fiNew.Exists && (fiNew.LastWriteTime != fi.LastWriteTime))
                {
                    addedNewLanguage = true;

                    string lngText = string.Empty;
                    using (FileStream stream = File.Open(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + "chg.lng"), FileMode.Open))
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            lngText = reader.ReadToEnd();

                            if (lngText.Length > 0)
                            {
                                short iReadLNG = 0;
                                foreach (string line in lngText.Split((char)10))
                                {
                                    string tline = line.Trim();
                                    if (!tline.StartsWith("*") && tline != "")
                                    {
                                        if (tline == "[LANGUAGES]")
                                        {
                                            iReadLNG = 1;
                                            continue;
                                        }
                                        else if (tline == "[LABELS]")
                                        {
                                            iReadLNG = 2;
                                            continue;
                                        }
                                        else if (tline == "[MESSAGES]")
                                        {
                                            iReadLNG = 3;
                                            continue;
                                        }
                                        else
                                        {
                                            string[] props = tline.Split((char)61);
                                            if (props.Length >= 2)
                                            {
                                                try
                                                {
                                                    if (iReadLNG == 1)
                                                        DicNewLabels.Add(props[0], tline);
                                                    else
                                                    {
                                                        if (iReadLNG == 2)
                                                            DicNewMessages.Add(props[0], tline);
                                                        else
                                                            DicNewLanguages.Add(props[0], tline);
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    FileInfo fiOrig = new FileInfo(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + "orig.lng"));

                    if ((fiOrig != null) && fiOrig.Exists)
                    {
                        addedNewLanguageOrig = true;
                        string lngTextOrig = string.Empty;

                        using (FileStream streamOrig = File.Open(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + "orig.lng"), FileMode.Open))
                        {
                            using (StreamReader reader = new StreamReader(streamOrig))
                            {
                                lngTextOrig = reader.ReadToEnd();

                                if (lngTextOrig.Length > 0)
                                {
                                    short iReadLNG = 0;
                                    foreach (string line in lngTextOrig.Split((char)10))
                                    {
                                        string tline = line.Trim();
                                        if (!tline.StartsWith("*") && tline != "")
                                        {
                                            if (tline == "[LANGUAGES]")
                                            {
                                                iReadLNG = 1;
                                                continue;
                                            }
                                            else if (tline == "[LABELS]")
                                            {
                                                iReadLNG = 2;
                                                continue;
                                            }
                                            else if (tline == "[MESSAGES]")
                                            {
                                                iReadLNG = 3;
                                                continue;
                                            }
                                            else
                                            {
                                                string[] props = tline.Split((char)61);
                                                if (props.Length >= 2)
                                                {
                                                    try
                                                    {
                                                        if (iReadLNG == 1)
                                                            DicOldLabels.Add(props[0], tline);
                                                        else
                                                        {
                                                            if (iReadLNG == 2)
                                                                DicOldMessages.Add(props[0], tline);
                                                            else
                                                                DicOldLanguages.Add(props[0], tline);
                                                        }
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            string lngTexts = string.Empty;
            using (FileStream stream = File.Open(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + ".lng"), FileMode.Open))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    lngTexts = reader.ReadToEnd();
                }
            }

            Collection<RAMTypes.LanguageType> languages = null;
            if (DBHandler.isConnectedToDB())
            {
                languages = DBHandler.readLanguages(Globals.CurrentLanguage,false);
            }
            if (lngTexts.Length > 0)
            {
                Globals.ApplicationLabels.Clear();
                Globals.ApplicationMessages.Clear();
                Globals.AllLangs.Clear();
                bool addedLang = false;
                int langIndex = 0;
                bool inLabels = false;
                string newText = "";
                bool wasNew = false;
                string label = "";
                bool add = false;
                short langsRead = 0;
                foreach (string line in lngTexts.Split((char)10))
                {
                    label = "";
                    string tline = line.Trim();
                    if (tline.StartsWith("*") || tline == "")
                    {
                        if (addedLang && tline == "")
                            add = true;
                        else
                            newText = newText + tline + "\n";
                    }
                    if ((!tline.StartsWith("*") && tline != "") || add)
                    {
                        if (tline == "[LANGUAGES]")
                        {
                            addedLang = true;
                            newText = newText + tline + "\n";
                        }
                        else if (tline == "[LABELS]")
                        {
                            addedLang = false;
                            inLabels = true;
                            newText = newText + tline + "\n";
                        }
                        else
                        {
                            if (tline == "[MESSAGES]")
                            {
                                if (inLabels)
                                {
                                    inLabels = false;
                                }
                                newText = newText + tline + "\n";
                            }
                            else
                            {
                                string[] props = tline.Split((char)61);
                                if (props.Length < 2 && !add)
                                    newText = newText + tline + "\n";
                                else
                                {
                                    try
                                    {
                                        if (add)
                                        {
                                            int num = 0;
                                            foreach (var item in DicNewLabels)
                                            {
                                                if (num >= langsRead)
                                                {
                                                    newText = newText + DicNewLabels[item.Key] + "\n";
                                                    var propsi = DicNewLabels[item.Key].Split((char)61);
                                                    if (propsi.Length > 1)
                                                        label = propsi[1];
                                                    else
                                                        label = "";

                                                    AddLangToMenu(item.Key, label, languages, ref langIndex);
                                                    wasNew = true;
                                                }
                                                num++;
                                            }
                                            newText = newText + tline + "\n";
                                            add = false;
                                            continue;
                                        }
                                        label = props[1];

                                        if (addedLang)
                                        {
                                            langsRead++;

                                            if (addedNewLanguage)
                                            {
                                                if (addedNewLanguageOrig && DicNewLabels.ContainsKey(props[0]) && DicOldLabels.ContainsKey(props[0]) && DicNewLabels[props[0]] != DicOldLabels[props[0]] && tline != DicNewLabels[props[0]])
                                                {
                                                    var propsi = DicNewLabels[props[0]].Split((char)61);
                                                    if (propsi.Length > 1)
                                                        label = propsi[1];
                                                    else
                                                        label = "";
                                                    newText = newText + DicNewLabels[props[0]] + "\n";
                                                    wasNew = true;
                                                }
                                                else
                                                    newText = newText + tline + "\n";
                                            }

                                            AddLangToMenu(props[0], label, languages, ref langIndex);
                                        }
                                        else if (inLabels)
                                        {
                                            if (addedNewLanguage)
                                            {
                                                if (addedNewLanguageOrig && DicNewMessages.ContainsKey(props[0]) && DicOldMessages.ContainsKey(props[0]) && DicNewMessages[props[0]] != DicOldMessages[props[0]] && tline != DicNewMessages[props[0]])
                                                {
                                                    var propsi = DicNewMessages[props[0]].Split((char)61);
                                                    if (propsi.Length > 1)
                                                        label = propsi[1];
                                                    else
                                                        label = "";
                                                    newText = newText + DicNewMessages[props[0]] + "\n";
                                                    wasNew = true;
                                                }
                                                else
                                                    newText = newText + tline + "\n";

                                            }

                                            Globals.ApplicationLabels.Add(props[0].Trim(), label.Trim());
                                        }
                                        else
                                        {
                                            if (addedNewLanguage)
                                            {
                                                if (addedNewLanguageOrig && DicNewLanguages.ContainsKey(props[0]) && DicOldLanguages.ContainsKey(props[0]) && DicNewLanguages[props[0]] != DicOldLanguages[props[0]] && tline != DicNewLanguages[props[0]])
                                                {
                                                    var propsi = DicNewLanguages[props[0]].Split((char)61);
                                                    if (propsi.Length > 1)
                                                        label = propsi[1];
                                                    else
                                                        label = "";
                                                    newText = newText + DicNewLanguages[props[0]] + "\n";
                                                    wasNew = true;
                                                }
                                                else
                                                    newText = newText + tline + "\n";

                                            }

                                            Globals.ApplicationMessages.Add(props[0].Trim(), label.Trim());
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }

                if (Globals.CurrentLanguage != "ENG")
                {
                    Collection<RAMTypes.LanguageType> newLangs = new Collection<RAMTypes.LanguageType>();
                    var dictInternalLabelsENG = new Dictionary<string, string>();
                    var dictInternalMessagesENG = new Dictionary<string, string>();
                    ReadLangFile("ENG", out newLangs, out dictInternalLabelsENG, out dictInternalMessagesENG);
                    bool addedNewLangMenu = false;
                    bool addedNewLS = false;
                    bool addedNewMS = false;

                    foreach (var lang in newLangs)
                    {
                        bool wasIn = false;
                        foreach (var langold in Globals.AllLangs)
                        {
                            if (langold.Code == lang.Code)
                            {
                                wasIn = true;
                                break;
                            }
                        }
                        if (!wasIn)
                        {
                            addedNewLangMenu = true;
                            wasNew = true;
                            break;
                        }
                    }
                    foreach (var dpair in dictInternalLabelsENG)
                    {
                        if (!Globals.ApplicationLabels.ContainsKey(dpair.Key))
                        {
                            addedNewLS = true;
                            wasNew = true;
                            break;
                        }
                    }
                    foreach (var dpair in dictInternalMessagesENG)
                    {
                        if (!Globals.ApplicationMessages.ContainsKey(dpair.Key))
                        {
                            addedNewMS = true;
                            wasNew = true;
                            break;
                        }
                    }

                    if (addedNewLangMenu || addedNewLS || addedNewMS)
                    {
                        string lngTextsNew = string.Empty;
                        using (FileStream stream = File.Open(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", "ENG" + ".lng"), FileMode.Open))
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                lngTextsNew = reader.ReadToEnd();
                            }
                        }

                        if (lngTextsNew.Length > 0)
                        {
                            var lngLinesENG = lngTextsNew.Split((char)10);
                            newText = "";
                            short iReadLabels = 0;
                            foreach (string line in lngLinesENG)
                            {
                                label = "";
                                string tline = line.Trim();
                                if (tline.StartsWith("*") || tline.StartsWith("[") || tline == "")
                                {
                                    newText = newText + tline + "\n";
                                    if (tline == "[LANGUAGES]")
                                        iReadLabels = 1;
                                    else if (tline == "[LABELS]")
                                        iReadLabels = 2;
                                    else if (tline == "[MESSAGES]")
                                        iReadLabels = 3;
                                }
                                else
                                {
                                    var props = tline.Split((char)61);
                                    if (addedNewLangMenu && iReadLabels == 1)
                                    {
                                        bool foundNameLang = false;
                                        string nameLang = "";
                                        foreach (var langold in Globals.AllLangs)
                                        {//Search translated
                                            if (props[0] == langold.Code)
                                            {
                                                foundNameLang = true;
                                                nameLang = langold.Name + "," + langold.FlagFile;
                                                break;
                                            }
                                        }
                                        if (foundNameLang)
                                        {
                                            newText = newText + props[0] + "=" + nameLang + "\n";
                                            continue;
                                        }
                                    }
                                    if (addedNewLS && iReadLabels == 2)
                                    {
                                        if (Globals.ApplicationLabels.ContainsKey(props[0]))
                                        {//Search translated
                                            newText = newText + props[0] + "=" + Globals.ApplicationLabels[props[0]] + "\n";
                                            continue;
                                        }
                                    }
                                    if (addedNewMS && iReadLabels == 3)
                                    {
                                        if (Globals.ApplicationMessages.ContainsKey(props[0]))
                                        {//Search translated
                                            newText = newText + props[0] + "=" + Globals.ApplicationMessages[props[0]] + "\n";
                                            continue;
                                        }
                                    }

                                    newText = newText + tline + "\n";
                                }
                            }
                        }
                    }
                }

                if (addedNewLanguage)
                {
                    //Make backup only if file changed
                    File.Copy(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + ".lng"), Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + "orig.lng"), true);
                }

                if (wasNew)
                {
                    File.WriteAllText(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + ".lng"), newText);
                    File.Copy(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + ".lng"), Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + "chg.lng"), true);
                }

                if (addedNewLanguage)
                {
                    FileInfo fiNew = new FileInfo(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + ".lng"));
                    File.SetLastWriteTime(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", Globals.CurrentLanguage + "chg.lng"), fiNew.LastWriteTime);

                }

            }
        }

        private bool InsertHazards()
        {
            bool ENGok = false;
            bool GREok = false;
            bool ROMok = false;
            bool ALBok = false;
            for (int i = 0; i < Globals.AllLangs.Count; i++)
            {
                if (Globals.AllLangs[i].Code == "ENG") 
                    ENGok = true;
                else if (Globals.AllLangs[i].Code == "GRE")
                    GREok = true; 
                else if (Globals.AllLangs[i].Code == "ROM")
                    ROMok = true; 
                else if (Globals.AllLangs[i].Code == "ALB")
                    ALBok = true; 
            }

            int id=0;
            bool success = true;
            List<string> hazards = new List<string>(RAM.Properties.Resources.Hazards.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));

            foreach (var hazard in hazards)
            {
                if (hazard.Length > 0)
                {
                    List<string> hDatas = new List<string>(hazard.Split('\t'));
                    if (ENGok)
                    {
                        if (success)
                            success = DBHandler.insertHazard(Convert.ToInt32(hDatas[0]), "ENG", hDatas[1], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (GREok)
                    {
                        if (success)
                            success = DBHandler.insertHazard(Convert.ToInt32(hDatas[0]), "GRE", hDatas[2], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (ALBok)
                    {
                        if (success)
                            success = DBHandler.insertHazard(Convert.ToInt32(hDatas[0]), "ALB", hDatas[3], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (ROMok)
                    {
                        if (success)
                            success = DBHandler.insertHazard(Convert.ToInt32(hDatas[0]), "ROM", hDatas[4], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                }
            }

            if (!success)
                return false;

            List<string> factors = new List<string>(RAM.Properties.Resources.Factors.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));

            for (int i = 0; i < factors.Count(); i++)
            {
                if (factors[i].Length > 0)
                {
                    List<string> hDatas = new List<string>(factors[i].Split('\t'));
                    if (ENGok)
                    {
                        if (success)
                            success = DBHandler.insertHazardFactor(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "ENG", hDatas[2], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (GREok)
                    {
                        if (success)
                            success = DBHandler.insertHazardFactor(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "GRE", hDatas[3], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (ALBok)
                    {
                        if (success)
                            success = DBHandler.insertHazardFactor(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "ALB", hDatas[4], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (ROMok)
                    {
                        if (success)
                            success = DBHandler.insertHazardFactor(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "ROM", hDatas[5], out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                }

                if (i % 30 == 0)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                }
            }

            if (!success)
                return false;

            List<string> measures = new List<string>(RAM.Properties.Resources.Measures.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));

            for (int i = 0; i < measures.Count(); i++)
            {
                if (measures[i].Length > 0)
                {
                    List<string> hDatas = new List<string>(measures[i].Split('\t'));
                    if (ENGok)
                    {
                        if (success)
                            success = DBHandler.insertHazardMeasure(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "ENG", hDatas[2], -1, "", out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (GREok)
                    {
                        if (success)
                            success = DBHandler.insertHazardMeasure(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "GRE", hDatas[3], -1, "", out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (ALBok)
                    {
                        if (success)
                            success = DBHandler.insertHazardMeasure(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "ALB", hDatas[4], -1, "", out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                    if (ROMok)
                    {
                        if (success)
                            success = DBHandler.insertHazardMeasure(Convert.ToInt32(hDatas[0]), Convert.ToInt32(hDatas[1]), "ROM", hDatas[5], -1, "", out id) == RAMTypes.RecordUpdateStateType.Successful;
                    }
                }

                if (i % 30 == 0)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                }
            }

            return success;
        }

        private bool InsertMethodology()
        {
            int id;
            int lastModified;
            bool success = true;
            List<string> severities;
            if (Globals.MethodologyParameters == 2)
               severities = new List<string>(RAM.Properties.Resources.Severity.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));
            else
                severities = new List<string>(RAM.Properties.Resources.Severity3.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));

            severities.ForEach(severity =>
            {
                if (severity.Length > 0)
                {
                    var aseprity = new List<string>(severity.Split('\t'));
                    for (int i = 0; i < Globals.AllLangs.Count; i++)
                    {
                        if ((Globals.AllLangs[i].Code == aseprity[0]) & success)
                        {
                            success = DBHandler.insertSeverity(Convert.ToInt32(aseprity[3]), aseprity[0], aseprity[2], aseprity[1], out id, out lastModified) == RAMTypes.RecordUpdateStateType.Successful;
                            break;
                        }
                    }
                }
            });

            List<string> likelihoods;
            if (Globals.MethodologyParameters == 2)
                likelihoods = new List<string>(RAM.Properties.Resources.Likelihood.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));
            else
                likelihoods = new List<string>(RAM.Properties.Resources.Likelihood3.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));

            likelihoods.ForEach(lhood =>
            {
                if (lhood.Length > 0)
                {
                    var hLike = new List<string>(lhood.Split('\t'));
                    for (int i = 0; i < Globals.AllLangs.Count; i++)
                    {
                        if ((Globals.AllLangs[i].Code == hLike[0]) & success)
                        {
                            success = DBHandler.insertLikelihood(Convert.ToInt32(hLike[3]), hLike[0], hLike[2], hLike[1], out id, out lastModified) == RAMTypes.RecordUpdateStateType.Successful;
                            break;
                        }
                    }
                }
            });

            List<string> exposures;
            if (Globals.MethodologyParameters == 2)
                exposures = new List<string>(RAM.Properties.Resources.Exposure.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));
            else
                exposures = new List<string>(RAM.Properties.Resources.Exposure3.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));
            exposures.ForEach(rExp =>
            {
                if (rExp.Length > 0)
                {
                    var hExps = new List<string>(rExp.Split('\t'));
                    for (int i = 0; i < Globals.AllLangs.Count; i++)
                    {
                        if ((Globals.AllLangs[i].Code == hExps[0]) & success)
                        {
                            success = DBHandler.insertExposure(Convert.ToInt32(hExps[3]), hExps[0], hExps[2], hExps[1], out id, out lastModified) == RAMTypes.RecordUpdateStateType.Successful;
                            break;
                        }
                    }
                }
            });

            Collection<RAMTypes.RiskRatingRangeType> fromTo = new Collection<RAMTypes.RiskRatingRangeType>();
            List<string> ratings;

            if (Globals.MethodologyParameters == 2)
                ratings = new List<string>(RAM.Properties.Resources.RiskRating.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));
            else
                ratings = new List<string>(RAM.Properties.Resources.RiskRating3.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));

            ratings.ForEach(rating =>
            {
                if (rating.Length > 0)
                {
                    var hRating = new List<string>(rating.Split('\t'));
                    for (int i = 0; i < Globals.AllLangs.Count; i++)
                    {
                        if ((Globals.AllLangs[i].Code == hRating[0]) & success)
                        {
                            success = DBHandler.insertRiskRating(hRating[0], Convert.ToInt32(hRating[1]), Convert.ToInt32(hRating[4]), Convert.ToInt32(hRating[5]), hRating[3], Convert.ToInt32(hRating[6]), hRating[2], out id, out lastModified) == RAMTypes.RecordUpdateStateType.Successful;
                            fromTo.Add(new RAMTypes.RiskRatingRangeType(Convert.ToInt32(hRating[4]), Convert.ToInt32(hRating[5]), Convert.ToInt32(hRating[1])));
                        }
                    }
                }

            });

            if (success && Globals.MethodologyParameters == 2)
            {
                DBHandler.calculateRiskResults(fromTo, Globals.CurrentLanguage);
            }

            return success;
        }

        private void LoadSubreport(string reportName)
        {
            //http://stackoverflow.com/questions/26156910/, http://stackoverflow.com/questions/24798260/
            string text = "";
            using (Stream verplan = assembly.GetManifestResourceStream("RAM." + reportName + ".rdlc"))
            using (StreamReader readerbl1 = new StreamReader(verplan))
            {
                text = readerbl1.ReadToEnd();
            }

            StringReader sr = new StringReader(text);
            reportViewer1.LocalReport.LoadSubreportDefinition(reportName, sr);
            sr.Close();
        }


    }
}
