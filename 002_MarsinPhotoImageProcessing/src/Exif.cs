/*
 * Builds GDI+ property items that set an image's horizontal and vertical resolution and its unit,
 * and merges two property lists by tag id. SetImageResolution writes the three items that
 * CreateResolutionTags yields onto the image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing.Imaging;
using System.Drawing;

namespace Mars.inPhoto.ImageProcessing
{
    public class Exif
    {
        /// <summary>
        /// The EXIF/TIFF type codes SHORT and RATIONAL, and the tag ids for XResolution,
        /// YResolution and ResolutionUnit.
        /// </summary>
        private const int PropertyTagTypeShort = 3;
        private const int PropertyTagTypeRational = 5;
        private const int PropertyTagXResolution = 0x011A;
        private const int PropertyTagYResolution = 0x011B;
        private const int PropertyTagResolutionUnit = 0x0128;

        public static void SetImageResolution(Image image, int resolution)
        {
            var resolutionTags = CreateResolutionTags(resolution);

            foreach (var tag in resolutionTags)
            {
                image.SetPropertyItem(tag);
            }
        }

        /// <summary>
        /// A RATIONAL is two 32-bit values, numerator then denominator. Here that is resolution/1,
        /// so 300 becomes 300/1 in the machine's byte order.
        /// </summary>
        private static PropertyItem GetResolutionTag(int resolution, int tagId)
        {
            byte[] value = new byte[8];
            BitConverter.GetBytes(resolution).CopyTo(value, 0);
            BitConverter.GetBytes(1).CopyTo(value, 4);
            return CreatePropertyItem(tagId, PropertyTagTypeRational, value);
        }

        private static PropertyItem GetResolutionUnitTag()
        {
            // In EXIF, unit value 2 means inches.
            byte[] value = BitConverter.GetBytes((short)2);
            return CreatePropertyItem(PropertyTagResolutionUnit, PropertyTagTypeShort, value);
        }

        private static PropertyItem CreatePropertyItem(int tagId, short tagType, byte[] value)
        {
            // PropertyItem has no public constructor, so it is created through reflection with
            // non-public access allowed.
            PropertyItem item = (PropertyItem)Activator.CreateInstance(typeof(PropertyItem), true);
            item.Id = tagId;
            item.Len = value.Length;
            item.Type = tagType;
            item.Value = new byte[value.Length];
            value.CopyTo(item.Value, 0);
            return item;
        }

        /// <summary>
        /// A lazy iterator, so each enumeration builds new items.
        /// </summary>
        public static IEnumerable<PropertyItem> CreateResolutionTags(int resolution)
        {
            yield return GetResolutionTag(resolution, PropertyTagXResolution);
            yield return GetResolutionTag(resolution, PropertyTagYResolution);
            yield return GetResolutionUnitTag();
        }

        /// <summary>
        /// Items from sourceItems replace target items with the same Id, and a later duplicate in
        /// sourceItems wins. A duplicate Id inside targetItems makes ToDictionary throw.
        /// </summary>
        public static PropertyItem[] MergeTags(IEnumerable<PropertyItem> targetItems, IEnumerable<PropertyItem> sourceItems)
        {
            var targetDictionary = targetItems.ToDictionary(item => item.Id);
            foreach (var sourceItem in sourceItems)
            {
                targetDictionary[sourceItem.Id] = sourceItem;
            }
            return targetDictionary.Values.ToArray();
        }

    }
}
