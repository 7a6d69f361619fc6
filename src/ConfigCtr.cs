/*
 * Base for config loaders: LoadCfg walks an XML node list and hands each element to the subclass's
 * LoadFunc.
 */
using UnityEngine;
using System.Xml;

public abstract class ConfigCtr
{
    protected void LoadCfg(XmlNodeList xmlNodeList)
    {
        foreach (XmlElement element in xmlNodeList)
        {
            LoadFunc(element);
        }
    }
    protected delegate void LoadDelegate(XmlElement element);

    protected abstract void LoadFunc(XmlElement element);
}
