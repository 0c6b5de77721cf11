using System;
using System.Collections.Generic;
using System.Configuration;

namespace Mars.Common.Profiles
{
    /// <summary>
    /// What a module tells the program that loads it about its settings: its id, its settings
    /// object, the storage kind of each setting, and the callbacks of the profile changes.
    /// </summary>
    public abstract class ModuleAppSettings
    {
        private readonly Dictionary<string, SettingsType> configSettings = new Dictionary<string, SettingsType>();

        public abstract string ModuleId { get; }

        public abstract ApplicationSettingsBase ModuleSettings { get; }

        public abstract Action<string> ProfileChangedCallback { get; }

        public abstract Action<string> ProfileUpdatedCallback { get; }

        public abstract Action ProfileSavingCallback { get; }

        public abstract Action LatestProfileModifiedCallback { get; }

        /// <summary>
        /// The storage kind of each registered setting name.
        /// </summary>
        public IReadOnlyDictionary<string, SettingsType> ConfigSettings
        {
            get { return configSettings; }
        }

        /// <summary>
        /// Registers the names under the storage kind; a name registered again takes the later kind.
        /// </summary>
        protected void AddConfigSettings(IEnumerable<string> names, SettingsType settingsType)
        {
            foreach (var name in names)
            {
                configSettings[name] = settingsType;
            }
        }
    }
}
