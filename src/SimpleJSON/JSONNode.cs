using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
	/// <summary>
	/// Base of the JSON nodes. A plain node holds nothing: no children, nothing to remove, and its text
	/// forms are its ToString(); containers such as JSONArray override these members.
	/// </summary>
	public class JSONNode
	{
		public virtual JSONNode this[int aIndex] { get { return null; } set { } }

		public virtual JSONNode this[string aKey] { get { return null; } set { } }

		public virtual int Count { get { return 0; } }

		public virtual void Add(string aKey, JSONNode aItem)
		{
		}

		public virtual JSONNode Remove(int aIndex)
		{
			return null;
		}

		public virtual JSONNode Remove(JSONNode aNode)
		{
			return aNode;
		}

		public virtual IEnumerable<JSONNode> Children
		{
			get { yield break; }
		}

		public virtual string ToString(string aPrefix)
		{
			return ToString();
		}

		public virtual string ToJSON(int prefix)
		{
			return ToString();
		}

		public virtual void Serialize(BinaryWriter aWriter)
		{
		}
	}
}
