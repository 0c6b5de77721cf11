namespace Mars.inPhoto.ImageProcessing {
    using Emgu.CV;
    using Emgu.CV.Structure;

    using Mars.inPhoto.ImageProcessing.Detection;
    using System.Drawing;

    /// <summary>
    /// encapsulates face detection operations and algorigtm
    /// </summary>
    class FaceDetector {

        /// <summary>
        /// default used threshold value for face detection
        /// </summary>
        private const int DefaultThreshold = 21;

        /// <summary>
        /// instance of algorithm implementation
        /// </summary>
        private readonly HeadEyes headEyes = new HeadEyes();

        /// <summary>
        /// indicates if face was found on the image
        /// </summary>
        private bool faceFound;

        /// <summary>
        /// bounding rectangle of head
        /// </summary>
        private Rectangle headRectangle;

        /// <summary>
        /// eye 1 circle
        /// </summary>
        private CircleF eye1;

        /// <summary>
        /// eye 2 circle
        /// </summary>
        private CircleF eye2;

        /// <summary>
        /// indicates if face was found on the image
        /// </summary>
        public bool FaceFound {
            // Setters are private, so only Execute changes the detection state.
            get { return faceFound; }
            private set { faceFound = value; }
        }

        /// <summary>
        /// bounding rectangle of head
        /// </summary>
        public Rectangle HeadRectangle {
            get { return headRectangle; }
            private set { headRectangle = value; }
        }

        /// <summary>
        /// eye 1 circle
        /// </summary>
        public CircleF Eye1 {
            get { return eye1; }
            private set { eye1 = value; }
        }

        /// <summary>
        /// eye 2 circle
        /// </summary>
        public CircleF Eye2 {
            get { return eye2; }
            private set { eye2 = value; }
        }

        /// <summary>
        /// executes the detection
        /// </summary>
        /// <param name="image">image to search the head on</param>
        public void Execute(Bitmap image) {

            // These start as empty values, and whatever GetCoordinates leaves in them is stored
            // even when no face is found. Check FaceFound before using the rectangle or circles.
            var headCoordinates = new Rectangle();
            var eye1Coordinates = new CircleF();
            var eye2Coordinates = new CircleF();

            // The threshold is always DefaultThreshold; FaceDetectorConfiguration is not consulted
            // here.
            FaceFound = this.headEyes.GetCoordinates(image, DefaultThreshold, ref headCoordinates, ref eye1Coordinates, ref eye2Coordinates);

            // Each call replaces the previous results, so the properties reflect only the last
            // image passed in.
            HeadRectangle = headCoordinates;
            Eye1 = eye1Coordinates;
            Eye2 = eye2Coordinates;
        }
    }
}
