using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace STFDemo
{
    /// <summary>
    /// Shows a picture with a half see-through layer drawn over it. The control is centred and
    /// sized to the picture, so its ActualWidth and ActualHeight are the picture's on screen.
    /// </summary>
    public partial class LayerImage : UserControl
    {
        /// <summary>
        /// The BottomSource property (the picture).
        /// </summary>
        public static readonly DependencyProperty BottomSourceProperty =
            DependencyProperty.Register("BottomSource", typeof(ImageSource), typeof(LayerImage));

        /// <summary>
        /// Gets or sets the picture.
        /// </summary>
        public ImageSource BottomSource { get { return GetValue(BottomSourceProperty) as ImageSource; } set { SetValue(BottomSourceProperty, value); } }

        /// <summary>
        /// The TopSource property (the layer over the picture, of the same size).
        /// </summary>
        public static readonly DependencyProperty TopSourceProperty =
            DependencyProperty.Register("TopSource", typeof(ImageSource), typeof(LayerImage));

        /// <summary>
        /// Gets or sets the layer drawn over the picture; null shows the picture alone.
        /// </summary>
        public ImageSource TopSource { get { return GetValue(TopSourceProperty) as ImageSource; } set { SetValue(TopSourceProperty, value); } }

        /// <summary>
        /// Constructor
        /// </summary>
        public LayerImage()
        {
            InitializeComponent();
        }
    }
}
