/*
 * An XML element read with System.Xml: parseFromReader loads a document and makes this the root
 * element; children, attributes, content and child node values are read from it.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;

public class XMLElement
{
	private XmlElement node_;

	public XMLElement()
	{
	}

	private XMLElement(XmlElement node)
	{
		node_ = node;
	}

	public void parseFromReader(TextReader reader)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(reader);
		node_ = doc.DocumentElement;
	}

	public ArrayList getChildren()
	{
		ArrayList children = new ArrayList();
		foreach (XmlNode child in node_.ChildNodes)
		{
			if (child is XmlElement)
			{
				children.Add(new XMLElement((XmlElement)child));
			}
		}
		return children;
	}

	public string getName()
	{
		return node_.Name;
	}

	public string getContent()
	{
		return node_.InnerText;
	}

	// An attribute that is not there gives null.
	public object getAttribute(string name)
	{
		return node_.HasAttribute(name) ? node_.GetAttribute(name) : null;
	}

	public string getStringAttribute(string name)
	{
		return (string)getAttribute(name);
	}

	// An attribute that is not there gives 0.
	public double getDoubleAttribute(string name)
	{
		string value = getStringAttribute(name);
		return value == null ? 0.0 : double.Parse(value, CultureInfo.InvariantCulture);
	}

	// The text of the first child element with this name, or an empty string when there is none.
	public string getNodeValue(string name)
	{
		XmlElement child = node_[name];
		return child == null ? string.Empty : child.InnerText;
	}
}
