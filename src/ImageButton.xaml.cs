using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace STFDemo
{
    public partial class ImageButton : UserControl
    {
        /// <summary>
        /// Assigning a Uri calls uriChanged, which decodes the image and shows it.
        /// </summary>
        public static readonly DependencyProperty ImageUriProperty =
            DependencyProperty.Register("ImageUri", typeof(Uri), typeof(ImageButton), new FrameworkPropertyMetadata(new PropertyChangedCallback(uriChanged)));
        
        /// <summary>
        /// Gets or sets the uri to the ImageButton's image source.
        /// </summary>
        public Uri ImageUri { get { return GetValue(ImageUriProperty) as Uri; } set { SetValue(ImageUriProperty, value); } }
        
        /// <summary>
        /// Selected is a Visibility rather than a bool because the XAML binds it straight to
        /// selectBorder's Visibility. Visible shows SelectBrush behind the image.
        /// </summary>
        public static readonly DependencyProperty SelectedProperty =
            DependencyProperty.Register("Selected", typeof(Visibility), typeof(ImageButton));

        public Visibility Selected { get { return (Visibility)GetValue(SelectedProperty); } set { SetValue(SelectedProperty, value); } }

        public static readonly DependencyProperty SelectBrushProperty =
            DependencyProperty.Register("SelectBrush", typeof(Brush), typeof(ImageButton));

        /// <summary>
        /// Gets or sets the brush to use for click feedback.
        /// </summary>
        public Brush SelectBrush { get { return GetValue(SelectBrushProperty) as Brush; } set { SetValue(SelectBrushProperty, value); } }

        /// <summary>
        /// Constructor
        /// </summary>
        public ImageButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Callback for when the Uri property changes. It sets the <see cref="image"/>'s Source property.
        /// </summary>
        /// <param name="obj">The object whose property changed</param>
        /// <param name="args">The property information</param>
        private static void uriChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Setting the Uri to null leaves the image that is already shown.
            if (args.NewValue != null)
            {
                // Only the first frame is used, so a multi-frame image shows a single frame.
                var decoder = BitmapDecoder.Create(args.NewValue as Uri, BitmapCreateOptions.None, BitmapCacheOption.Default);
                var b = obj as ImageButton;
                b.image.Source = decoder.Frames[0];
            }
        }
    }
}
