using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Mars.Common.Profiles
{
    /// <summary>
    /// Keeps a module's settings in a file of the user's application data named after the module id,
    /// each value as its settings property serializes it.
    /// </summary>
    public class CoreSettingsProvider : SettingsProvider
    {
        private readonly string moduleId;

        public CoreSettingsProvider(string moduleId)
        {
            this.moduleId = moduleId;
            ApplicationName = moduleId;
        }

        public override string ApplicationName { get; set; }

        public string FileName
        {
            get
            {
                var folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                return Path.Combine(Path.Combine(folder, "Mars"), moduleId + ".config");
            }
        }

        public override void Initialize(string name, NameValueCollection config)
        {
            // Mono's ApplicationSettingsBase initializes its providers with no name.
            base.Initialize(string.IsNullOrEmpty(name) ? moduleId : name, config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            var stored = Load();
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                var value = new SettingsPropertyValue(property);
                // A setting that was never saved keeps its default value.
                if (stored.TryGetValue(property.Name, out var serialized))
                {
                    value.SerializedValue = serialized;
                }
                value.IsDirty = false;
                values.Add(value);
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            // A setting that was not changed keeps its stored value, or its default when none was stored.
            var stored = Load();
            foreach (SettingsPropertyValue value in collection)
            {
                if (!value.IsDirty) continue;
                stored[value.Name] = Convert.ToString(value.SerializedValue);
                value.IsDirty = false;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            new XElement("settings", stored.Select(x => new XElement("setting", new XAttribute("name", x.Key), x.Value)))
                .Save(FileName);
        }

        private Dictionary<string, string> Load()
        {
            if (!File.Exists(FileName))
            {
                return new Dictionary<string, string>();
            }
            return XElement.Load(FileName).Elements("setting")
                           .ToDictionary(x => (string)x.Attribute("name"), x => x.Value);
        }
    }
}
