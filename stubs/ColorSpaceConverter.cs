// Stand-in for the VisionNET library: only what STFDemo calls, written from its callers.
using System;

namespace VisionNET
{
    /// <summary>
    /// The colour spaces that 8-bit sRGB pixels can be converted to.
    /// </summary>
    public enum ColorConversion
    {
        /// <summary>
        /// Red, green and blue, each in 0..1.
        /// </summary>
        RGB2rgb,
        /// <summary>
        /// CIE L*a*b* under the D65 white point.
        /// </summary>
        RGB2Lab
    }

    /// <summary>
    /// Converts 8-bit sRGB pixels to another colour space.
    /// </summary>
    public class ColorSpaceConverter
    {
        private ColorConversion _conversion;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="conversion">The conversion to apply</param>
        public ColorSpaceConverter(ColorConversion conversion)
        {
            _conversion = conversion;
        }

        /// <summary>
        /// Converts one pixel.
        /// </summary>
        /// <param name="red">Red, 0..255</param>
        /// <param name="green">Green, 0..255</param>
        /// <param name="blue">Blue, 0..255</param>
        /// <returns>The three channels in the target colour space</returns>
        public float[] Convert(byte red, byte green, byte blue)
        {
            float[] rgb = new float[] { red / 255f, green / 255f, blue / 255f };
            if (_conversion == ColorConversion.RGB2rgb)
                return rgb;

            // sRGB to linear light, then to XYZ relative to the D65 white
            double[] linear = new double[3];
            for (int i = 0; i < 3; i++)
                linear[i] = rgb[i] <= 0.04045 ? rgb[i] / 12.92 : Math.Pow((rgb[i] + 0.055) / 1.055, 2.4);
            double x = f((0.4124 * linear[0] + 0.3576 * linear[1] + 0.1805 * linear[2]) / 0.95047);
            double y = f(0.2126 * linear[0] + 0.7152 * linear[1] + 0.0722 * linear[2]);
            double z = f((0.0193 * linear[0] + 0.1192 * linear[1] + 0.9505 * linear[2]) / 1.08883);
            return new float[] { (float)(116 * y - 16), (float)(500 * (x - y)), (float)(200 * (y - z)) };
        }

        private static double f(double t)
        {
            return t > 216.0 / 24389 ? Math.Pow(t, 1.0 / 3) : (24389.0 / 27 * t + 16) / 116;
        }
    }
}
