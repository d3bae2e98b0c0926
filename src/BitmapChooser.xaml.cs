/*
 * A WPF user control that shows one ImageButton for each path string in the Images collection and
 * tracks which button the user picked. Setting Images clears the panel, builds the buttons and
 * selects the first one. Items added to that collection later get buttons through the
 * CollectionChanged handler. Clicking a button hides every selection marker, shows its own and
 * stores its Uri in SelectedUri. Changes to Images and SelectedUri are also reported through
 * INotifyPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Win32;
namespace STFDemo
{
    public partial class BitmapChooser : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty ImagesProperty;
        public static readonly DependencyProperty SelectBrushProperty;
        public static readonly DependencyProperty SelectedUriProperty;

        static BitmapChooser()
        {           
            // Every new value of Images runs imagesChanged, which rebuilds the whole panel.
            FrameworkPropertyMetadata imagesMetadata = new FrameworkPropertyMetadata(imagesChanged);
            imagesMetadata.AffectsRender = true;
            ImagesProperty = DependencyProperty.Register("Images", typeof(ObservableCollection<string>), typeof(BitmapChooser),
                imagesMetadata);
            SelectBrushProperty = DependencyProperty.Register("SelectBrush", typeof(Brush), typeof(BitmapChooser));
            FrameworkPropertyMetadata selectedUriMetadata = new FrameworkPropertyMetadata(selectedUriChanged);
            SelectedUriProperty = DependencyProperty.Register("SelectedUri", typeof(Uri), typeof(BitmapChooser), selectedUriMetadata);
        }

        /// <summary>
        /// The old collection is detached here and the new one is attached inside UpdateImages.
        /// </summary>
        private static void imagesChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            // The replaced collection is let go, so items added to it later no longer reach here.
            var oldImages = args.OldValue as ObservableCollection<string>;
            if (oldImages != null)
                oldImages.CollectionChanged -= new NotifyCollectionChangedEventHandler((source as BitmapChooser).Images_CollectionChanged);
            (source as BitmapChooser).UpdateImages();
            (source as BitmapChooser).RaisePropertyChanged("Images");            
        }

        private static void selectedUriChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            (source as BitmapChooser).RaisePropertyChanged("SelectedUri");
        }

        public BitmapChooser()
        {
            InitializeComponent();
        }

        public Uri SelectedUri
        {
            get { return GetValue(SelectedUriProperty) as Uri; }
            set { SetValue(SelectedUriProperty, value); }
        }
        public Brush SelectBrush
        {
            get { return GetValue(SelectBrushProperty) as Brush; }
            set { SetValue(SelectBrushProperty, value); }
        }
        public ObservableCollection<string> Images
        {
            get { return GetValue(ImagesProperty) as ObservableCollection<string>; }
            set { SetValue(ImagesProperty, value); }
        }
        
        protected virtual void UpdateImages()
        {
            // Subscribing here is what lets later additions to the same collection append buttons
            // without a full rebuild.
            if (Images != null)
                Images.CollectionChanged += new NotifyCollectionChangedEventHandler(Images_CollectionChanged);
            // Buttons from the previous collection are dropped before the new set is built.
            LayoutRoot.Children.Clear();
            if (Images != null && Images.Count > 0)
            {
                addImages(Images);
                // Each entry must parse as an absolute Uri; an entry like "C:\img\a.png" becomes a
                // file Uri, and a relative name would make this constructor throw. When the
                // collection is empty, SelectedUri keeps its old value and no button is marked.
                SelectedUri = new Uri(Images[0]);
                (LayoutRoot.Children[0] as ImageButton).Selected = Visibility.Visible;
            }
        }

        private void addImages(System.Collections.ICollection images)
        {
            foreach (string imgFile in images)
            {
                ImageButton imageB = new ImageButton();
                imageB.Width = 100;
                // The binding makes each button follow the control's SelectBrush, even when the
                // brush changes after the button is created.
                Binding b = new Binding("SelectBrush");
                b.Source = this;
                imageB.SetBinding(ImageButton.SelectBrushProperty, b);
                imageB.ImageUri = new Uri(imgFile);
                LayoutRoot.Children.Add(imageB);
                imageB.MouseDown += new MouseButtonEventHandler(imageB_MouseDown);
                // New buttons start unmarked, so appending items never moves the current
                // selection.
                imageB.Selected = Visibility.Collapsed;
            }
        }

        private void imageB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // ClearSelection briefly sets SelectedUri to null, so one click raises two SelectedUri
            // changes: first null, then the clicked Uri.
            ClearSelection();
            (sender as ImageButton).Selected = Visibility.Visible;
            SelectedUri = (sender as ImageButton).ImageUri;
        }

        private void Images_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only added items become buttons, and they are placed at the end of the panel. Other
            // changes have no NewItems and leave the panel unchanged.
            if (e.NewItems != null)
                addImages(e.NewItems);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // PropertyChanged is null while nobody has subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public void ClearSelection()
        {
            // The cast expects every child to be an ImageButton, which holds because addImages is
            // the only code that fills LayoutRoot.
            foreach (ImageButton img in LayoutRoot.Children)
            {
                img.Selected = Visibility.Collapsed;
            }
            SelectedUri = null;
        }

    }
}
