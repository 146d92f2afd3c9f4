namespace SimpleJSON
{
	/// <summary>
	/// Placeholder handed out for a missing entry. Nothing is created until a value is put into it:
	/// then it becomes an array holding that value, added to its parent.
	/// </summary>
	public class JSONLazyCreator : JSONNode
	{
		private JSONNode m_Node;
		private JSONArray m_Array;

		public JSONLazyCreator(JSONNode aNode)
		{
			m_Node = aNode;
		}

		private JSONArray Set()
		{
			if (m_Array == null)
			{
				m_Array = new JSONArray();
				m_Node.Add(null, m_Array);
			}
			return m_Array;
		}

		public override JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this); }
			set { Set().Add(null, value); }
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this); }
			set { Set().Add(aKey, value); }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			Set().Add(aKey, aItem);
		}
	}
}
