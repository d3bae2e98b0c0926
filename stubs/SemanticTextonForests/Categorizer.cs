// Stand-in for the SemanticTextonForests library: only what STFDemo calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SemanticTextonForests
{
    /// <summary>
    /// Tells from a histogram of the leaves that an image's pixels reach how likely each label is
    /// in the image: one logistic model per label.
    /// </summary>
    public class Categorizer
    {
        private List<LogisticModel> _labels = new List<LogisticModel>();

        /// <summary>
        /// The model of each label, label i at index i.
        /// </summary>
        [XmlElement("Label")]
        public List<LogisticModel> Labels
        {
            get { return _labels; }
        }

        /// <summary>
        /// How likely each label is in an image.
        /// </summary>
        /// <param name="histogram">How many pixels reached each leaf of the forest</param>
        /// <param name="normalize">Whether the histogram is first scaled to sum to one</param>
        /// <returns>One value in 0..1 per label</returns>
        public float[] Categorize(int[] histogram, bool normalize)
        {
            double total = 1;
            if (normalize)
            {
                total = 0;
                foreach (int count in histogram)
                    total += count;
            }
            float[] prior = new float[_labels.Count];
            for (int i = 0; i < prior.Length; i++)
            {
                double z = _labels[i].Bias;
                for (int bin = 0; bin < histogram.Length; bin++)
                    z += _labels[i].Weights[bin] * histogram[bin] / total;
                prior[i] = (float)(1 / (1 + Math.Exp(-z)));
            }
            return prior;
        }
    }

    /// <summary>
    /// A weight per histogram bin and a bias, through a logistic.
    /// </summary>
    public class LogisticModel
    {
        /// <summary>
        /// Gets or sets the bias.
        /// </summary>
        [XmlAttribute]
        public float Bias { get; set; }

        /// <summary>
        /// Gets or sets the weight of each bin.
        /// </summary>
        [XmlAttribute]
        public float[] Weights { get; set; }
    }
}
