using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

using Microsoft.Win32;

using VisionNET;
using VisionNET.Learning;
using VisionNET.DecisionForests;
using SemanticTextonForests;

namespace STFDemo
{
    public partial class STFDemoWindow : Window
    {
        private const int MIN_SIZE = 10;
        private const int MAX_SIZE = 48;

        private int _currentLabel = 0;

        private TagCollection _tags;

        private BackgroundWorker _segmentBW;
        private BackgroundWorker _showTreesBW;
        private BackgroundWorker _initBW;

        private LabelDictionary _dict;
        private Categorizer _categorizer;
        private DecisionForest<float> _forest0;

        private ColorImage _input;
        private float[] _prior;
        private RGBImage _labelsFront;
        private RGBImage[] _treeSegmentations;
        private int[] _labels;

        private ObservableCollection<string> _images;

        private OpenFileDialog _ofd;

        public STFDemoWindow()
        {
            InitializeComponent();

            // read dictionary
            var dictUri = new Uri("pack://application:,,,/Resources/msrc21_labels.dict");
            _dict = IO.Read<LabelDictionary>(Application.GetResourceStream(dictUri).Stream);

            // init tags
            _tags = new TagCollection();
            // Index 0 of the dictionary is skipped, so tag "tagN" always matches label N and sits
            // at position N - 1 in _tags.
            for (int i = 1; i < _dict.Count; i++)
            {
                var color = _dict.Colors[i];
                Tag newTag = new Tag(
                    _dict.LabelNames[i],
                    MIN_SIZE,
                    new SolidColorBrush(color),
                    "tag" + i);
                // The name is registered on the window so storyboards begun with this window can
                // find each tag by "tag" + i.
                RegisterName(newTag.Name, newTag);
                _tags.Add(newTag);
            }
            tagCloud.Tags = _tags;
            
            
            // init background workers
            _segmentBW = new BackgroundWorker();
            _segmentBW.WorkerSupportsCancellation = true;
            _segmentBW.DoWork += segmentBW_DoWork;
            _segmentBW.RunWorkerCompleted += _segmentBW_RunWorkerCompleted;

            _showTreesBW = new BackgroundWorker();
            _showTreesBW.WorkerSupportsCancellation = true;
            _showTreesBW.DoWork += _showTreesBW_DoWork;
            _showTreesBW.RunWorkerCompleted += _showTreesBW_RunWorkerCompleted;

            _initBW = new BackgroundWorker();
            _initBW.DoWork += _initBW_DoWork;
            _initBW.RunWorkerCompleted += _initBW_RunWorkerCompleted;

            _initBW.RunWorkerAsync();

            // register for events
            bmpChooser.PropertyChanged += bmpChooser_PropertyChanged;
            queryImage.MouseMove += queryImage_MouseMove;
            queryImage.MouseLeave += queryImage_MouseLeave;

            // set up image file dialog
            _ofd = new OpenFileDialog();
            _ofd.Filter = "Images Files|*.png;*.jpg;*.bmp;*.gif";
            _ofd.FileName = "";
            _ofd.CheckFileExists = true;
            _ofd.Multiselect = false;
        }

        private void openImage_Click(object sender, RoutedEventArgs e)
        {
            var ok = _ofd.ShowDialog(this);
            if (ok == true)
            {
                clearOldImage();

                // open image...
                BitmapDecoder decoder;
                using (var file = _ofd.OpenFile())
                    decoder = BitmapDecoder.Create(file, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                var frame = decoder.Frames[0];

                // convert to colorimage (kicks WPF's ass...)
                var ci = new ColorImage(frame, new ColorSpaceConverter(ColorConversion.RGB2rgb));

                // resize to 320 px on longest side (just to make sure...)
                int rows, cols;
                double ratio;
                // The longer side becomes 320 and the other keeps the aspect ratio; a 640x480
                // landscape image becomes 320 columns by 240 rows.
                if (ci.Rows > ci.Columns)
                {
                    rows = 320;
                    ratio = 320.0 / ci.Rows;
                    cols = (int) (ci.Columns * ratio);
                }
                else
                {
                    cols = 320;
                    ratio = 320.0 / ci.Columns;
                    rows = (int) (ci.Rows * ratio);
                }
                ci = Transforms.Scale(ci, rows, cols, InterpolationMethod.Bilinear);

                // convert to image
                queryImage.BottomSource = ci.ToRGBImage().ToBitmap();

                // deselect any eventual warehouse image
                bmpChooser.ClearSelection();
            }
        }

        private void clearOldImage()
        {
            // dummy out tree button
            showTreesB.IsEnabled = false;

            // clear segmentation
            _labels = null;
            queryImage.TopSource = null;
            // A null value makes the trees button recompute the per-tree images for the new
            // picture instead of showing stale ones.
            _treeSegmentations = null;
            // Work still running on the old picture is cancelled, so its results are dropped.
            _segmentBW.CancelAsync();
            _showTreesBW.CancelAsync();

            // shrink all tags
            Storyboard clearBoard = new Storyboard();
            Duration duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
            for (int i = 1; i < _dict.Count; i++)
            {
                DoubleAnimation clearAnim = new DoubleAnimation(MIN_SIZE, duration);
                Storyboard.SetTargetName(clearAnim, "tag" + i);
                Storyboard.SetTargetProperty(clearAnim, new PropertyPath(STFDemo.Tag.SizeProperty));
                clearBoard.Children.Add(clearAnim);
            }
            clearBoard.Begin(this);
        }

        private void queryImage_MouseLeave(object sender, MouseEventArgs e)
        {
            // if no labelling, do nothing right now
            if (_labels != null && _currentLabel > 0)
            {
                // Tags are stored one position below their label, because label 0 gets no tag.
                Tag oldTag = _tags[_currentLabel - 1];
                oldTag.Highlighted = false;
                _currentLabel = 0;
            }
        }

        private void queryImage_MouseMove(object sender, MouseEventArgs e)
        {
            double scaleX, scaleY;
            int r, c, label;
            int pixelIndex;
            Tag tag;

            var p = Mouse.GetPosition(queryImage);

            // only react if we have a labelling
            if (_labels != null)
            {
                // calc ratio between actual pixels and canvas scale
                scaleX = _labelsFront.Columns / queryImage.ActualWidth;
                scaleY = _labelsFront.Rows / queryImage.ActualHeight;

                r = (int)(p.Y * scaleY);
                c = (int)(p.X * scaleX);

                // get label
                pixelIndex = (r * _labelsFront.Columns) + c;
                
                // do not process events outside of ranges (not sure why this happens...)
                if (pixelIndex < 0 || pixelIndex >= _labels.Length) return;

                label = _labels[pixelIndex];

                // A tag is only re-highlighted when the label under the mouse changes, so moving
                // within one region triggers no highlight work.
                if (label != _currentLabel)
                {
                    int oldLabel = _currentLabel;
                    _currentLabel = label;

                    if (oldLabel > 0)
                    {
                        Tag oldTag = _tags[oldLabel - 1];
                        oldTag.Highlighted = false;
                    }

                    // Label 0 has no tag, because tags start at dictionary index 1 and tag i sits
                    // at list position i - 1, so a pixel labelled 0 highlights nothing.
                    if (label > 0)
                    {
                        tag = _tags[label - 1];
                        tag.Highlighted = true;
                    }
                }
            }
        }

        private void bmpChooser_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedUri")
            {
                // clear old image
                clearOldImage();

                if (bmpChooser.SelectedUri != null)
                {
                    queryImage.BottomSource = new BitmapImage(bmpChooser.SelectedUri);
                }
            }
        }

        /// <summary>
        /// Images are handed to the chooser here on the UI thread, after the worker has filled the
        /// list.
        /// </summary>
        private void _initBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bmpChooser.Images = _images;
            
            // hide progressbar
            (Resources["DoneWorking"] as Storyboard).Begin(this);
        }

        private void _initBW_DoWork(object sender, DoWorkEventArgs e)
        {
            String bitmapPrefix = "pack://application:,,,/";

            // load available test images
            XmlDocument xmlDoc = (Resources["TestImages"] as XmlDataProvider).Document;
            // Child 0 is taken to be the XML declaration, so the document element is read from
            // index 1.
            XmlNode rootNode = xmlDoc.ChildNodes[1];
            _images = new ObservableCollection<string>();
            for (int i = 0; i < rootNode.ChildNodes.Count; i++)
            {
                var node = rootNode.ChildNodes[i];
                _images.Add(bitmapPrefix + "Images/" + node.InnerText);
            }

            // read in demo forest
            var fUri = new Uri(bitmapPrefix + "Resources/msrc21_demo_0.df");
            var catUri = new Uri(bitmapPrefix + "Resources/msrc21_demo.cat");
            _forest0 = IO.Read<DecisionForest<float>>(Application.GetResourceStream(fUri).Stream);
            _categorizer = IO.Read<Categorizer>(Application.GetResourceStream(catUri).Stream);
        }

        private void _showTreesBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // trees of a picture that was replaced meanwhile are not shown
            if (e.Cancelled)
            {
                (Resources["DoneWorking"] as Storyboard).Begin(this);
                return;
            }
            _treeSegmentations = e.Result as RGBImage[];

            // show the image
            for (int i = 0; i < _treeSegmentations.Length; i++)
                (treeWrap.Children[i] as System.Windows.Controls.Image).Source = _treeSegmentations[i].ToBitmap();

            // hide progressbar
            (Resources["DoneWorking"] as Storyboard).Begin(this);

            // open the trees view
            (Resources["OpenTrees"] as Storyboard).Begin(this);
        }

        private void _showTreesBW_DoWork(object sender, DoWorkEventArgs e)
        {
            // One segmentation per tree in the forest; the completion handler writes them into
            // treeWrap's children in order, so the forest must hold no more trees than treeWrap
            // has images.
            // They are handed to the completion handler, which alone sets _treeSegmentations.
            var treeSegmentations = new RGBImage[_forest0.TreeCount];

            for (int i = 0; i < treeSegmentations.Length; i++)
            {
                // Runs on a worker thread, and only reads _input, which was set before
                // segmentation started.
                treeSegmentations[i] = _forest0[i].Classify(_input).ToRGBImage(_dict);
            }
            e.Result = treeSegmentations;
            e.Cancel = _showTreesBW.CancellationPending;
        }

        private void _segmentBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // the labelling of a picture that was replaced meanwhile is not shown
            if (e.Cancelled)
            {
                (Resources["DoneWorking"] as Storyboard).Begin(this);
                return;
            }
            _labels = e.Result as int[];

            queryImage.TopSource = _labelsFront.ToBitmap();

            // update tag sizes to reflect new labelling...
            Storyboard resizeBoard = new Storyboard();
            Duration duration = new Duration(new TimeSpan(0, 0, 1));
            // Starts at 1 because label 0 has no tag to resize.
            for (int i = 1; i < _prior.Length; i++)
            {
                // _prior entries are scaled into MIN_SIZE..MAX_SIZE, assuming each lies in 0..1;
                // with a prior of 0.5 the tag animates to 10 + 0.5 * 38 = 29.
                double val = MIN_SIZE + (_prior[i] * (MAX_SIZE - MIN_SIZE));
                DoubleAnimation sizeAnim = new DoubleAnimation(val, duration);
                Storyboard.SetTargetName(sizeAnim, "tag" + i);
                Storyboard.SetTargetProperty(sizeAnim, new PropertyPath(STFDemo.Tag.SizeProperty));
                resizeBoard.Children.Add(sizeAnim);
            }
            resizeBoard.Begin(this);

            // activate the show trees button
            showTreesB.IsEnabled = true;

            // hide progressbar
            (Resources["DoneWorking"] as Storyboard).Begin(this);
        }

        private void segmentBW_DoWork(object sender, DoWorkEventArgs e)
        {
            // Per-pixel leaf assignments feed both the pixel class distributions and the
            // image-level histogram used by the categorizer.
            var dl = _forest0.ComputeLeafImage(_input);
            var di = dl.ComputeDistributionImage();

            _prior = _categorizer.Categorize(dl.ComputeHistogram(), true);

            // Each pixel distribution is weighted by the image-level class prior and renormalized,
            // so classes unlikely for the whole image lose at pixels where they compete.
            di.Multiply(_prior);
            di.Normalize();
            
            var li = di.ToLabelImage();

            _labelsFront = li.ToRGBImage(_dict);

            // Labels are flattened into an array so the mouse handler can read them with one
            // row-major index; the completion handler sets _labels once the array is full.
            var labels = new int[li.Rows * li.Columns];
            for (int r = 0, i = 0; r < li.Rows; r++)
                for (int c = 0; c < li.Columns; c++, i++)
                {
                    labels[i] = li[r, c];
                }
            e.Result = labels;
            e.Cancel = _segmentBW.CancellationPending;
        }

        private void segmentB_Click(object sender, RoutedEventArgs e)
        {
            // a segmentation still running is left to finish
            if (_segmentBW.IsBusy) return;

            // start progress bar...
            (Resources["Working"] as Storyboard).Begin(this); 

            // get image from query canvas
            var queryBitmap = queryImage.BottomSource as BitmapSource;
            // The segmenter reads Lab colour, while the image opened from a file was converted to
            // rgb only to build the displayed bitmap.
            _input = new ColorImage(queryBitmap, new ColorSpaceConverter(ColorConversion.RGB2Lab));
            // A new random ID marks each input as a distinct image.
            _input.ID = "input" + ThreadsafeRandom.Next();

            // segment it
            _segmentBW.RunWorkerAsync();            
        }

        private void showTreesB_Checked(object sender, RoutedEventArgs e)
        {
            // Per-tree images are computed once per segmented image and reused until clearOldImage
            // resets them; while they are computed, the grid only opens again.
            if (_treeSegmentations == null && !_showTreesBW.IsBusy)
            {
                // start progress bar...
                (Resources["Working"] as Storyboard).Begin(this); 

                // calculate segmentations of individual trees
                _showTreesBW.RunWorkerAsync();
            }
            else
                (Resources["OpenTrees"] as Storyboard).Begin(this);
        }

        private void exitB_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
