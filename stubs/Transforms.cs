// Stand-in for the VisionNET library: only what STFDemo calls, written from its callers.
using System;

namespace VisionNET
{
    /// <summary>
    /// How values between pixels are found.
    /// </summary>
    public enum InterpolationMethod
    {
        /// <summary>
        /// Linear between the four nearest pixels.
        /// </summary>
        Bilinear
    }

    /// <summary>
    /// Geometric transforms of images.
    /// </summary>
    public static class Transforms
    {
        /// <summary>
        /// Scales an image to a new size.
        /// </summary>
        /// <param name="image">The image</param>
        /// <param name="rows">Rows of the new image</param>
        /// <param name="columns">Columns of the new image</param>
        /// <param name="method">How values between pixels are found</param>
        /// <returns>The scaled image</returns>
        public static ColorImage Scale(ColorImage image, int rows, int columns, InterpolationMethod method)
        {
            var scaled = new ColorImage(rows, columns);
            for (int r = 0; r < rows; r++)
            {
                // the centre of the new pixel, in the old image's pixels
                double y = Math.Max(0, Math.Min(image.Rows - 1, (r + 0.5) * image.Rows / rows - 0.5));
                int r0 = (int)y;
                int r1 = Math.Min(r0 + 1, image.Rows - 1);
                double dy = y - r0;
                for (int c = 0; c < columns; c++)
                {
                    double x = Math.Max(0, Math.Min(image.Columns - 1, (c + 0.5) * image.Columns / columns - 0.5));
                    int c0 = (int)x;
                    int c1 = Math.Min(c0 + 1, image.Columns - 1);
                    double dx = x - c0;
                    for (int channel = 0; channel < 3; channel++)
                    {
                        double top = image[r0, c0, channel] * (1 - dx) + image[r0, c1, channel] * dx;
                        double bottom = image[r1, c0, channel] * (1 - dx) + image[r1, c1, channel] * dx;
                        scaled[r, c, channel] = (float)(top * (1 - dy) + bottom * dy);
                    }
                }
            }
            return scaled;
        }
    }
}
