using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace STFDemo
{
    public partial class TagCloud : UserControl
    {
        /// <summary>
        /// Assigning a collection calls tagsChanged, which rebuilds the panel from it.
        /// </summary>
        public static readonly DependencyProperty TagsProperty =
            DependencyProperty.Register("Tags", typeof(TagCollection), typeof(TagCloud), new FrameworkPropertyMetadata(tagsChanged) { AffectsRender = true });

        /// <summary>
        /// Constructor
        /// </summary>
        public TagCloud()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Callback for Property changes. If it is our <see cref="TagsProperty"/> we need to add the tags.
        /// </summary>
        /// <param name="source">The object whose property has changed</param>
        /// <param name="args">The properties</param>
        private static void tagsChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            // The property is registered on TagCloud, so the source here is the cloud that owns
            // it.
            var tc = source as TagCloud;
            // The replaced collection and its tags are let go, so they no longer reach this cloud.
            var oldTags = args.OldValue as TagCollection;
            if (oldTags != null)
            {
                oldTags.CollectionChanged -= tc.Tags_CollectionChanged;
                foreach (Tag t in oldTags)
                    t.PropertyChanged -= tc.tag_PropertyChanged;
            }
            tc.UpdateTags();
        }

        /// <summary>
        /// Adds a collection of tags to the LayoutRoot. It does this by creating a TextBlock out of a 
        /// <see cref="Tag"/> and setting its data bindings.
        /// </summary>
        /// <param name="tags">The collection of tags to be added to the TagCloud</param>
        private void addTags(System.Collections.ICollection tags)
        {
            foreach (Tag t in tags)
            {
                var textBlock = new TextBlock();

                var textBinding = new Binding("Text") { Source = t };
                var sizeBinding = new Binding("Size") { Source = t };
                // The font comes from the cloud rather than the tag, so every entry shares the
                // control's FontFamily.
                var fontBinding = new Binding("FontFamily") { Source = this };
                var brushBinding = new Binding("Brush") { Source = t };

    
                textBlock.SetBinding(TextBlock.TextProperty, textBinding);
                textBlock.SetBinding(TextBlock.FontSizeProperty, sizeBinding);
                textBlock.SetBinding(TextBlock.FontFamilyProperty, fontBinding);
                textBlock.SetBinding(TextBlock.ForegroundProperty, brushBinding);
                

                // The cloud listens to each tag so that a change to Highlighted can restyle its
                // TextBlock.
                t.PropertyChanged += tag_PropertyChanged;

                // Each TextBlock goes to its tag's place in Tags, so tags inserted before others
                // keep the panel in the collection's order.
                LayoutRoot.Children.Insert(Tags.IndexOf(t), textBlock);
            }
        }

        /// <summary>
        /// Callback for when a tag's properties change. This is for changing them to highlighted.
        /// </summary>
        /// <param name="sender">The sending Tag</param>
        /// <param name="e">Property information</param>
        void tag_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var tag = sender as Tag;
            if (e.PropertyName == "Highlighted")
            {
                // The child at the tag's index is taken as its TextBlock, so the panel's order
                // must match the order of Tags.
                var i = Tags.IndexOf(tag);
                var textBlock = LayoutRoot.Children[i] as TextBlock;
                var brushBinding = new Binding("Brush") { Source = tag };
                if (tag.Highlighted)
                {
                    // A local Foreground value replaces the brush binding made in addTags, so the
                    // text turns white and the tag's brush becomes the background.
                    textBlock.Foreground = new SolidColorBrush(Colors.White);
                    textBlock.SetBinding(TextBlock.BackgroundProperty, brushBinding);
                }
                else
                {
                    // The brush binding is set again here because the highlight step replaced it
                    // with a fixed white.
                    textBlock.SetBinding(TextBlock.ForegroundProperty, brushBinding);
                    textBlock.Background = null;
                }
            }
        }

        /// <summary>
        /// Updates the current panel of tags in the LayoutRoot.
        /// </summary>
        protected virtual void UpdateTags()
        {
            // Listening to the collection lets later additions and removals reach the panel without
            // rebuilding it.
            if (Tags != null)
                Tags.CollectionChanged += Tags_CollectionChanged;
            
            // The panel is cleared first, so assigning a new collection replaces the old entries
            // instead of adding to them; a null collection leaves it empty.
            LayoutRoot.Children.Clear();
            if (Tags != null)
                addTags(Tags);
        }

        /// <summary>
        /// Callback for when the <see cref="Tags"/> have changed. Adds new and removes old <see cref="Tag"/>s.
        /// </summary>
        /// <param name="sender">The sending TagCollection</param>
        /// <param name="e">Collection information</param>
        private void Tags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                // Additions and removals are handled, so the panel keeps the collection's order; any
                // other action leaves the panel as it is.
                case NotifyCollectionChangedAction.Add:
                    addTags(e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (Tag t in e.OldItems)
                    {
                        t.PropertyChanged -= tag_PropertyChanged;
                        LayoutRoot.Children.RemoveAt(e.OldStartingIndex);
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets or sets the collection of tags shown in this cloud.
        /// </summary>
        public TagCollection Tags
        {
            get { return GetValue(TagsProperty) as TagCollection; }
            set { SetValue(TagsProperty, value); }
        }
    }
}
