// Stand-in for the VisionNET.DecisionForests library: only what STFDemo calls, written from its callers.
using System;
using VisionNET.Learning;

namespace VisionNET.DecisionForests
{
    /// <summary>
    /// A decision tree that sends each pixel of an image to a leaf.
    /// </summary>
    /// <typeparam name="T">The type of the image values that splits test</typeparam>
    public class DecisionTree<T> where T : IComparable<T>
    {
        /// <summary>
        /// Gets or sets the root node.
        /// </summary>
        public DecisionNode<T> Root { get; set; }

        /// <summary>
        /// Labels an image by this tree alone.
        /// </summary>
        /// <param name="image">The image</param>
        /// <returns>The most likely label of each pixel's leaf</returns>
        public LabelImage Classify(IMultichannelImage<T> image)
        {
            return new LeafImage<T>(new DecisionTree<T>[] { this }, image).ComputeDistributionImage().ToLabelImage();
        }
    }
}
