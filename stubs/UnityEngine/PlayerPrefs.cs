// Stand-in for Unity's PlayerPrefs and Application. Saved values are kept in PlayerPrefs.txt in the
// working folder, a "key=value" line each, so that saved progress outlasts a run.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";

        static Dictionary<string, int> Load() => File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Load();
            values[key] = value;
            File.WriteAllLines(FileName, values.Select(p => p.Key + "=" + p.Value));
        }

        public static bool HasKey(string key) => Load().ContainsKey(key);

        public static void DeleteAll() => File.Delete(FileName);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Set by the host.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }
}
