// Stand-in for the printer SDK's profile store: keeps its entries in a JSON file.
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace KFPrinter.Core
{
    public class SDKService : ISDKService
    {
        private readonly string _path;
        private Dictionary<string, string> _entries = new Dictionary<string, string>();

        public SDKService(string path)
        {
            _path = path;
            if (File.Exists(path))
                _entries = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
        }

        public bool GetProfile_SDK(string key, StringBuilder value)
        {
            if (!_entries.TryGetValue(key, out var text))
                return false;
            value.Append(text);
            return true;
        }

        public bool SetProfile_SDK(string key, string value)
        {
            var entries = new Dictionary<string, string>(_entries) { [key] = value };
            try
            {
                File.WriteAllText(_path, JsonConvert.SerializeObject(entries, Formatting.Indented));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
            _entries = entries;
            return true;
        }
    }
}
