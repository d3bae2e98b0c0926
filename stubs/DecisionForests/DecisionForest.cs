// Stand-in for the VisionNET.DecisionForests library: only what STFDemo calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VisionNET.DecisionForests
{
    /// <summary>
    /// A forest of decision trees.
    /// </summary>
    /// <typeparam name="T">The type of the image values that splits test</typeparam>
    [XmlRoot("DecisionForest")]
    public class DecisionForest<T> where T : IComparable<T>
    {
        private List<DecisionTree<T>> _trees = new List<DecisionTree<T>>();

        /// <summary>
        /// The trees of the forest.
        /// </summary>
        [XmlElement("Tree")]
        public List<DecisionTree<T>> Trees
        {
            get { return _trees; }
        }

        /// <summary>
        /// Number of trees in the forest.
        /// </summary>
        public int TreeCount
        {
            get { return _trees.Count; }
        }

        /// <summary>
        /// Tree i of the forest.
        /// </summary>
        /// <param name="index">The index of the tree</param>
        /// <returns>The tree</returns>
        public DecisionTree<T> this[int index]
        {
            get { return _trees[index]; }
        }

        /// <summary>
        /// Finds the leaf that each pixel of an image reaches in each tree.
        /// </summary>
        /// <param name="image">The image</param>
        /// <returns>The leaves</returns>
        public LeafImage<T> ComputeLeafImage(IMultichannelImage<T> image)
        {
            return new LeafImage<T>(_trees, image);
        }
    }
}
