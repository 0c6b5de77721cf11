using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using Mars.Common;
using Mars.Common.Logging;
using Mars.Common.Tools;
using System.Linq;

namespace Mars.inPhoto.ImageProcessing
{
    /// <summary>
    /// Copies metadata tags from one image file and writes them back into another file, by default
    /// the same one.
    /// </summary>
    public class ExifTagsContainer
    {
        /// <summary>
        /// These ids are skipped only on Windows XP and only in the "Photo Processor" product.
        /// </summary>
        private static readonly int[] badPropertyIds = { 0x5090, 0x5091, 0x501B };


        private string sourcefileName;
        private ImageFormat sourceFormat;

        public PropertyItem[] Tags { get; private set; }


        public void LoadTags(string fileName)
        {
            using (Image source = Image.FromFile(fileName))
            {
                // Tags and the format are read before the source image is disposed. The file lock
                // is released when the using block ends.
                Tags = source.PropertyItems;
                sourceFormat = source.RawFormat;
            }
            sourcefileName = fileName;
        }
	    
        public void RestoreTags()
        {
            RestoreTags(sourcefileName);
        }

        public void RestoreTags(string fileName)
        {
            if (Tags == null || Tags.Length == 0)
            {
	                return;
            }
            // The image is saved to a temporary file and copied over the original only after it is
            // closed, because FromFile keeps the file locked while the image is open. The temporary
            // file is deleted however the method ends.
            using var tempFile = new TempFile();
            using (var image = Image.FromFile(fileName))
            {
                foreach (var tag in Tags)
                {
                    if (IsBadProperty(tag))
                    {
                        Log.WarnFormat("Found 'bad' property #{0} - skipping from resulting image", tag.Id);
                        continue;
                    }

                    try
                    {
                        image.SetPropertyItem(tag);
                    }
                    catch (ArgumentException ex)
                    {
                        // A tag that GDI+ rejects is logged and left out. The remaining tags are
                        // still applied.
                        Log.InfoFormat("Cann't set image property #{0}: {1}", tag.Id, ex.Message);
                    }

                }
                // The original format is kept only when writing back to the file the tags came
                // from. Otherwise Save picks the format it chooses for the image.
                var preserveFormat = fileName == sourcefileName;
                try
                {
                    SaveImage(image, tempFile.Path, preserveFormat);
                }
                catch (Exception)
                {
                    FallbackSave(image, tempFile.Path, preserveFormat);
                }
            }
            File.Copy(tempFile.Path, fileName, true);
        }

        private static bool IsBadProperty(PropertyItem tag)
        {
            return OSVersionUtils.IsWinXp
                && badPropertyIds.Contains(tag.Id)
                && AppInfo.ProductName.Contains("Photo Processor");
        }

        private void SaveImage(Image image, string fileName, bool preserveFormat)
        {
            if (preserveFormat)
            {
                image.Save(fileName, sourceFormat);
            }
            else
            {
                image.Save(fileName);
            }
        }

        /// <summary>
        /// Clears all properties, then adds the tags back one at a time and saves after each. Any
        /// tag whose save throws is removed, and a last save writes every tag that could be kept;
        /// if even that throws, RestoreTags stops before it copies over the target file.
        /// </summary>
        private void FallbackSave(Image image, string fileName, bool preserveFormat)
        {
            Log.Warn("There was an error saving an image. Starting fallback save.");

            var ids = image.PropertyIdList;
            Array.ForEach(ids, image.RemovePropertyItem);

            var excludedProperties = new List<int>();

            foreach (var tag in Tags)
            {
                // The 'bad' properties that RestoreTags skips stay out here too.
                if (IsBadProperty(tag))
                {
                    continue;
                }

                try
                {
                    image.SetPropertyItem(tag);
                }
                catch (ArgumentException ex)
                {
                    Log.InfoFormat("Cann't set image property #{0}: {1}", tag.Id, ex.Message);
                }
                try
                {
                    SaveImage(image, fileName, preserveFormat);
                }
                catch (Exception ex)
                {
                    Log.WarnFormat("Exception occured while saving image with property #{0}\r\nException: {1}", tag.Id, ex.ToString());
                    image.RemovePropertyItem(tag.Id);
                    excludedProperties.Add(tag.Id);
                }
            }

            foreach (int id in excludedProperties)
            {
                Log.WarnFormat("Excluded property id: {0}", id);
            }
            // The save of the last tag may have failed, leaving the file part written.
            SaveImage(image, fileName, preserveFormat);
        }

        /// <summary>
        /// Incoming tags override loaded ones with the same id. LoadTags must have run first,
        /// because Tags must not be null.
        /// </summary>
        public void Merge(IEnumerable<PropertyItem> sourceTags)
        {
            Tags = Exif.MergeTags(Tags, sourceTags);
        }
    }
}
