using System.Windows;

namespace STFDemo
{
    /// <summary>
    /// The application; App.xaml opens the <see cref="STFDemoWindow"/>.
    /// </summary>
    public partial class App : Application
    {
    }
}
