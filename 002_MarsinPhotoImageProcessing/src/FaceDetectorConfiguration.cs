namespace Mars.inPhoto.ImageProcessing
{
    /// <summary>
    /// Holds detector parameters with the defaults set in the constructor; callers may overwrite
    /// any of them through the public setters.
    /// </summary>
    class FaceDetectorConfiguration
    {
        /// <summary>
        /// Xml file to use for the face detection algorithm.
        /// </summary>
        public string XmlFilePath { get; set; }

        /// <summary>
        /// Scale Factor
        /// </summary>
        public double ScaleFactor { get; set; }

        /// <summary>
        /// Min Neighbors
        /// </summary>
        public int MinNeighbors { get; set; }

        /// <summary>
        /// Min Size
        /// </summary>
        public double MinSize { get; set; }

        /// <summary>
        /// initialize default settings
        /// </summary>
        public FaceDetectorConfiguration()
        {
            ScaleFactor = 1.1;
            MinNeighbors = 1;
            MinSize = 0.2;
        }
    }
}
