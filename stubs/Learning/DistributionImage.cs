// Stand-in for the VisionNET.Learning library: only what STFDemo calls, written from its callers.
namespace VisionNET.Learning
{
    /// <summary>
    /// An image with a distribution over the labels at each pixel.
    /// </summary>
    public class DistributionImage
    {
        private float[, ,] _values;

        /// <summary>
        /// Constructor. Every value starts at 0.
        /// </summary>
        /// <param name="rows">Number of rows</param>
        /// <param name="columns">Number of columns</param>
        /// <param name="labelCount">Number of labels</param>
        public DistributionImage(int rows, int columns, int labelCount)
        {
            _values = new float[rows, columns, labelCount];
        }

        /// <summary>
        /// Gets or sets the weight of a label at a pixel.
        /// </summary>
        /// <param name="row">Row of the pixel</param>
        /// <param name="column">Column of the pixel</param>
        /// <param name="label">The label</param>
        /// <returns>The weight</returns>
        public float this[int row, int column, int label]
        {
            get { return _values[row, column, label]; }
            set { _values[row, column, label] = value; }
        }

        /// <summary>
        /// Multiplies the weight of each label at every pixel by that label's factor.
        /// </summary>
        /// <param name="factors">One factor per label</param>
        public void Multiply(float[] factors)
        {
            for (int r = 0; r < _values.GetLength(0); r++)
                for (int c = 0; c < _values.GetLength(1); c++)
                    for (int label = 0; label < _values.GetLength(2); label++)
                        _values[r, c, label] *= factors[label];
        }

        /// <summary>
        /// Scales the weights at each pixel to sum to one.
        /// </summary>
        public void Normalize()
        {
            for (int r = 0; r < _values.GetLength(0); r++)
                for (int c = 0; c < _values.GetLength(1); c++)
                {
                    float sum = 0;
                    for (int label = 0; label < _values.GetLength(2); label++)
                        sum += _values[r, c, label];
                    for (int label = 0; label < _values.GetLength(2); label++)
                        _values[r, c, label] /= sum;
                }
        }

        /// <summary>
        /// The most likely label at each pixel; of equal weights the lowest label.
        /// </summary>
        /// <returns>The labels</returns>
        public LabelImage ToLabelImage()
        {
            var labels = new LabelImage(_values.GetLength(0), _values.GetLength(1));
            for (int r = 0; r < labels.Rows; r++)
                for (int c = 0; c < labels.Columns; c++)
                {
                    int best = 0;
                    for (int label = 1; label < _values.GetLength(2); label++)
                        if (_values[r, c, label] > _values[r, c, best])
                            best = label;
                    labels[r, c] = best;
                }
            return labels;
        }
    }
}
