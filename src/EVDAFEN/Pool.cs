using System;
using System.Collections.Generic;

namespace EVDAFEN
{
	public interface IPool<T>
	{
		T Take();

		void Recycle(T pItem);
	}

	/// <summary>
	/// Objects made up front and handed out again after they are recycled.
	/// </summary>
	public class Pool<T> : IPool<T>
	{
		private Func<T> _create;

		private Stack<T> _available = new Stack<T>();

		public Pool(Func<T> pCreate, int pCount, bool pGrow)
		{
			_create = pCreate;
			for (int i = 0; i < pCount; i++)
			{
				_available.Push(_create());
			}
		}

		public T Take()
		{
			if (_available.Count > 0)
			{
				return _available.Pop();
			}
			return _create();
		}

		public void Recycle(T pItem)
		{
			if (!_available.Contains(pItem))
			{
				_available.Push(pItem);
			}
		}
	}
}
