// Stands in for UnityEngine.WWW and WWWForm: no server; a request is done at once with an empty answer, kept and logged.
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWWForm
	{
		public Dictionary<string, string> fields = new Dictionary<string, string>();

		public void AddField(string fieldName, string value)
		{
			fields[fieldName] = value;
		}
	}

	public class WWW
	{
		// Every request, for the tests
		public static List<WWW> requests = new List<WWW>();

		public string url;
		public Dictionary<string, string> fields;

		public WWW(string url, WWWForm form = null)
		{
			this.url = url;
			fields = form == null ? new Dictionary<string, string>() : new Dictionary<string, string>(form.fields);
			requests.Add(this);
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> field in fields)
				pairs.Add(field.Key + "=" + field.Value);
			Debug.Log("WWW " + url + " " + string.Join("&", pairs));
		}
	}
}
