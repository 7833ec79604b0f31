using System;

/// <summary>
/// Lets JsonUtility read a root that is not an object, e.g. {"rootObject":[...]} for a list.
/// </summary>
[Serializable]
public class JsonObjectWrapper<T>
{
	public T rootObject;
}
