// Stand-in for the VisionNET.Learning library: only what STFDemo calls, written from its callers.
using System.Windows.Media;

namespace VisionNET.Learning
{
    /// <summary>
    /// The names and colours of the labels, label i at index i.
    /// </summary>
    public class LabelDictionary
    {
        /// <summary>
        /// Gets or sets the name of each label.
        /// </summary>
        public string[] LabelNames { get; set; }

        /// <summary>
        /// Gets or sets the colour of each label.
        /// </summary>
        public Color[] Colors { get; set; }

        /// <summary>
        /// Number of labels.
        /// </summary>
        public int Count
        {
            get { return LabelNames.Length; }
        }
    }
}
