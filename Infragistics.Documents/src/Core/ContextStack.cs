using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.Core
{
	/// <summary>
	/// Maintains the list of context items that have been pushed via a reader or writer..
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	internal class ContextStack
	{
		List<object> contexts;
		bool _shouldIgnoreChildren = false;

		public ContextStack()
		{
			this.contexts = new List<object>();
		}

		public void ClearToCount(int newCount)
		{
			while (this.Count > newCount)
				this.Pop();
		}

		public void ClearToCountOrCurrent(int newCount, object newCurrent)
		{
			while (this.Count > newCount && this.Current != newCurrent)
				this.Pop();
		}

		public T Get<T>()
			
		{
			Type valType = typeof(T);
			bool isObject = valType == typeof(object);

			for (int i = this.contexts.Count - 1; i >= 0; i--)
			{
				object current = this.contexts[i];

				if (current == null)
				{
					if (isObject)
						return default(T);

					// if this value is not an object and the value
					// we are looking for isn't an object then
					// skip this item
				}
				else if (valType.IsInstanceOfType(current))	
					return (T)current;
			}

			return default(T);
		}

		public void ReplaceItem(object instance, object replacement)
		{
			int lastIndex = this.contexts.LastIndexOf(instance);

			if (lastIndex < 0)
				return;

			this.contexts[lastIndex] = replacement;
		}

		public object Pop()
		{
			object current = this.Current;
			this.contexts.RemoveAt(this.contexts.Count - 1);

			// If the context we just popped was the instance that we were ignoring it's children
			// then search our current stack. If we don't find one then clear our flag. If we do
			// find one that gets popped after some other context is popped, we will catch it then
			// since the Pop that got that other context being popped will also pop the other 
			// context off.
			//
			if ( _shouldIgnoreChildren && object.ReferenceEquals(current, IgnoreChildrenMarker.Instance) )
			{
				_shouldIgnoreChildren = null != this.Get<IgnoreChildrenMarker>();
			}

			return current;
		}

		public void Push(object context)
		{
			this.contexts.Add(context);

			// If the reader detects that a sub-tree should have its children skipped then 
			// it will push the IgnoreChildrenMarker and this method will set a flag that 
			// children should be ignored as well as the Pop() method above which will 
			// clear that flag if we find another IgnoreChildrenContext. This allows us
			// to move the neccesary 'at the end of method' processing into the MemberReader/Writer
			// Pop method which can see the value from the datareader thus enabling us to try and 
			// switch to a simple stream reader.
			//
			if ( false == _shouldIgnoreChildren && object.ReferenceEquals(context, IgnoreChildrenMarker.Instance) )
			{
				_shouldIgnoreChildren = true;
			}
		}

		public int Count { get { return this.contexts.Count; } }

		public object Current
		{
			get
			{
				if (this.contexts.Count == 0)
					return null;

				return this.contexts[this.contexts.Count - 1];
			}
		}

		public bool ShouldIgnoreChildren
		{
			get { return _shouldIgnoreChildren; }
		}
	}
}
