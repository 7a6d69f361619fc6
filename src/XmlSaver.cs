/*
 * Converts objects to XML text and back with an XmlSerializer for the given type, and writes,
 * reads and checks for the files that hold this text. Files are written as UTF-8 without a byte
 * order mark. File.ReadAllText with UTF-8 still detects a byte order mark if a file has one.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// Turns save data into XML text with XmlSerializer and back, and keeps the text in files.
/// </summary>
public class XmlSaver
{
    public string SerializeObject(object obj, Type type)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            new XmlSerializer(type).Serialize(stream, obj);
            return new UTF8Encoding(false).GetString(stream.ToArray());
        }
    }

    public object DeserializeObject(string xml, Type type)
    {
        using (StringReader reader = new StringReader(xml))
        {
            return new XmlSerializer(type).Deserialize(reader);
        }
    }

    public void CreateXML(string path, string text)
    {
        File.WriteAllText(path, text, new UTF8Encoding(false));
    }

    public string LoadXML(string path)
    {
        return File.ReadAllText(path, Encoding.UTF8);
    }

    public bool hasFile(string path)
    {
        return File.Exists(path);
    }
}
