/*
 * Checks that the image-processing module's settings persist across settings objects and that the
 * module's app-settings wrapper is wired correctly. A value saved through the shared default
 * object is read back by a fresh one. Saving one changed setting keeps what was stored earlier and
 * leaves the rest at their defaults. The wrapper forwards profile callbacks to its static events
 * and maps setting names to storage kinds. The first two tests write the stored settings file, so
 * their finally blocks restore or delete it and later tests start from a known state.
 */
using System;
using System.Drawing;
using System.IO;
using Mars.Common.Profiles;
using Mars.Common.Tools;
using Mars.inPhoto.ImageProcessing;
using Mars.inPhoto.ImageProcessing.Properties;
using Xunit;

namespace MarsinPhoto.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedSettings_AreReadByTheNextSettingsObject()
        {
            // Keep the current values so the finally block can put them back after the test
            // overwrites the stored file.
            var units = Settings.Default.ImageSizeUnits;
            var size = Settings.Default.ResultImageSize;
            var gamma = Settings.Default.Gamma;
            try
            {
                Settings.Default.ImageSizeUnits = "Inches";
                Settings.Default.ResultImageSize = new SizeF(1.5f, 2.25f);
                Settings.Default.Gamma = 1.7;
                Settings.Default.Save();

                // A separate object reads from storage, so these assertions only pass if Save
                // actually wrote the values out.
                var next = new Settings();
                Assert.Equal("Inches", next.ImageSizeUnits);
                Assert.Equal(new SizeF(1.5f, 2.25f), next.ResultImageSize);
                Assert.Equal(1.7, next.Gamma);
                // ImageResolution is never set here, so 300 must come back untouched by the save.
                Assert.Equal(300, next.ImageResolution);
            }
            finally
            {
                Settings.Default.ImageSizeUnits = units;
                Settings.Default.ResultImageSize = size;
                Settings.Default.Gamma = gamma;
                // Runs even when an assertion fails, so the user-level values are always written
                // back.
                Settings.Default.Save();
            }
        }

        [Fact]
        public void SavingOneChangedSetting_KeepsTheOthersStoredOrDefault()
        {
            var file = new ImageProcessingSettingsProvider().FileName;
            // With no stored file, anything this test does not save falls back to its default,
            // such as "Millimeters" for the units.
            File.Delete(file);
            try
            {
                var first = new Settings();
                first["Gamma"] = 1.7;
                first.Save();
                // The second object sets only Brightness; the test then checks that its save keeps
                // the Gamma of 1.7 from the first save.
                var second = new Settings();
                second["Brightness"] = 17;
                second.Save();

                var next = new Settings();
                Assert.Equal(17, next.Brightness);
                Assert.Equal(1.7, next.Gamma);
                Assert.Equal("Millimeters", next.ImageSizeUnits);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ModuleAppSettings_RegistersStorageKindsAndRaisesItsEventsWithTheProfileName()
        {
            var appSettings = new ImageProcessingModuleAppSettings();
            string changed = null, updated = null;
            var saving = 0;
            EventHandler<EventArgs<string>> onChanged = (s, e) => changed = e.Data;
            EventHandler<EventArgs<string>> onUpdated = (s, e) => updated = e.Data;
            EventHandler onSaving = (s, e) => saving++;
            // The events are static, so the handlers are removed in finally to keep them from
            // firing during other tests.
            ImageProcessingModuleAppSettings.ProfileChanged += onChanged;
            ImageProcessingModuleAppSettings.ProfileUpdated += onUpdated;
            ImageProcessingModuleAppSettings.ProfileSaving += onSaving;
            try
            {
                appSettings.ProfileChangedCallback("studio");
                appSettings.ProfileUpdatedCallback("passport");
                appSettings.ProfileSavingCallback();
            }
            finally
            {
                ImageProcessingModuleAppSettings.ProfileChanged -= onChanged;
                ImageProcessingModuleAppSettings.ProfileUpdated -= onUpdated;
                ImageProcessingModuleAppSettings.ProfileSaving -= onSaving;
            }

            Assert.Equal("studio", changed);
            Assert.Equal("passport", updated);
            Assert.Equal(1, saving);
            Assert.Equal("ImageProcessorModule", appSettings.ModuleId);
            Assert.Same(Settings.Default, appSettings.ModuleSettings);
            // One setting of each storage kind is checked against the name-to-kind map.
            Assert.Equal(SettingsType.AppSettings, appSettings.ConfigSettings["ResultImageSize"]);
            Assert.Equal(SettingsType.UserLocalSettings, appSettings.ConfigSettings["Gamma"]);
            Assert.Equal(SettingsType.UserRoamingSettings, appSettings.ConfigSettings["ProcessingWindowLocation"]);
            Assert.Equal(SettingsType.UserSettingsGroupDependent, appSettings.ConfigSettings["EnlargeEnabled"]);
        }
    }
}
