// Stand-in for the outside UI/state toolkit (PofyTools.Pool): a pool of copies of a prefab component.
using System.Collections.Generic;
using UnityEngine;

namespace PofyTools.Pool
{
	/// <summary>An item that knows its pool: the pool sets it on creation and resets the item on Obtain.</summary>
	public interface IPoolable<T> where T : Component
	{
		Pool<T> pool { get; set; }
		void ResetFromPool();
		void Free();
	}

	/// <summary>Copies of the prefab made under the prefab's parent, kept inactive there while free. Obtain hands
	/// out a free copy (or a new one); Free deactivates it and puts it back under the pool's parent.</summary>
	public class Pool<T> where T : Component
	{
		readonly T _prefab;
		readonly Transform _parent;
		readonly List<T> _free = new List<T>(), _used = new List<T>();

		public Pool(T prefab, int count)
		{
			_prefab = prefab;
			_parent = prefab.transform.parent;
			for (int i = 0; i < count; i++) _free.Add(Create());
		}

		T Create()
		{
			T item = Object.Instantiate(_prefab, _parent);
			item.gameObject.SetActive(false);
			IPoolable<T> poolable = item as IPoolable<T>;
			if (poolable != null) poolable.pool = this;
			return item;
		}

		public T Obtain()
		{
			T item = null;
			while (item == null && _free.Count > 0)
			{
				item = _free[_free.Count - 1];
				_free.RemoveAt(_free.Count - 1);
			}
			if (item == null) item = Create();
			_used.Add(item);
			IPoolable<T> poolable = item as IPoolable<T>;
			if (poolable != null) poolable.ResetFromPool();
			return item;
		}

		public void Free(T item)
		{
			if (!_used.Remove(item) || item == null) return;
			item.gameObject.SetActive(false);
			item.transform.SetParent(_parent, false);
			_free.Add(item);
		}

		public void FreeAll()
		{
			foreach (T item in _used.ToArray()) Free(item);
		}
	}
}
