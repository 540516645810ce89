// Stand-in for Unity's PlayerPrefs (UnityEngine): strings kept in a file, so they survive a restart of the Player. The file is named by the environment variable PLAYERPREFS_PATH, else PlayerPrefs.json in the working folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string Path
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.json"; }
        }

        static Dictionary<string, string> Read()
        {
            if (!File.Exists(Path))
                return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path));
        }

        public static bool HasKey(string _key)
        {
            return Read().ContainsKey(_key);
        }

        public static string GetString(string _key, string _defaultValue = "")
        {
            string value;
            return Read().TryGetValue(_key, out value) ? value : _defaultValue;
        }

        public static void SetString(string _key, string _value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[_key] = _value;
            File.WriteAllText(Path, JsonSerializer.Serialize(prefs));
        }
    }
}
