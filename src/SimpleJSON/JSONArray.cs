/*
 * JSON array node for SimpleJSON that keeps its children in a list. Reading an out-of-range index
 * or any string key returns a JSONLazyCreator bound to this array instead of throwing. Writing
 * with an out-of-range index or any key appends. It renders text in three styles and serializes to
 * binary as a tag, a count, then each child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;


namespace SimpleJSON
{
	public class JSONArray: JSONNode, IEnumerable 
	{
		private List<JSONNode> m_List = new List<JSONNode>();

		public JSONArray()
		{
		}

		public override JSONNode this[int aIndex] 
		{ 
			get 
			{
				// Example: index 5 on a 3-item array yields the placeholder, not an exception.
				if (aIndex<0 || aIndex >= m_List.Count)
					return new JSONLazyCreator(this);
				return m_List[aIndex]; 
			}
			set 
			{
				// Appends at the end rather than at aIndex: setting index 10 on 2 items puts the
				// value at index 2.
				if (aIndex<0 || aIndex >= m_List.Count)
					m_List.Add(value);
				else
					m_List[aIndex] = value; 
			}
		}

		public override JSONNode this[string aKey] 
		{ 
			get{ return new JSONLazyCreator(this);}
			set{ m_List.Add(value); }
		}

		public override int Count 
		{
			get { return m_List.Count; }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			// The key is ignored; arrays only append.
			m_List.Add(aItem);
		}

		public override JSONNode Remove(int aIndex) 
		{
			// An invalid index returns null and leaves the list unchanged.
			if (aIndex<0 || aIndex >= m_List.Count)
				return null;
			JSONNode tmp = m_List[aIndex];
			m_List.RemoveAt(aIndex);
			return tmp;
		}

		public override JSONNode Remove(JSONNode aNode) 
		{
			// Removes the first equal item and returns the argument even when it was not present.
			m_List.Remove(aNode);
			return aNode;
		}

		public override IEnumerable<JSONNode> Children 
		{
			get 
			{
				foreach(JSONNode N in m_List)
					yield return N;
			}
		}

		public IEnumerator GetEnumerator() 
		{
			foreach(JSONNode N in m_List)
				yield return N;
		}

		public override string ToString()
		{
			string result = "[ ";
			foreach (JSONNode N in m_List)
			{
				// "[ " is 2 characters, so any greater length means an element was already written
				// and needs a comma.
				if (result.Length > 2)
					result += ", ";
				result += N.ToString();
			}
			result += " ]";
			return result;
		}

		public override string ToString(string aPrefix)
		{
			string result = "[ ";
			foreach (JSONNode N in m_List)
			{
				if (result.Length > 3)
					result += ", ";
				result += "\n" + aPrefix + "   ";
				result += N.ToString(aPrefix+"   ");
			}
			result += "\n" + aPrefix + "]";
			return result;
		}
		
		public override string ToJSON(int prefix)
		{
			// Indents two spaces per level, one level deeper than prefix; the closing bracket uses
			// the same indent.
			string s = new string(' ', (prefix+1) * 2);
			string result = "[ ";
			foreach (JSONNode N in m_List)
			{
				if (result.Length > 3)
					result += ", ";
				result += "\n" + s;
				result += N.ToJSON(prefix+1);
				
			}
			result += "\n" + s + "]";
			return result;
		}

		public override void Serialize (System.IO.BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Array);
			// BinaryWriter writes the int count as 4 bytes, which a reader needs before reading
			// the children.
			aWriter.Write(m_List.Count);
			for(int i = 0; i < m_List.Count; i++)
			{
				m_List[i].Serialize(aWriter);
			}
		}
	} // End of JSONArray
}
