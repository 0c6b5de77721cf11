/*
 * Shows a thumbnail of an image rotated by an angle, and shades everything outside a given
 * rectangle of the image. InitImage stores the image and must come before UpdateImage, since
 * ResizePic and DrawDisplayedImage read image without a null check; UpdateImage then only moves
 * the frame or changes the angle. Both fit pic to the image's aspect ratio and render the rotated,
 * scaled image into displayImage. The Paint handler of pic then lays the shading over it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reactive.Linq;
using System.Windows.Forms;

namespace Mars.inPhoto.ImageProcessing.Controls
{
    public class NavigatorControl : System.Windows.Forms.Control
    {
        private System.Drawing.Image image = null;
        private System.Drawing.Bitmap displayImage;
        /// <summary>
        /// Translucent dark grey with alpha 100 of 255, so the shaded parts of the thumbnail stay
        /// visible.
        /// </summary>
        private readonly Brush Brush = new SolidBrush(Color.FromArgb(100, 50, 50, 50)); 
        private Rectangle frame;
        private float rotationAngle;
        private double mZoom;

        public NavigatorControl()
        {
            InitializeComponent();
            displayImage = new Bitmap(pic.Width, pic.Height);
            pic.Paint += new PaintEventHandler(pic_Paint);
        }

        private void DrawDisplayedImage()
        {
            if (pic.Width == 0 || pic.Height == 0)
                return;
            // mZoom is the smaller of the two pic-to-image ratios, so the whole image fits: pic
            // 100x50 and image 400x100 give 50/100 = 0.5 and 100/400 = 0.25, so 0.25.
            mZoom = pic.Height / (double)image.Height;
            if ((pic.Width / (double)image.Width) < mZoom)
                mZoom = pic.Width / (double)image.Width;

            DrawImage();
        }

        public void UpdateImage(Rectangle displayedRect, float angle)
        {
            frame = displayedRect;
            rotationAngle = angle;
            ResizePic();
            DrawDisplayedImage();
        }
        public void InitImage(Rectangle displayedRect, float angle, Image image)
        {
            rotationAngle = angle;
            frame = displayedRect;
            this.image = image;
            ResizePic();
            DrawDisplayedImage();
        }
        private void DrawImage()
        {
            using (Graphics displayGraphics = Graphics.FromImage(displayImage))
            {
                displayGraphics.FillRectangle(Brushes.White, new Rectangle(0, 0, displayImage.Width, displayImage.Height));

                Bitmap rotatedImage = ImageProcessingUtils.RotateImageSimplified(image, rotationAngle);
                // Crops an area of pic's size divided by mZoom around the centre of the rotated
                // image. RotateImageSimplified keeps the source size and pic already has the
                // image's aspect ratio, so this is close to the whole rotated image.
                Rectangle cropRect =
                    new Rectangle(rotatedImage.Width / 2  - (int)(pic.Width / (2 * mZoom)), 
                        rotatedImage.Height / 2 - (int)(pic.Height / (2 * mZoom)), 
                        (int)(pic.Width / mZoom), (int)(pic.Height / mZoom));

                displayGraphics.DrawImage(rotatedImage, new Rectangle(0, 0, displayImage.Width, displayImage.Height),
                    cropRect,
                    GraphicsUnit.Pixel);

                rotatedImage.Dispose();
                pic.Image = displayImage;
            }
        }

        protected void pic_SizeChanged(object sender, EventArgs e)
        {
            base.OnSizeChanged(e);
            // A Bitmap cannot have a zero width or height, so a collapsed pic keeps the old
            // bitmap.
            if (pic.Width == 0 || pic.Height == 0)
                return;
            if (displayImage != null)
            {
                displayImage.Dispose();
                displayImage = null;
            }
            displayImage = new Bitmap(pic.Width, pic.Height);
            if (image != null)
                DrawDisplayedImage();
        }


        void pic_Paint(object sender, PaintEventArgs e)
        {
            if (image == null)
                return;

            ResizePic();

            // The frame's centre is rotated about the image centre by the same angle as the
            // thumbnail, while the frame keeps its unrotated size.
            Point p = new Point(frame.X + frame.Width / 2, frame.Y + frame.Height / 2);

            p.Offset(-image.Width / 2, -image.Height / 2);
            p = ImageProcessingUtils.Rotate(p, rotationAngle);
            p.Offset(image.Width / 2, image.Height / 2);

            Rectangle newRect = new Rectangle(p.X - frame.Width / 2, p.Y - frame.Height / 2, frame.Width, frame.Height);

            // Scales the moved frame from image pixels to pic pixels on each axis, e.g. x 200 in a
            // 400-wide image and a 100-wide pic becomes 50.
            Rectangle rb = new Rectangle(newRect.X * pic.Width / image.Width, newRect.Y * pic.Height / image.Height, 
                newRect.Width * pic.Width / image.Width, newRect.Height * pic.Height/image.Height);

            // r1 and r2 shade the full-height strips left and right of the frame, and r3 and r4
            // the parts above and below it between them, so the four never overlap.
            Rectangle r1 = new Rectangle(0, 0, rb.X, pic.Height);
            Rectangle r2 = new Rectangle(rb.X + rb.Width, 0, pic.Width - (rb.X + rb.Width), pic.Height);

            Rectangle r3 = new Rectangle(rb.X, 0, rb.Width, rb.Y);

            Rectangle r4 = new Rectangle(rb.X, rb.Y + rb.Height, rb.Width, pic.Height - (rb.Y + rb.Height));

            e.Graphics.FillRectangles(Brush, new[] {r4, r1, r2, r3});          

        }

        private void ResizePic()
        {           
            // Fits pic into the control at the image's aspect ratio: a 200x100 image (ratio 2) in
            // a 100x100 control is not narrower than the control, so pic becomes 100x50.
            double iR = image.Width / (double)image.Height;

            if ((iR) < (Width / (double)Height))
            {
                pic.Width = (int)(Height * iR);
                pic.Height = Height;
            }
            else
            {
                pic.Height = (int)(Width / iR);
                pic.Width = Width;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // After the picture box, which shows the display image until it is disposed.
            if (disposing)
            {
                Brush.Dispose();
                displayImage.Dispose();
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pic = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            this.SuspendLayout();
            // 
            // pic
            // 
            this.pic.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.pic.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pic.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pic.Location = new System.Drawing.Point(0, 0);
            this.pic.Name = "pic";
            this.pic.Size = new System.Drawing.Size(50, 50);
            this.pic.TabIndex = 0;
            this.pic.TabStop = false;
            this.pic.SizeChanged += new System.EventHandler(this.pic_SizeChanged);
            // 
            // NavigatorControl
            // 
            this.Controls.Add(this.pic);
            this.Size = new System.Drawing.Size(50, 50);
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.PictureBox pic;
        private System.ComponentModel.IContainer components = null;
    }
}
