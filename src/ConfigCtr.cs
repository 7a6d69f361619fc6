using UnityEngine;
using System.Xml;

/// <summary>
/// Base for config loaders: LoadFunc is called once per element.
/// </summary>
public abstract class ConfigCtr
{
    protected void LoadCfg(XmlNodeList xmlNodeList)
    {
        // Each node is cast to XmlElement, so any other node type throws.
        foreach (XmlElement xl1 in xmlNodeList)
        {
            LoadFunc(xl1);
        }
    }
    protected delegate void LoadDelegate(XmlElement xl1);

    protected abstract void LoadFunc(XmlElement xl1);
}
