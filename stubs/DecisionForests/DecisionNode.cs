// Stand-in for the VisionNET.DecisionForests library: only what STFDemo calls, written from its callers.
using System;
using System.Xml.Serialization;

namespace VisionNET.DecisionForests
{
    /// <summary>
    /// A node of a decision tree: a split with two children, or a leaf with a distribution over
    /// the labels.
    /// </summary>
    /// <typeparam name="T">The type of the image values that splits test</typeparam>
    public class DecisionNode<T> where T : IComparable<T>
    {
        /// <summary>
        /// Gets or sets the channel that the split tests.
        /// </summary>
        [XmlAttribute]
        public int Channel { get; set; }

        /// <summary>
        /// Gets or sets the row offset, from the pixel, of the value that the split tests.
        /// </summary>
        [XmlAttribute]
        public int RowOffset { get; set; }

        /// <summary>
        /// Gets or sets the column offset, from the pixel, of the value that the split tests.
        /// </summary>
        [XmlAttribute]
        public int ColumnOffset { get; set; }

        /// <summary>
        /// Gets or sets the threshold of the split.
        /// </summary>
        [XmlAttribute]
        public T Threshold { get; set; }

        /// <summary>
        /// Gets or sets the child for values below the threshold.
        /// </summary>
        public DecisionNode<T> Left { get; set; }

        /// <summary>
        /// Gets or sets the child for the other values.
        /// </summary>
        public DecisionNode<T> Right { get; set; }

        /// <summary>
        /// Gets or sets the leaf's weight of each label; null for a split.
        /// </summary>
        [XmlAttribute]
        public float[] Distribution { get; set; }

        /// <summary>
        /// The leaf's bin in a histogram of leaves, set by <see cref="NumberLeaves"/>.
        /// </summary>
        [XmlIgnore]
        public int LeafIndex { get; set; }

        /// <summary>
        /// Numbers the leaves below this node from left to right, as histogram bins.
        /// </summary>
        /// <param name="next">The index of the first leaf</param>
        /// <returns>The index after the last leaf</returns>
        public int NumberLeaves(int next)
        {
            if (Distribution != null)
            {
                LeafIndex = next;
                return next + 1;
            }
            return Right.NumberLeaves(Left.NumberLeaves(next));
        }

        /// <summary>
        /// The leaf that a pixel reaches from this node. Offsets that leave the image are moved to
        /// its nearest edge.
        /// </summary>
        /// <param name="image">The image</param>
        /// <param name="row">Row of the pixel</param>
        /// <param name="column">Column of the pixel</param>
        /// <returns>The leaf</returns>
        public DecisionNode<T> FindLeaf(IMultichannelImage<T> image, int row, int column)
        {
            var node = this;
            while (node.Distribution == null)
            {
                int r = Math.Max(0, Math.Min(image.Rows - 1, row + node.RowOffset));
                int c = Math.Max(0, Math.Min(image.Columns - 1, column + node.ColumnOffset));
                node = image[r, c, node.Channel].CompareTo(node.Threshold) < 0 ? node.Left : node.Right;
            }
            return node;
        }
    }
}
