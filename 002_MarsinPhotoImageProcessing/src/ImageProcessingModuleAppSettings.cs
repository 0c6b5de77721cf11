using System;
using System.Configuration;
using Mars.Common.Profiles;
using Mars.Common.Tools;
using Mars.inPhoto.ImageProcessing.Properties;

namespace Mars.inPhoto.ImageProcessing
{
    /// <summary>
    /// Registers which storage each module setting uses and relays the base class callbacks to
    /// static events, so subscribers get them regardless of which instance raised them.
    /// </summary>
    public class ImageProcessingModuleAppSettings : ModuleAppSettings
    {
        /// <summary>
        /// triggered when the profile is changed
        /// </summary>
        private static EventHandler<EventArgs<string>> onProfileChanged = (s, e) => { };

        /// <summary>
        /// triggered when the profile is changed
        /// </summary>
        public static event EventHandler<EventArgs<string>> ProfileChanged
        {
            // The backing delegate starts as an empty lambda, so callbacks invoke it without a
            // null check; removing every subscriber leaves that no-op in place.
            add { onProfileChanged += value; }
            remove { onProfileChanged -= value; }
        }

        /// <summary>
        /// triggered when the profile is updated
        /// </summary>
        private static EventHandler<EventArgs<string>> onProfileUpdated = (s, e) => { };

        /// <summary>
        /// triggered when the profile is updated
        /// </summary>
        public static event EventHandler<EventArgs<string>> ProfileUpdated
        {
            add { onProfileUpdated += value; }
            remove { onProfileUpdated -= value; }
        }

        /// <summary>
        /// triggered when the profile is about to be saved
        /// </summary>
        private static EventHandler onProfileSaving = (s, e) => { };

        /// <summary>
        /// triggered when the profile is about to be saved
        /// </summary>
        public static event EventHandler ProfileSaving
        {
            add { onProfileSaving += value; }
            remove { onProfileSaving -= value; }
        }

        /// <summary>
        /// triggered when the first profile should be modified, the app uses only one profile, just a new profile can be created
        /// </summary>
        private static EventHandler onLatestProfileModified = (s, e) => { };

        /// <summary>
        /// triggered when the first profile should be modified, the app uses only one profile, just a new profile can be created
        /// </summary>
        public static event EventHandler LatestProfileModified
        {
            add { onLatestProfileModified += value; }
            remove { onLatestProfileModified -= value; }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public ImageProcessingModuleAppSettings()
        {
            // adds app settings not included in the user settings
            var configAppSettings = new[]
                                        {
                                            "ImageZoom",
                                            "ImageSizeUnits",
                                            "ResultImageSize",
                                            "ImageResolution",
                                            "HintRectLeft",
                                            "HintRectTop",
                                            "HintRectWidth",
                                            "HintRectHeight",
                                            "FrameEffect",
                                            "RoundedCornerRad",
                                            "RoundedCornerBackground"
                                        };
            // Each name is registered with the base under the storage kind it is read from and
            // saved to; a name listed here is not part of user settings.
            base.AddConfigSettings(configAppSettings, SettingsType.AppSettings);

            // adds local user settings
            var userLocalSettings = new[] { "Brightness", "Contrast", "Gamma", "Sharpness" };
            // Image adjustment values are kept per local user rather than in shared app settings.
            base.AddConfigSettings(userLocalSettings, SettingsType.UserLocalSettings);

            // Window location goes to roaming user settings, so it follows the user rather than
            // the machine.
            var userSettingsRoaming = new[] { "ProcessingWindowLocation" };
            base.AddConfigSettings(userSettingsRoaming, SettingsType.UserRoamingSettings);

            // force enlarge to be always stored in user settings, not as a preset
            var userSettings = new[] { "EnlargeEnabled" };
            base.AddConfigSettings(userSettings, SettingsType.UserSettingsGroupDependent);
        }

        /// <summary>
        /// id of the module
        /// </summary>
        public const string ImageProcessingModuleId = "ImageProcessorModule";

        /// <summary>
        /// id of the module
        /// </summary>
        public override string ModuleId
        {
            get { return ImageProcessingModuleId; }
        }

        /// <summary>
        /// gets image processing module settings
        /// </summary>
        public override ApplicationSettingsBase ModuleSettings
        {
            // Returns the shared Settings.Default, so every instance of this class reads and
            // writes the same values.
            get { return Settings.Default; }
        }

        /// <summary>
        /// executes the decision to allow the {ProfileChanged} event to be raised
        /// </summary>
        public override Action<string> ProfileChangedCallback
        {
            // The sender is the instance whose callback fired, but the event is static, so every
            // subscriber receives it. Each get returns a new lambda.
            get { return name => ImageProcessingModuleAppSettings.onProfileChanged(this, new EventArgs<string> { Data = name }); }
        }

        /// <summary>
        /// executes the decision to allow the {ProfileUpdated} event to be raised
        /// </summary>
        public override Action<string> ProfileUpdatedCallback
        {
            get { return name => ImageProcessingModuleAppSettings.onProfileUpdated(this, new EventArgs<string> { Data = name }); }
        }

        /// <summary>
        /// executes the decision to allow the {ProfileSaving} event to be raised
        /// </summary>
        public override Action ProfileSavingCallback
        {
            // Same pattern as the profile callbacks: an EventArgs.Empty notification to all static
            // subscribers.
            get { return () => onProfileSaving(this, EventArgs.Empty); }
        }

        /// <summary>
        /// executes the decision to allow the {LatestProfileModified} event to be raised
        /// </summary>
        public override Action LatestProfileModifiedCallback
        {
            get { return () => onLatestProfileModified(this, EventArgs.Empty); }
        }
    }
}
