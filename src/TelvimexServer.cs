/*
 * Declares TelvimexServer, a plain class with no members that does not derive from MonoBehaviour.
 */
using System.Xml.Serialization;

using UnityEngine;


public class TelvimexServer
{
}
