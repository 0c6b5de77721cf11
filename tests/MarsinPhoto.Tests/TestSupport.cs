using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Mars.Common.Controls;
using Mars.inPhoto.ImageProcessing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace MarsinPhoto.Tests
{
    internal static class TestSupport
    {
        public static readonly string Portrait = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "portrait.jpg");

        /// <summary>
        /// The module's stored settings go to a folder of this run, not to the user's.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void UseOwnSettingsFolder()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "MarsinPhoto.Tests." + Process.GetCurrentProcess().Id));
        }

        public static void ClickButton(ImageProcessingForm form, string header)
        {
            form.ButtonsPanel.Controls.OfType<CommandLink>().First(x => x.HeaderText == header).PerformClick();
        }

        /// <summary>
        /// Runs the action on the processing dialog once it is shown, within its own message loop.
        /// </summary>
        public static void WhenDialogShown(Action<ImageProcessingForm> action)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<ImageProcessingForm>().FirstOrDefault(x => x.Visible);
                if (form == null) return;
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }
    }

    /// <summary>
    /// A test that needs OpenCV's native library, which the Emgu.CV stand-in has for linux-x64 only.
    /// </summary>
    public sealed class LinuxX64FactAttribute : FactAttribute
    {
        public LinuxX64FactAttribute()
        {
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Linux) || RuntimeInformation.OSArchitecture != Architecture.X64)
                Skip = "OpenCV's native library of the Emgu.CV stand-in is for linux-x64 only";
        }
    }
}
