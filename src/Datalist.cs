/*
 * Wraps a string dictionary so that reading a missing key gives an empty string, and writing null
 * removes the key instead of storing it.
 */
using System;
using System.Collections.Generic;

public class Datalist
{

	private Dictionary<string, string > _data;

	public Datalist ()
	{
		_data = new Dictionary<string, string>();
	}

	public string this[string id]{
		get { 
			string val;
			_data.TryGetValue (id, out val);
			if (val == null)
				val = String.Empty;
			return val;
		}
		set{
			if (value == null) {
				_data.Remove (id);
			} else if (this._data.ContainsKey (id)) {
				this._data[id] = value; } 
			else {
				_data.Add (id, value);
			}
		}
	}
}
