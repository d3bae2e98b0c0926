using System.Windows;
using System.Windows.Media;
using System.ComponentModel;

namespace STFDemo
{
    /// <summary>
    /// Tag is a DependencyObject so that TextBlocks can bind to it. It also raises PropertyChanged
    /// from each property's change callback, so TagCloud can listen with a plain event.
    /// </summary>
    public class Tag : DependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Name is a plain field rather than a dependency property, so changing it raises no
        /// PropertyChanged and updates no binding.
        /// </summary>
        private string _name;

        /// <summary>
        /// The Text property (get name data).
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(Tag), new FrameworkPropertyMetadata(textChanged) { AffectsRender = true });

        /// <summary>
        /// The Size property (size of font to use to draw tag).
        /// </summary>
        public static readonly DependencyProperty SizeProperty = 
            DependencyProperty.Register("Size", typeof(double), typeof(Tag), new FrameworkPropertyMetadata(sizeChanged) { AffectsRender = true });

        /// <summary>
        /// The Brush property (color to draw the tag).
        /// </summary>
        public static readonly DependencyProperty BrushProperty = 
            DependencyProperty.Register("Brush", typeof(Brush), typeof(Tag), new FrameworkPropertyMetadata(brushChanged) { AffectsRender = true });

        /// <summary>
        /// The Highlighted property (marks the tag as selected).
        /// </summary>
        public static readonly DependencyProperty HighlightedProperty =
            DependencyProperty.Register("Highlighted", typeof(bool), typeof(Tag), new FrameworkPropertyMetadata(highlightedChanged) { AffectsRender = true });

        /// <summary>
        /// Callback for when the <see cref="Highlighted"/> property has been changed.
        /// </summary>
        /// <param name="source">Source object containing this property</param>
        /// <param name="args">Property values</param>
        private static void highlightedChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            (source as Tag).RaisePropertyChanged("Highlighted");
        }

        /// <summary>
        /// Callback for when the <see cref="Brush"/> property has been changed.
        /// </summary>
        /// <param name="source">Source object containing this property</param>
        /// <param name="args">Property values</param>
        private static void brushChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            (source as Tag).RaisePropertyChanged("Brush");
        }

        /// <summary>
        /// Callback for when the <see cref="Text"/> property has been changed.
        /// </summary>
        /// <param name="source">Source object containing this property</param>
        /// <param name="args">Property values</param>
        private static void textChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            (source as Tag).RaisePropertyChanged("Text");
        }

        /// <summary>
        /// Callback for when the <see cref="Size"/> property has been changed.
        /// </summary>
        /// <param name="source">Source object containing this property</param>
        /// <param name="args">Property values</param>
        private static void sizeChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            (source as Tag).RaisePropertyChanged("Size");
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text">The tag text</param>
        /// <param name="size">The tag size</param>
        /// <param name="brush">The tag brush</param>
        /// <param name="name">Project name</param>
        public Tag(string text, double size, Brush brush, string name)
        {
            // These setters run the change callbacks, but no handler can be attached yet, so
            // nothing is raised during construction.
            Text = text;
            Size = size;
            Name = name;
            Brush = brush;
        }

        /// <summary>
        /// Determines whether this tag has been selected.
        /// </summary>
        public bool Highlighted
        {
            // Highlighted is not set in the constructor, so it starts as false, the default for
            // bool.
            get { return (bool)GetValue(HighlightedProperty); }
            set { SetValue(HighlightedProperty, value); }
        }

        /// <summary>
        /// The Brush to use when rendering this <see cref="Tag"/> in a <see cref="TagCloud"/>. 
        /// </summary>
        public Brush Brush
        {
            // If the value is unset or not a Brush, the cast gives null.
            get { return GetValue(BrushProperty) as Brush; }
            set { SetValue(BrushProperty, value); }
        }

        /// <summary>
        /// Text to display when rendering this <see cref="Tag"/> in a <see cref="TagCloud"/>.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Font size to use when rendering this <see cref="Tag"/> in a <see cref="TagCloud"/>.
        /// </summary>
        public double Size
        {
            // The constructor always sets Size. Without that it would read 0.0, the registered
            // type's default.
            get { return (double)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the project to be used to arrange the <see cref="Text"/> in a TagCloud.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// This event fires only from the change callbacks. WPF skips those callbacks when a
        /// property is set to the value it already has, so setting an equal value raises nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="name">Property changed</param>
        protected virtual void RaisePropertyChanged(string name)
        {
            // With no subscribers the event is skipped.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
