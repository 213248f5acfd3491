using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// This class contains helper method for use in parsing XML.
/// </summary>
public class XmlHelpers
{
  /// <summary>
  /// Returns a list of Hashtable objects equivalent to a selected list
  /// of nodes in an XmlDocument. Each node is stored as a Hashtable where the
  /// name of the attribute is the key used to store the corresponding value.
  /// Only nodes at path:
  ///
  /// DocLocation//root/variable
  ///
  /// are added to the list.
  /// </summary>
  /// <param name="xmlDoc">The XmlDocument containing the node you want to convert.</param>
  /// <param name="selector">Not used; the "variable" children of the root are always selected.</param>
  /// <returns>A list of Hashtable objects.</returns>
  public static List<Hashtable> GetNodesAsHashtables(XmlDocument xmlDoc, string selector)
  {
    XmlNode loadNode = xmlDoc.DocumentElement; // gets the root node, we select only from its children
    // The relative path "variable" matches only direct children of the root. The selector argument
    // never changes which nodes are picked.
    XmlNodeList xmlNodes = loadNode.SelectNodes("variable");
    List<Hashtable> dataList = new List<Hashtable>();
    foreach (XmlNode xmlNode in xmlNodes)
    {
      Hashtable data = new Hashtable();
      foreach (XmlAttribute attr in xmlNode.Attributes)
      {
        // Every value is stored as the attribute's string text. No conversion is done.
        data[attr.Name] = attr.Value;
      }
      // A variable with no attributes still adds an empty Hashtable. This keeps the list the same
      // length as the matched nodes.
      dataList.Add(data);
    }
    return dataList;
  }
}
