// Stand-in for the VisionNET.Learning library: only what STFDemo calls, written from its callers.
namespace VisionNET.Learning
{
    /// <summary>
    /// An image with one label at each pixel.
    /// </summary>
    public class LabelImage
    {
        private int[,] _labels;

        /// <summary>
        /// Constructor. Every pixel starts with label 0.
        /// </summary>
        /// <param name="rows">Number of rows</param>
        /// <param name="columns">Number of columns</param>
        public LabelImage(int rows, int columns)
        {
            _labels = new int[rows, columns];
        }

        /// <summary>
        /// Number of rows of the image.
        /// </summary>
        public int Rows
        {
            get { return _labels.GetLength(0); }
        }

        /// <summary>
        /// Number of columns of the image.
        /// </summary>
        public int Columns
        {
            get { return _labels.GetLength(1); }
        }

        /// <summary>
        /// Gets or sets the label of a pixel.
        /// </summary>
        /// <param name="row">Row of the pixel</param>
        /// <param name="column">Column of the pixel</param>
        /// <returns>The label</returns>
        public int this[int row, int column]
        {
            get { return _labels[row, column]; }
            set { _labels[row, column] = value; }
        }

        /// <summary>
        /// A picture with each pixel in its label's colour.
        /// </summary>
        /// <param name="dictionary">The labels' colours</param>
        /// <returns>The picture</returns>
        public RGBImage ToRGBImage(LabelDictionary dictionary)
        {
            var rgb = new RGBImage(Rows, Columns);
            for (int r = 0; r < Rows; r++)
                for (int c = 0; c < Columns; c++)
                {
                    var color = dictionary.Colors[_labels[r, c]];
                    rgb[r, c, 0] = color.R;
                    rgb[r, c, 1] = color.G;
                    rgb[r, c, 2] = color.B;
                }
            return rgb;
        }
    }
}
