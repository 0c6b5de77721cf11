/*
 * Keeps the module's user-scoped values through ImageProcessingSettingsProvider, each property
 * reading and writing the base indexer under its own name and casting the boxed value back. A
 * single synchronized instance is shared through Default, and each default string is parsed into
 * the property's type when no stored value exists.
 */
using System.Configuration;
using System.Drawing;

namespace Mars.inPhoto.ImageProcessing.Properties
{
    /// <summary>
    /// The module's stored settings; the defaults are a 35 x 45 mm print at 300 DPI with the head
    /// in a 21 x 30 mm frame and no corrections.
    /// </summary>
    [SettingsProvider(typeof(ImageProcessingSettingsProvider))]
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that reads and writes from several threads go through
        /// a lock, and every caller shares this one object.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("1")]
        public double ImageZoom
        {
            // The key must match the property name exactly, since the base class binds each
            // setting to a property of that name; the cast unboxes, so the stored value must have
            // this exact type.
            get { return (double)this["ImageZoom"]; }
            set { this["ImageZoom"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("Millimeters")]
        public string ImageSizeUnits
        {
            get { return (string)this["ImageSizeUnits"]; }
            set { this["ImageSizeUnits"] = value; }
        }

        /// <summary>
        /// The type converter parses this default into a SizeF of width 35 and height 45, in the
        /// unit named by ImageSizeUnits.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("35, 45")]
        public SizeF ResultImageSize
        {
            get { return (SizeF)this["ResultImageSize"]; }
            set { this["ResultImageSize"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("300")]
        public int ImageResolution
        {
            get { return (int)this["ImageResolution"]; }
            set { this["ImageResolution"] = value; }
        }

        /// <summary>
        /// With the defaults, the head frame is centred across the 35 wide image: 7 on the left, 21
        /// wide, and 35 - 28 = 7 on the right. Its top of 4 plus its height of 30 leaves 11 below
        /// it in the 45 high image.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("7")]
        public float HintRectLeft
        {
            get { return (float)this["HintRectLeft"]; }
            set { this["HintRectLeft"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("4")]
        public float HintRectTop
        {
            get { return (float)this["HintRectTop"]; }
            set { this["HintRectTop"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("21")]
        public float HintRectWidth
        {
            get { return (float)this["HintRectWidth"]; }
            set { this["HintRectWidth"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("30")]
        public float HintRectHeight
        {
            get { return (float)this["HintRectHeight"]; }
            set { this["HintRectHeight"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int Brightness
        {
            get { return (int)this["Brightness"]; }
            set { this["Brightness"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int Contrast
        {
            get { return (int)this["Contrast"]; }
            set { this["Contrast"] = value; }
        }

        /// <summary>
        /// Gamma defaults to 1, whereas brightness, contrast and sharpness default to 0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public double Gamma
        {
            get { return (double)this["Gamma"]; }
            set { this["Gamma"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int Sharpness
        {
            get { return (int)this["Sharpness"]; }
            set { this["Sharpness"] = value; }
        }
    }
}
