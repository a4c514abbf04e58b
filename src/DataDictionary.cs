/*
 * A single instance, created on first use, that keeps values read through an XmlReader. Each value
 * is stored under the reader's GetPath of the requested path. That way each int, first character
 * or list of child names is read from the XML only once.
 */
using System.Collections.Generic;

public class DataDictionary {
	
	private static DataDictionary instance = null;
	
	//按文件和路径缓存
	private Dictionary<string, int> ints = new Dictionary<string, int>();
	private Dictionary<string, char> chars = new Dictionary<string, char>();
	private Dictionary<string, List<string>> lists = new Dictionary<string, List<string>>();
	
	private DataDictionary() {
		
	}
	
	public static DataDictionary GetInstance() {
		if (instance == null) {
			instance = new DataDictionary();
		}
		return instance;
	}
	
	public int GetInt(XmlReader reader, params string[] path) {
		string key = reader.GetPath(path);
		// Only values that were read successfully are stored, so a read that throws is tried again
		// on the next call.
		if (!ints.ContainsKey(key)) ints.Add(key, reader.ReadInt(path));
		return ints[key];
	}
	
	public char GetChar(XmlReader reader, params string[] path) {
		string key = reader.GetPath(path);
		// Only the first character of the read string is kept.
		if (!chars.ContainsKey(key)) chars.Add(key, reader.ReadString(path)[0]);
		return chars[key];
	}
	
	//子节点名列表，无路径时为根的子节点
	public List<string> GetList(XmlReader reader, params string[] path) {
		string key = reader.GetPath(path);
		if (!lists.ContainsKey(key)) {
			List<string> names = new List<string>();
			foreach (XmlReader child in reader.ReadList(path)) {
				names.Add(child.GetName());
			}
			lists.Add(key, names);
		}
		// Every caller gets the same List instance, so changing it changes what later calls
		// return.
		return lists[key];
	}
}
