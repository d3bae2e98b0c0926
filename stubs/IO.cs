// Stand-in for the VisionNET library: only what STFDemo calls, written from its callers.
using System.IO;
using System.Xml.Serialization;

namespace VisionNET
{
    /// <summary>
    /// Reads objects that were written as XML.
    /// </summary>
    public static class IO
    {
        /// <summary>
        /// Reads an object from a stream, and closes the stream.
        /// </summary>
        /// <typeparam name="T">The type of the object</typeparam>
        /// <param name="stream">The stream holding the object as XML</param>
        /// <returns>The object</returns>
        public static T Read<T>(Stream stream)
        {
            using (stream)
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
