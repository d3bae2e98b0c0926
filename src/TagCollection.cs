using System.Collections.ObjectModel;

namespace STFDemo
{
    /// <summary>
    /// The tags shown by a <see cref="TagCloud"/>, which watches it for added and removed tags.
    /// </summary>
    public class TagCollection : ObservableCollection<Tag>
    {
    }
}
