/*
 * A two-level dictionary: the indexer creates an empty inner dictionary for a missing outer key,
 * and the two-key ContainsKey checks both levels without adding any entry.
 */
using System.Collections.Generic;


/// <summary>
/// MultiKeyDictionary.
/// </summary>
public class MultiKeyDictionary<T1,T2,T3> : Dictionary<T1, Dictionary<T2,T3>>
{ 
	public new Dictionary<T2, T3> this[T1 key] {

		get {
			if (!ContainsKey(key)) {
				this.Add(key, new Dictionary<T2,T3>());
			}
			
			Dictionary<T2,T3> secondaryDict;
			this.TryGetValue(key, out secondaryDict);
			
			return secondaryDict;
		}

		}

	public bool ContainsKey(T1 key1, T2 key2) {

		Dictionary<T2,T3> dict;
		this.TryGetValue(key1, out dict);
		
		if (dict == null) {
			return false;
		}
		else {
			return dict.ContainsKey(key2);
		}
	}
}
