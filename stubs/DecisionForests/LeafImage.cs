// Stand-in for the VisionNET.DecisionForests library: only what STFDemo calls, written from its callers.
using System;
using System.Collections.Generic;
using VisionNET.Learning;

namespace VisionNET.DecisionForests
{
    /// <summary>
    /// The leaf that each pixel of an image reaches in each of a list of trees.
    /// </summary>
    /// <typeparam name="T">The type of the image values that splits test</typeparam>
    public class LeafImage<T> where T : IComparable<T>
    {
        private IList<DecisionTree<T>> _trees;
        private DecisionNode<T>[, ,] _leaves;

        /// <summary>
        /// Constructor. Sends each pixel down each tree.
        /// </summary>
        /// <param name="trees">The trees</param>
        /// <param name="image">The image</param>
        public LeafImage(IList<DecisionTree<T>> trees, IMultichannelImage<T> image)
        {
            _trees = trees;
            _leaves = new DecisionNode<T>[image.Rows, image.Columns, trees.Count];
            for (int r = 0; r < image.Rows; r++)
                for (int c = 0; c < image.Columns; c++)
                    for (int t = 0; t < trees.Count; t++)
                        _leaves[r, c, t] = trees[t].Root.FindLeaf(image, r, c);
        }

        /// <summary>
        /// The label distribution at each pixel: the mean of its leaves' distributions.
        /// </summary>
        /// <returns>The distributions</returns>
        public DistributionImage ComputeDistributionImage()
        {
            int rows = _leaves.GetLength(0), columns = _leaves.GetLength(1), trees = _leaves.GetLength(2);
            int labelCount = _leaves[0, 0, 0].Distribution.Length;
            var distributions = new DistributionImage(rows, columns, labelCount);
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < columns; c++)
                    for (int t = 0; t < trees; t++)
                        for (int label = 0; label < labelCount; label++)
                            distributions[r, c, label] += _leaves[r, c, t].Distribution[label] / trees;
            return distributions;
        }

        /// <summary>
        /// How many pixels reached each leaf: one bin per leaf, the leaves of the first tree first.
        /// </summary>
        /// <returns>The histogram</returns>
        public int[] ComputeHistogram()
        {
            int[] offsets = new int[_trees.Count + 1];
            for (int t = 0; t < _trees.Count; t++)
                offsets[t + 1] = _trees[t].Root.NumberLeaves(offsets[t]);
            int[] histogram = new int[offsets[_trees.Count]];
            foreach (DecisionNode<T> leaf in _leaves)
                histogram[leaf.LeafIndex]++;
            return histogram;
        }
    }
}
