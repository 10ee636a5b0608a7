using System.IO;
using System.Xml.Serialization;

namespace SerializationHelperLib
{
    /// <summary>
    /// Saves the derived object as XML and creates a new one from such a file, through the
    /// XmlSerializer of T.
    /// </summary>
    public class XmlPersistenceBase<T>
    {
        public void SaveAsXml(string fileName)
        {
            XmlSerializer formatter = new XmlSerializer(typeof(T));
            using (TextWriter tw = new StreamWriter(fileName))
            {
                formatter.Serialize(tw, this);
            }
        }

        public static T CreateFromXml(string fileName)
        {
            XmlSerializer formatter = new XmlSerializer(typeof(T));
            using (TextReader tr = new StreamReader(fileName))
            {
                return (T)formatter.Deserialize(tr);
            }
        }
    }
}
