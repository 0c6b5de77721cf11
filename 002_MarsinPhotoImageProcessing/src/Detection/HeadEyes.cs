/*
 * Finds a face in a picture with one Haar cascade, widens its box by scanning the grayscale pixels
 * outward for brightness edges, then runs a second cascade on the widened crop and turns up to two
 * of its hits into circles. Both cascades are loaded once in the constructor and shared by every
 * call. The four edge scans run in a fixed order (top, left, right, bottom) because each later
 * scan uses bounds from the earlier ones. A zero boundary from any scan makes the method return
 * false.
 */
using System;
using System.Text;
using Emgu.CV;
using System.Drawing;
using Emgu.CV.Structure;
using Emgu.CV.CvEnum;
using Mars.inPhoto.ImageProcessing.Properties;
using Mars.Common.Tools;
using System.IO;
using Mars.Common.Logging;

namespace Mars.inPhoto.ImageProcessing.Detection
{
    public class HeadEyes
    {
        /// <summary>
        /// Cascade for the face box; built from resource text in the constructor.
        /// </summary>
        private readonly HaarCascade haar;
        /// <summary>
        /// Cascade run on the cropped head; its first two hits become circle1 and circle2.
        /// </summary>
        private readonly HaarCascade haarEye;

        /// <summary>
        /// HaarCascade is built from a file path, so each resource is written to a temporary file
        /// that the using block disposes once the cascade is built.
        /// </summary>
        public HeadEyes()
        {
            using (var tempFile = new TempFile())
            {
                File.WriteAllText(tempFile.Path, Resources.haarcascade_frontalface_default);
                haar = new HaarCascade(tempFile.Path);
            }
            using (var tempFile = new TempFile())
            {
                File.WriteAllText(tempFile.Path, Resources.ojoD);
                haarEye = new HaarCascade(tempFile.Path);
            }			        
        }

        /// <summary>
        /// Loads the file, delegates to the Image overload and disposes the loaded image
        /// afterwards.
        /// </summary>
        public bool GetCoordinates(string filename, int threshold, ref Rectangle rectHead, ref CircleF circle1, ref CircleF circle2)
        {
            using (Image image = System.Drawing.Image.FromFile(filename))
            {
                return GetCoordinates(image, threshold, ref rectHead, ref circle1, ref circle2);
            }
        }

        /// <summary>
        /// threshold is both the window length in pixels and the minimum jump between window means;
        /// it must be positive because the means divide by it. On false the ref parameters are left
        /// untouched.
        /// </summary>
        public bool GetCoordinates(Image image, int threshold, ref Rectangle rectHead, ref CircleF circle1, ref CircleF circle2)
        {
            // Every image here is disposed however the method returns.
            using var bitmap = new Bitmap(image);
            using Emgu.CV.Image<Bgr, byte> colorFrame = new Image<Bgr, byte>(bitmap);
            if (colorFrame != null)
            {
                using Image<Gray, byte> grayframe = colorFrame.Convert<Gray, byte>(); //Converts the image to grayscale
                //Face Detector
                MCvAvgComp[] detectedHeads = haar.Detect(grayframe, 1.2, 10,
                                    HAAR_DETECTION_TYPE.DO_CANNY_PRUNING,
                                    new System.Drawing.Size(50, 50));
                if (detectedHeads.Length == 0)
                    return false; 

                // Only the first detection is used; any others are ignored.
                MCvAvgComp head = detectedHeads[0];

                //find vertical boundaries
                int maxval = 0; 
                int top = 0; 
                int avg1, avg2;

                int heightoffset = head.rect.Y;
                // Walks rows above the face. For each column in the face width it compares the
                // mean of the threshold pixels just above row i with the mean from row i down. The
                // first difference above threshold sets top = i + threshold/3. Example: threshold
                // 12 and a hit at row 80 give top 84. With no hit top stays 0.
                for (int i = threshold; i < heightoffset; i++)
                {
                    for (int j = head.rect.X; j < head.rect.X + head.rect.Width; j++)
                    {
                        avg1 = 0; avg2 = 0;

                        for (int e = 0; e < threshold; e++)
                        {
                            avg2 = avg2 + grayframe.Data[i - threshold + e, j, 0];
                            avg1 = avg1 + grayframe.Data[i + e, j, 0];
                        }

                        avg2 = avg2 / threshold;
                        avg1 = avg1 / threshold;

                        int diff = Math.Abs(avg1 - avg2);
                        if (diff > threshold)
                        {
                            maxval = diff;
                            top = i + threshold / 3;
                            goto leftScan;
                        }
                    }
				}

			leftScan: 
                int widthoffset = head.rect.Width * 7 / 100;

                maxval = 0; //iniciat per trobar el màxim diferencial entre dues finestres
                int left = 0;
                int right = 0;

                // Scans columns from the image's left edge up to 7% inside the face, comparing
                // horizontal windows over the face rows. The first jump sets left = j +
                // threshold/2.
                for (int j = threshold; j < head.rect.X + widthoffset; j++)
                {
                    for (int i = head.rect.Y; i < head.rect.Y + head.rect.Height; i++)
                    {
                        avg1 = 0; avg2 = 0;

                        for (int e = 0; e < threshold; e++)
                        {
                            avg2 = avg2 + grayframe.Data[i, j - threshold + e, 0];
                            avg1 = avg1 + grayframe.Data[i, j + e, 0];
                        }

                        avg2 = avg2 / threshold;
                        avg1 = avg1 / threshold;

                        int diff = Math.Abs(avg1 - avg2);
                        if (diff > threshold)
                        {
                            maxval = diff;
                            left = j + threshold / 2;
                            goto rightScan;
                        }
                    }
                }
            rightScan:

                maxval = 0;
                right = 0;
                // Mirrors the left scan, moving from the image's right edge inward. Starting at
                // Width - threshold keeps the window j..j+threshold-1 inside the image, and right
                // = j - threshold/2.
                for (int j = grayframe.Width - threshold; j > head.rect.X + head.rect.Width - widthoffset; j--)
                {
                    for (int i = head.rect.Y; i < head.rect.Y + head.rect.Height; i++)
                    {
                        avg1 = 0;
                        avg2 = 0;
                        for (int e = 0; e < threshold; e++)
                        {
                            avg2 = avg2 + grayframe.Data[i, j - threshold + e, 0];
                            avg1 = avg1 + grayframe.Data[i, j + e, 0];
                        }

                        avg2 = avg2 / threshold;
                        avg1 = avg1 / threshold;

                        int diff = Math.Abs(avg1 - avg2);
                        if (diff > threshold)
                        {
                            maxval = diff;
                            right = j - threshold / 2;
                            goto bottomScan;
                        }

                    }
                }

            bottomScan:
                maxval = 0;

                int bottom = 0;
                // Face height plus the extension above it found by the top scan. Example: height
                // 200, Y 200, top 84 give 316, so chinvertical is 22 rows.
                int headHeight = head.rect.Height + (head.rect.Y - top);
                int chinvertical = headHeight * 7 / 100;
                // Unlike the other scans this one does not stop at the first hit. It keeps the row
                // with the largest jump in the middle 2% of the face width, so the strongest chin
                // edge wins. The sample window reaches i + threshold - 1, so the rows stop at
                // Height - threshold to keep it inside the image.
                for (int i = head.rect.Bottom - threshold; i < head.rect.Bottom + chinvertical && i <= grayframe.Height - threshold; i++)
                {
                    // For a 200 px face this is 200*49/100 = 98 to 200*51/100 = 102, so columns
                    // X+98 to X+101.
                    for (int j = head.rect.X + head.rect.Width * 49 / 100; j < head.rect.X + head.rect.Width * 51 / 100; j++)
                    {
                        avg1 = 0;
                        avg2 = 0;

                        for (int e = 0; e < threshold; e++)
                        {
                            avg2 = avg2 + grayframe.Data[i - threshold + e, j, 0];
                            avg1 = avg1 + grayframe.Data[i + e, j, 0];
                        }

                        avg2 = avg2 / threshold;
                        avg1 = avg1 / threshold;

                        int diff = Math.Abs(avg1 - avg2);

                        if (diff > maxval)
                        {
                            maxval = diff;
                            bottom = i + threshold / 3;
                        }

                    }
                }

                if (top == 0 || left == 0 || right == 0 || bottom == 0)
                    return false;

                // Builds the widened box from the four scan results. Example: face at Y 200 with
                // height 200, top 84 and bottom 410 give Height 200 + 116 + 10 = 326.
                rectHead = head.rect;
                rectHead.Y = top;
                rectHead.X = left;
                rectHead.Width = right - left;
                rectHead.Height = rectHead.Height + (head.rect.Y - top) + (bottom - head.rect.Bottom);

                // The cascade runs on the crop, so its hits are in crop coordinates and are
                // shifted by rectHead's X and Y below.
                using var headCopy = colorFrame.Copy(rectHead);
                using Image<Gray, Byte> grayHead = headCopy.Convert<Gray, byte>();
                // The minimum eye size is 10% of the detected face width.
                int minEyeSize = head.rect.Width * 10 / 100;
                
                MCvAvgComp[] eyes = haarEye.Detect(grayHead,
                                1.2,
                                10,
                                HAAR_DETECTION_TYPE.DO_CANNY_PRUNING,
                                new System.Drawing.Size(minEyeSize, minEyeSize));

                // Uses the first two hits in the order Detect returns them. The centre is the
                // middle of each hit's box, and the radius is (width + height) / 4 in integer
                // division, e.g. 40x36 gives 19. A circle with no matching hit keeps the caller's
                // value, and the method still returns true.
                int r = 0;
                PointF eyeCenter;
                foreach (MCvAvgComp e in eyes)
                {
                    r++;
                    if (r == 1)
                    {
                        eyeCenter = new PointF(e.rect.Left + e.rect.Width / 2, e.rect.Bottom - e.rect.Height / 2);
                        eyeCenter.X += rectHead.X;
                        eyeCenter.Y += rectHead.Y;


                        circle1 = new CircleF(eyeCenter, (e.rect.Width + e.rect.Height) / 4);
                    }
                    if (r == 2)
                    {
                       eyeCenter = new PointF(e.rect.Left + e.rect.Width / 2, e.rect.Bottom - e.rect.Height / 2); ;
                        eyeCenter.X += rectHead.X;
                        eyeCenter.Y += rectHead.Y;

                        circle2 = new CircleF(eyeCenter, (e.rect.Width + e.rect.Height) / 4);
                    }
                    if (r == 2)
                        break;

                }
            }
            return true;
        }
    }
}
