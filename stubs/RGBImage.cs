// Stand-in for the VisionNET library: only what STFDemo calls, written from its callers.
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VisionNET
{
    /// <summary>
    /// An 8-bit picture with red, green and blue channels.
    /// </summary>
    public class RGBImage
    {
        private byte[] _pixels;
        private int _rows;
        private int _columns;

        /// <summary>
        /// Constructor. Makes a black picture.
        /// </summary>
        /// <param name="rows">Number of rows</param>
        /// <param name="columns">Number of columns</param>
        public RGBImage(int rows, int columns)
        {
            _rows = rows;
            _columns = columns;
            _pixels = new byte[rows * columns * 3];
        }

        /// <summary>
        /// Number of rows of the picture.
        /// </summary>
        public int Rows
        {
            get { return _rows; }
        }

        /// <summary>
        /// Number of columns of the picture.
        /// </summary>
        public int Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// Gets or sets one channel of a pixel.
        /// </summary>
        /// <param name="row">Row of the pixel</param>
        /// <param name="column">Column of the pixel</param>
        /// <param name="channel">0 for red, 1 for green, 2 for blue</param>
        /// <returns>The value</returns>
        public byte this[int row, int column, int channel]
        {
            get { return _pixels[(row * _columns + column) * 3 + channel]; }
            set { _pixels[(row * _columns + column) * 3 + channel] = value; }
        }

        /// <summary>
        /// A bitmap of the picture. It belongs to the thread that calls this.
        /// </summary>
        /// <returns>The bitmap</returns>
        public BitmapSource ToBitmap()
        {
            return BitmapSource.Create(_columns, _rows, 96, 96, PixelFormats.Rgb24, null, _pixels, _columns * 3);
        }
    }
}
