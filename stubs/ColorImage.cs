// Stand-in for the VisionNET library: only what STFDemo calls, written from its callers.
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VisionNET
{
    /// <summary>
    /// A three channel image holding its own values, so it can be used on any thread.
    /// </summary>
    public class ColorImage : IMultichannelImage<float>
    {
        private float[, ,] _values;

        /// <summary>
        /// Constructor. Makes a black image.
        /// </summary>
        /// <param name="rows">Number of rows</param>
        /// <param name="columns">Number of columns</param>
        public ColorImage(int rows, int columns)
        {
            _values = new float[rows, columns, 3];
        }

        /// <summary>
        /// Constructor. Reads the pixels of a bitmap of any pixel format and converts each one.
        /// </summary>
        /// <param name="bitmap">The bitmap</param>
        /// <param name="converter">Converts a pixel's red, green and blue to this image's channels</param>
        public ColorImage(BitmapSource bitmap, ColorSpaceConverter converter)
            : this(bitmap.PixelHeight, bitmap.PixelWidth)
        {
            var bgr = new FormatConvertedBitmap(bitmap, PixelFormats.Bgr32, null, 0);
            byte[] pixels = new byte[Rows * Columns * 4];
            bgr.CopyPixels(pixels, Columns * 4, 0);
            for (int r = 0, i = 0; r < Rows; r++)
                for (int c = 0; c < Columns; c++, i += 4)
                {
                    float[] value = converter.Convert(pixels[i + 2], pixels[i + 1], pixels[i]);
                    for (int channel = 0; channel < 3; channel++)
                        _values[r, c, channel] = value[channel];
                }
        }

        /// <summary>
        /// Gets or sets the name of the image.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Number of rows of the image.
        /// </summary>
        public int Rows
        {
            get { return _values.GetLength(0); }
        }

        /// <summary>
        /// Number of columns of the image.
        /// </summary>
        public int Columns
        {
            get { return _values.GetLength(1); }
        }

        /// <summary>
        /// Gets or sets the value of one channel at a pixel.
        /// </summary>
        /// <param name="row">Row of the pixel</param>
        /// <param name="column">Column of the pixel</param>
        /// <param name="channel">The channel, 0 to 2</param>
        /// <returns>The value</returns>
        public float this[int row, int column, int channel]
        {
            get { return _values[row, column, channel]; }
            set { _values[row, column, channel] = value; }
        }

        /// <summary>
        /// The 8-bit picture of an image whose channels are red, green and blue in 0..1.
        /// </summary>
        /// <returns>The picture</returns>
        public RGBImage ToRGBImage()
        {
            var rgb = new RGBImage(Rows, Columns);
            for (int r = 0; r < Rows; r++)
                for (int c = 0; c < Columns; c++)
                    for (int channel = 0; channel < 3; channel++)
                    {
                        double value = Math.Round(_values[r, c, channel] * 255);
                        rgb[r, c, channel] = (byte)Math.Max(0, Math.Min(255, value));
                    }
            return rgb;
        }
    }
}
