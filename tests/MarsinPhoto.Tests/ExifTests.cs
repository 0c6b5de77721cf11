/*
 * Covers the EXIF resolution tags. The tests build the X resolution, Y resolution and unit tags,
 * merge tag lists by id, and use ExifTagsContainer to carry tags into another file or back into
 * the file they came from. The file tests work on temporary files and delete them in finally
 * blocks, so the shared portrait is only read.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Mars.inPhoto.ImageProcessing;
using Xunit;

namespace MarsinPhoto.Tests
{
    public class ExifTests
    {
        [Fact]
        public void ResolutionTags_AreRationalDotsPerInch_AndMergeReplacesTagsById()
        {
            var tags = Exif.CreateResolutionTags(300).ToArray();

            // 0x011A and 0x011B are the X and Y resolutions and 0x0128 is the unit. Each
            // resolution is a rational of two 32-bit integers, 300 over 1, and unit 2 means
            // inches.
            Assert.Equal(new[] { 0x011A, 0x011B, 0x0128 }, tags.Select(x => x.Id));
            Assert.Equal(300, BitConverter.ToInt32(tags[0].Value, 0));
            Assert.Equal(1, BitConverter.ToInt32(tags[0].Value, 4));
            Assert.Equal(2, BitConverter.ToInt16(tags[2].Value, 0));

            // Tags in the second list replace those with the same id. X becomes 300 while Y keeps
            // 72, and the count stays at 3.
            var merged = Exif.MergeTags(Exif.CreateResolutionTags(72), Exif.CreateResolutionTags(300).Take(1));
            Assert.Equal(3, merged.Length);
            Assert.Equal(300, BitConverter.ToInt32(merged.Single(x => x.Id == 0x011A).Value, 0));
            Assert.Equal(72, BitConverter.ToInt32(merged.Single(x => x.Id == 0x011B).Value, 0));
        }

        [Fact]
        public void TagsContainer_LoadsMergesAndRestoresIntoAnotherFile()
        {
            var output = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            File.Copy(TestSupport.Portrait, output);
            try
            {
                var container = new ExifTagsContainer();
                container.LoadTags(TestSupport.Portrait);
                container.Merge(Exif.CreateResolutionTags(300));
                // The tags are read from the portrait but written into the copy, and the copy must
                // still decode at the portrait's 220 x 300.
                container.RestoreTags(output);

                Assert.Equal(300, BitConverter.ToInt32(container.Tags.Single(x => x.Id == 0x011A).Value, 0));
                using var restored = new Bitmap(output);
                Assert.Equal(new Size(220, 300), restored.Size);
            }
            finally
            {
                File.Delete(output);
            }
        }

        [Fact]
        public void TagsContainer_LeavesTheFileAsItWas_WhenNoSaveSucceeds()
        {
            // libgdiplus reads icons but has no encoder to write one back.
            var icon = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ico");
            using (var file = File.Create(icon)) SystemIcons.Application.Save(file);
            var length = new FileInfo(icon).Length;
            try
            {
                var container = new ExifTagsContainer();
                container.LoadTags(icon);
                container.Merge(Exif.CreateResolutionTags(300));

                // Called without an argument, RestoreTags writes back into the loaded file. That
                // save fails here, and the unchanged length shows the file was neither truncated
                // nor partly written.
                Assert.ThrowsAny<Exception>(() => container.RestoreTags());
                Assert.Equal(length, new FileInfo(icon).Length);
            }
            finally
            {
                File.Delete(icon);
            }
        }

        [Fact]
        public void SetImageResolution_SetsTheTagsOfALoadedImage()
        {
            using var image = Image.FromFile(TestSupport.Portrait);

            // The tags are set on the loaded image in memory and read back through
            // GetPropertyItem, with no save in between.
            Exif.SetImageResolution(image, 150);

            Assert.Equal(150, BitConverter.ToInt32(image.GetPropertyItem(0x011B).Value, 0));
        }
    }
}
