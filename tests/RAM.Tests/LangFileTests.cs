using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace RAM.Tests
{
    public class LangFileTests
    {
        [Fact]
        public void ShippedEnglishFileHasEveryLabelAndEveryMessageTheCodeShowsWithItsPlaceholders()
        {
            string resources = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
            string savedDir = Globals.PublicAppDocumentsDir;
            var savedMessages = Globals.ApplicationMessages;
            try
            {
                // LanguagesForm reads <PublicAppDocumentsDir>/Lang/ENG.lng; point it at the shipped copy.
                Globals.PublicAppDocumentsDir = resources;
                var args = new object[] { "ENG", null, null, null };
                using (var form = new LanguagesForm())
                    Assert.False((bool)typeof(LanguagesForm).GetMethod("ReadLangFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args));
                var eng = ((Collection<RAMTypes.LanguageType>)args[1]).Single(l => l.Code == "ENG");
                Assert.True(File.Exists(Path.Combine(resources, "Lang", "Flags", eng.FlagFile)));
                // UpdateLangsInFiles and InsertLanguageButton_Click expect the first language at line index 10.
                Assert.StartsWith("ENG=", File.ReadAllLines(Path.Combine(resources, "Lang", "ENG.lng"))[10]);

                // Every label, so that a language inserted from this file can translate each of them.
                var labels = ((Collection<string>)args[2]).Select(l => l.Split('=')[0].Trim()).ToList();
                foreach (string id in LabelIds())
                    Assert.True(labels.Contains(id), "label " + id + " is missing");

                Globals.ApplicationMessages = ((Collection<string>)args[3]).ToDictionary(l => l.Split('=')[0].Trim(), l => l.Split('=')[1].Trim());
                // MainForm.NodeMenus passes "10" / "10a" through a variable, with one argument.
                foreach (var (id, argc) in CallSites().Concat(new[] { ("10", 1), ("10a", 1) }))
                {
                    string text = Utils.AppMessage(id);
                    Assert.True(text != "Message [" + id + "]" && Regex.Matches(text, @"\{\d+\}").Count == argc,
                        "message " + id + " \"" + text + "\" needs " + argc + " placeholder(s)");
                }
            }
            finally
            {
                Globals.PublicAppDocumentsDir = savedDir;
                Globals.ApplicationMessages = savedMessages;
            }
        }

        static readonly string Src = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "src");

        // Every label id in src/*.cs: the ids of Utils.AppLabel calls and of the activation status texts
        // (either of a choice), those of Utils.SetText, and Rep2 to Rep44, which the reports build in a loop.
        static IEnumerable<string> LabelIds()
        {
            const string choice = @"\s*,\s*(?:[^,""]*\?\s*""([^""]*)""\s*:\s*)?""([^""]*)""";
            foreach (string code in Directory.GetFiles(Src, "*.cs").Select(File.ReadAllText))
            {
                foreach (Match m in Regex.Matches(code, @"(?:AppLabel\(|activationStatusLabelParams = new string\[\] \{)\s*""(?:[^""\\]|\\.)*""" + choice))
                    foreach (Group g in new[] { m.Groups[1], m.Groups[2] }.Where(g => g.Success))
                        yield return g.Value;
                foreach (Match m in Regex.Matches(code, @"Utils\.SetText\(([^;]*)\);"))
                    foreach (Match id in Regex.Matches(m.Groups[1].Value, @"""([^""]*)""").Cast<Match>().Where(id => id.Length > 2))
                        yield return id.Groups[1].Value;
            }
            for (int n = 2; n <= 44; n++)
                yield return "Rep" + n;
        }

        // Every Utils.AppMessage("id") in src/*.cs with the argument count of the Format call around it (0 when none).
        static IEnumerable<(string, int)> CallSites()
        {
            foreach (string file in Directory.GetFiles(Src, "*.cs"))
            {
                string code = File.ReadAllText(file);
                foreach (Match m in Regex.Matches(code, @"(Format\()?\s*(RAM\.)?Utils\.AppMessage\("))
                {
                    int argc = 0;
                    if (m.Groups[1].Success)
                        Close(code, m.Index + 6, out argc);
                    int end = Close(code, m.Index + m.Length - 1, out _);
                    foreach (Match id in Regex.Matches(code.Substring(m.Index + m.Length, end - m.Index - m.Length), "\"([^\"]*)\""))
                        yield return (id.Groups[1].Value, argc);
                }
            }
        }

        // Index of the bracket closing the one at open, and the commas at its top level.
        static int Close(string s, int open, out int commas)
        {
            commas = 0;
            for (int i = open + 1, depth = 0; ; i++)
            {
                char c = s[i];
                if (c == '"' || c == '\'')
                    while (s[++i] != c) { if (s[i] == '\\') i++; }
                else if ("([{".IndexOf(c) >= 0) depth++;
                else if (")]}".IndexOf(c) >= 0) { if (depth-- == 0) return i; }
                else if (c == ',' && depth == 0) commas++;
            }
        }
    }
}
