/*
 * Keeps named integer variables for a save profile, loads them from a key=value text file per
 * profile, and offers pattern lookup plus UTF-16 Base64 helpers. select_profile must run first: it
 * sets the current profile and fills vars, which every other lookup reads. Each loaded line goes
 * through the Vars indexer, so the parsing rules and the zero-means-absent rule both apply on
 * load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Persistence {
    internal class Vars {
        /// <summary>
        /// Holds only non-zero values; a missing key reads as 0, and setting a key to 0 removes it.
        /// </summary>
        public  Dictionary<string, int> _dict = new Dictionary<string, int>();

        /// <summary>
        /// Set by any indexer write that changes a value, including writes made while loading, so
        /// freshly loaded vars report changed until on_serialized clears the flag.
        /// </summary>
        internal bool changed {
            get;
            private set;
        }
        internal void on_serialized() {
            changed = false;
        }

        public int this[string index] {
            get {
                int data = 0;
                _dict.TryGetValue(index, out data);

                return data;
            }

            set {
                // A write that leaves the value unchanged returns early and does not set changed.
                if (this[index] == value)
                    return;
                
                if (value == 0) {
                    _dict.Remove(index);
                } else if (_dict.ContainsKey(index)) {
                    _dict[index] = value;
                } else {
                    _dict.Add(index, value);
                }
                changed = true;
            }
        }

        public KeyValuePair<string, int>[] contents {
            get {
                List<KeyValuePair<string, int>> content = new List<KeyValuePair<string, int>>();

                foreach (KeyValuePair<string, int> kvp in _dict) {
                    content.Add(kvp);
                }

                return content.ToArray();
            }
        }
    }

    private static string _profile = string.Empty;
    public static bool varsLoaded = false;

    internal static Vars vars { get; private set; }

    /// <summary>
    /// Reloads only when the name differs from the current profile, so repeated calls keep
    /// in-memory values that were never saved.
    /// </summary>
    public static void select_profile_no_override(string name) {
        if (name == null || name == string.Empty) {
            name = "DEFAULT";
        }

        if (_profile != name)
            select_profile(name);
    }

    public static void select_profile(string name) {
        if (name == null || name == string.Empty) {
            name = "DEFAULT";
        }
        _profile = name;
        // varsLoaded ends true only when the file could be read; on failure vars is null.
        varsLoaded = true;

        vars = serialized_vars;

        if (vars == null) {
            varsLoaded = false;
        }
    }

    private static Vars serialized_vars {
        get {
            return deserialize_vars(_profile);
        }
    }

    private static Vars deserialize_vars(string profile) {
        var vars = new Vars();

        // Only reachable with an empty profile name, which both select methods replace with
        // DEFAULT.
        if (profile == string.Empty) {
            // No save data to load, we're initializing a new profile.
            return vars;
        }

        var lines = IO.read_file(profile);
        
        if (lines == null) {
            Debug.LogWarning("old save loading failed");
            return null;
        }

        foreach (string line in lines) {
            string key;
            int val;
            Persistence.parse(line, out key, out val);

            // For duplicate keys the last line wins. Blank or malformed lines parse to an empty
            // key with 0, which the indexer ignores because the value is unchanged.
            vars[key] = val;
        }

        return vars;
    }

    // Parse key and val from a raw text
    static void parse(string raw, out string key, out int val) {
        
        key = string.Empty;
        val = 0;
        if (raw.Trim() == string.Empty) {
            return;
        }

        // Only the first two pieces are used: "a=5=7" gives key a and value 5. A non-numeric value
        // leaves val at 0.
        string[] split = raw.Split('=');
        if (split.Length < 2) {
            Debug.Log("Parse error in line : " + raw);
            key = string.Empty;
            val = 0;
            return;
        }

        key = split[0].Trim();
        int.TryParse(split[1].Trim(), out val);
    }



    internal static KeyValuePair<string, int>[] find_vars(string pattern) {
        var found = new List<KeyValuePair<string, int>>();

        // '*' becomes one-or-more characters and ':' is escaped; other characters reach the regex
        // as they are, and the match is unanchored, so "kill:*" becomes kill\:.+ and matches any
        // key containing "kill:" followed by at least one character.
        pattern = pattern.Replace("*", ".+");
        pattern = pattern.Replace(":", "\\:");

        foreach (KeyValuePair<string, int> kvp in vars.contents) {
            if (Regex.IsMatch(kvp.Key, pattern)) {
                found.Add(kvp);
            }
        }

        return found.ToArray();
    }

    /// <summary>
    /// Encoding.Unicode is UTF-16 with two bytes per character: "A" becomes bytes 41 00 and encodes
    /// to "QQA="; DecodeFrom64 uses the same encoding so the pair round-trips.
    /// </summary>
    public static string EncodeTo64(string toEncode) {
        byte[] toEncodeAsBytes = System.Text.Encoding.Unicode.GetBytes(toEncode);
        string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
        return returnValue;
    }

    public static string DecodeFrom64(string encodedData) {
        byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
        string returnValue = System.Text.Encoding.Unicode.GetString(encodedDataAsBytes);
        return returnValue;
    }
}
