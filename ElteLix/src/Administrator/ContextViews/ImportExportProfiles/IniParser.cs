/*
 * Parses INI text into one case-insensitive map whose keys join the bracketed section header with
 * the name, for example "[Export]" plus "Path". Lines beginning with ';' are comments, and names
 * that appear before any header use an empty section. The typed getters parse on each read and
 * return null when a value is absent or cannot be parsed. ParseIniString merges further text, with
 * later values winning. Two properties scan the whole map to group the status-log settings by
 * source and by retrieval id.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    public class IniParser
    {
        public IniParser(string iniString)
        {
            string ini = iniString ?? string.Empty;
            // Splitting on both '\r' and '\n' turns each CRLF into an extra empty record, which
            // matches neither pattern and is skipped.
            string[] records = ini.Split(new char[] { '\r', '\n' });
            string currentSection = "";
            foreach (string record in records)
            {
                // Only a ';' in the first column marks a comment. An indented ';' line is still
                // tested against the patterns below.
                if (record.StartsWith(";", System.StringComparison.Ordinal))
                {
                    continue;
                }
                else
                {
                    Match m = Regex.Match(record, @"\[(.+)\]");
                    if (m.Success)
                    {
                        // Groups[0] is the whole match with its brackets, so the line "[Export]"
                        // sets the section to "[Export]", and text outside the brackets is
                        // dropped.
                        currentSection = m.Groups[0].Value;
                        continue;
                    }

                    // The key is the nearest run of word characters before '=', so "My Key = 1"
                    // stores the name "Key" with the value "1".
                    m = Regex.Match(record, @"(\w+)\s*=\s*(.*)\s*");
                    if (m.Success)
                    {
                        string key = m.Groups[1].Value.Trim();
                        string value = m.Groups[2].Value.Trim();

                        // Quotes are stripped only when the value starts and ends with '"' and has
                        // at least two characters. "\"abc\"" gives abc, "\"\"" gives an empty
                        // value, and a lone '"' stays as it is.
                        if (value.Length > 1)
                        {
                            if (value.StartsWith("\"", System.StringComparison.Ordinal))
                            {
                                if (value.EndsWith("\"", System.StringComparison.Ordinal))
                                {
                                    value = value.Substring(1, value.Length - 2);
                                }
                            }
                        }

                        // A name repeated in the same section overwrites the earlier value, so the
                        // last line wins.
                        dictionary[currentSection + key] = value;
                    }
                }
            }

        }

        public string GetString(string section, string name)
        {
            // The section must include its brackets, for example GetString("[Export]", "Path").
            string key = section + name;
            return dictionary.ContainsKey(key) ? dictionary[key] : null;
        }

        public int? GetInteger(string section, string name)
        {
            string key = section + name;
            int? result = null;
            if (dictionary.ContainsKey(key))
            {
                var value = dictionary[key] ?? string.Empty;
                int i;
                // int.TryParse uses the current culture: "12" gives 12, while "abc" or an empty
                // value gives null.
                if (int.TryParse(value, out i))
                {
                    result = i;
                }
            }
            return result;
        }

        public bool? GetBool(string section, string name)
        {
            string key = section + name;
            if (dictionary.ContainsKey(key))
            {
                var value = dictionary[key] ?? string.Empty;
                bool b;
                // Accepts "true" or "false" in any case and surrounding white space, but not "1"
                // or "yes".
                if (bool.TryParse(value, out b))
                {
                    return b;
                }
            }
            return null;
        }

        /// <summary>The value of the name in the section (given without its brackets); null when absent.</summary>
        public string this[string section, string name]
        {
            // Adds the brackets itself, so this["Export", "Path"] reads the key "[Export]Path".
            get { return GetString("[" + section + "]", name); }
        }

        /// <summary>Adds the sections and values of more INI text; a name given again takes the new value.</summary>
        public void ParseIniString(string iniString)
        {
            // The new text is parsed by a separate parser, so its names before any header fall
            // into the empty section rather than the last section of this map.
            foreach (KeyValuePair<string, string> pair in new IniParser(iniString).dictionary)
            {
                dictionary[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// The status-log sub-folders by registry source and retrieval id: the lines "id=sub-folder" of the sections
        /// [StatusLogSubFolders.source].
        /// </summary>
        public Dictionary<string, Dictionary<int, string>> StatusLogSubFolderIdList
        {
            get
            {
                // For example, "[StatusLogSubFolders.Main]" with the line "3=logs" yields
                // list["Main"][3] = "logs". Names that are not integers are skipped, and the
                // prefix test ignores case.
                Dictionary<string, Dictionary<int, string>> list = new Dictionary<string, Dictionary<int, string>>();
                foreach (KeyValuePair<string, string> entry in dictionary)
                {
                    string[] sectionAndName = SectionAndName(entry.Key);
                    int retrievalId;
                    if (!sectionAndName[0].StartsWith("StatusLogSubFolders.", System.StringComparison.OrdinalIgnoreCase) || !int.TryParse(sectionAndName[1], out retrievalId))
                        continue;
                    string source = sectionAndName[0].Substring("StatusLogSubFolders.".Length);
                    if (!list.ContainsKey(source))
                        list[source] = new Dictionary<int, string>();
                    list[source][retrievalId] = entry.Value;
                }
                return list;
            }
        }

        /// <summary>
        /// The settings that name a status log's retrieval (Files, Attributes, Lookups), by retrieval id: section and
        /// name "Retrieval" of each section that holds a line "RetrievalId=id".
        /// </summary>
        public Dictionary<int, Dictionary<string, string>> StatusLogPathKeyByRetrievalId
        {
            get
            {
                // Each section holding "RetrievalId=7" adds keys[7][section] = "Retrieval", and
                // sections that share an id collect under it. A non-integer value is skipped, and
                // a RetrievalId line before any header is recorded under the empty section.
                Dictionary<int, Dictionary<string, string>> keys = new Dictionary<int, Dictionary<string, string>>();
                foreach (KeyValuePair<string, string> entry in dictionary)
                {
                    string[] sectionAndName = SectionAndName(entry.Key);
                    int retrievalId;
                    if (!string.Equals(sectionAndName[1], "RetrievalId", System.StringComparison.OrdinalIgnoreCase) || !int.TryParse(entry.Value, out retrievalId))
                        continue;
                    if (!keys.ContainsKey(retrievalId))
                        keys[retrievalId] = new Dictionary<string, string>();
                    keys[retrievalId][sectionAndName[0]] = "Retrieval";
                }
                return keys;
            }
        }

        /// <summary>The section (without its brackets) and the name of a key "[section]name".</summary>
        private static string[] SectionAndName(string key)
        {
            // Keys from lines before any header contain no ']' and return an empty section. For
            // example, "[Export]Path" splits into "Export" and "Path".
            int end = key.IndexOf(']');
            return end < 0 ? new[] { string.Empty, key } : new[] { key.Substring(1, end - 1), key.Substring(end + 1) };
        }

        /// <summary>
        /// Keys ignore case, so "[EXPORT]path" and "[Export]Path" name the same entry, and the
        /// casing of the first stored key is kept.
        /// </summary>
        private Dictionary<string, string>
            dictionary = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
    }
}
