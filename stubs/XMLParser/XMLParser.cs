// Stand-in for the XMLParser script (headless), written from this project's callers: XML parsed into a Hashtable tree walked by `a>0>b>1>_text` paths.
using System.Collections;
using System.Xml;

public class XMLNodeList : ArrayList {}

public class XMLNode : Hashtable {
	object Walk(string path) {
		object cur = this;
		foreach (string step in path.Split('>')) {
			if (cur is XMLNode node) cur = node[step];
			else if (cur is XMLNodeList list) { int i = int.Parse(step); cur = i >= 0 && i < list.Count ? list[i] : null; }
			else return null;
		}
		return cur;
	}
	public string GetValue(string path) { return Walk(path) as string; }
	public XMLNode GetNode(string path) { return Walk(path) as XMLNode; }
}

public class XMLParser {
	// The returned root holds the document element's list: `levels>0>...` starts at <levels>.
	public XMLNode Parse(string content) {
		var doc = new XmlDocument();
		doc.LoadXml(content);
		var root = new XMLNode();
		Add(root, doc.DocumentElement);
		return root;
	}

	static void Add(XMLNode parent, XmlElement e) {
		var node = new XMLNode();
		string text = "";
		foreach (XmlAttribute a in e.Attributes) node["@" + a.Name] = a.Value;
		foreach (XmlNode c in e.ChildNodes) {
			if (c is XmlElement child) Add(node, child);
			else if (c is XmlText || c is XmlCDataSection) text += c.Value;
		}
		node["_text"] = text.Trim();
		var list = parent[e.Name] as XMLNodeList;
		if (list == null) parent[e.Name] = list = new XMLNodeList();
		list.Add(node);
	}
}
