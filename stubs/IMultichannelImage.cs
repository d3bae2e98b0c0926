// Stand-in for the VisionNET library: only what STFDemo calls, written from its callers.
namespace VisionNET
{
    /// <summary>
    /// An image with one or more values of type T at each pixel.
    /// </summary>
    /// <typeparam name="T">The type of a value</typeparam>
    public interface IMultichannelImage<T>
    {
        /// <summary>
        /// Number of rows of the image.
        /// </summary>
        int Rows { get; }

        /// <summary>
        /// Number of columns of the image.
        /// </summary>
        int Columns { get; }

        /// <summary>
        /// The value of one channel at a pixel.
        /// </summary>
        /// <param name="row">Row of the pixel</param>
        /// <param name="column">Column of the pixel</param>
        /// <param name="channel">The channel</param>
        /// <returns>The value</returns>
        T this[int row, int column, int channel] { get; }
    }
}
