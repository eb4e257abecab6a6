/// <summary>
/// Contract for types that convert themselves to and from an XMLElement.
/// </summary>
internal interface IXMLizable
{
    XMLElement ToXML();
    void FromXML(XMLElement xml);
}
