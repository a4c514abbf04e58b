/*
 * Wraps one XmlNode for reading game data loaded from Resources. Paths are given innermost first
 * and walked from the last argument down. A missing node logs an error with its full path and
 * reads as a default (0, 0f, an empty string, an empty list or null), while IsNodeExist checks
 * without logging.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

public class XmlReader {
	
	private XmlNode node;
	
	private XmlReader(XmlNode node) {
		this.node = node;
	}
	
	//读取Resources里的xml
	public static XmlReader ReadFrom(string name) {
		TextAsset textAsset = Resources.Load<TextAsset>(name);
		XmlDocument document = new XmlDocument();
		// Resources.Load gives null for a missing asset, so a wrong name throws here.
		document.LoadXml(textAsset.text);
		return new XmlReader(document.DocumentElement);
	}
	
	//路径由内到外：ReadInt("x", "Grid", "Rabbit") 读 Rabbit/Grid/x
	public int ReadInt(params string[] path) {
		XmlNode target = GetNode(path);
		if (target == null) return 0;
		// The invariant culture makes "1.5" parse the same in any locale; text that is not a
		// number throws.
		return int.Parse(target.InnerText, CultureInfo.InvariantCulture);
	}
	
	public float ReadFloat(params string[] path) {
		XmlNode target = GetNode(path);
		if (target == null) return 0f;
		return float.Parse(target.InnerText, CultureInfo.InvariantCulture);
	}
	
	public string ReadString(params string[] path) {
		XmlNode target = GetNode(path);
		if (target == null) return string.Empty;
		return target.InnerText;
	}
	
	public bool IsNodeExist(params string[] path) {
		return FindNode(path) != null;
	}
	
	//子节点列表，按顺序
	public List<XmlReader> ReadList(params string[] path) {
		List<XmlReader> list = new List<XmlReader>();
		XmlNode target = GetNode(path);
		if (target == null) return list;
		foreach (XmlNode child in target.ChildNodes) {
			// Only elements are kept; comments and text nodes are skipped.
			if (child.NodeType == XmlNodeType.Element) list.Add(new XmlReader(child));
		}
		return list;
	}
	
	public XmlReader ReadNode(params string[] path) {
		XmlNode target = GetNode(path);
		if (target == null) return null;
		return new XmlReader(target);
	}
	
	//节点名
	public string GetName() {
		return node.Name;
	}
	
	//从根开始的完整路径，如 TowerData/Eggplant/Level0/Price
	public string GetPath(params string[] path) {
		string fullPath = node.Name;
		// The loop climbs until it reaches the document node, which is not an element, so the root
		// element's name comes first.
		for (XmlNode parent = node.ParentNode; parent != null && parent.NodeType == XmlNodeType.Element; parent = parent.ParentNode) {
			fullPath = parent.Name + "/" + fullPath;
		}
		for (int i = path.Length - 1; i >= 0; i--) {
			fullPath += "/" + path[i];
		}
		return fullPath;
	}
	
	private XmlNode FindNode(string[] path) {
		XmlNode current = node;
		for (int i = path.Length - 1; i >= 0 && current != null; i--) {
			// The indexer takes the first child element with that name, and the loop stops as soon
			// as one is missing.
			current = current[path[i]];
		}
		return current;
	}
	
	private XmlNode GetNode(string[] path) {
		XmlNode target = FindNode(path);
		if (target == null) Debug.LogError("Xml node not found: " + GetPath(path));
		return target;
	}
}
