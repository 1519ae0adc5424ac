/*
 * Gives cached formatting elements a reference count and static helpers that move an element into
 * or out of a GenericCachedCollection<T>. AfterSet and FindExistingOrAddToCache replace the
 * caller's element with the cached one and count the new reference. Release drops a reference and
 * removes the element from the collection once none are left. SetCollection moves an element
 * between collections by running BeforeSet on the old one and then AfterSet on the new one, in
 * that order.
 */
using System;

namespace Infragistics.Documents.Excel
{
	internal abstract partial class GenericCacheElement
	{
		/// <summary>
		/// Counts owners only while the element lives in a collection; the helpers change it only
		/// when a collection is passed.
		/// </summary>
		private Int32 referenceCount;

		#region Base Overrides

		public override Boolean Equals(Object obj)
		{
			return base.Equals(obj);
		}

		public override Int32 GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion Base Overrides

		#region Methods

		public void DecrementReferenceCount()
		{
			this.referenceCount--;
		}

		public void IncrementReferenceCount()
		{
			this.referenceCount++;
		}

		protected virtual void OnWorkbookChanged(Boolean resetStyle)
		{
		}

		public static void AfterSet<T>(GenericCachedCollection<T> collection, ref T element)
			where T : GenericCacheElement
		{
			element = GenericCacheElement.FindExistingOrAddToCache<T>(element, collection);
		}

		internal static T FindExistingOrAddToCache<T>(T newElement, GenericCachedCollection<T> collection)
			where T : GenericCacheElement
		{
			T existing;

			if (collection == null)
			{
				// With no collection, an element already counted elsewhere is cloned so the caller
				// cannot alter the shared one; an unreferenced element is returned as it is.
				if (newElement.ReferenceCount <= 0)
					existing = newElement;
				else
					existing = (T)newElement.Clone(null);
			}
			else
			{
				collection.FindOrAdd(newElement, out existing);

				// Each placement adds one reference. For example, three owners that set equal
				// values share one element whose count is 3.
				existing.IncrementReferenceCount();
			}

			return existing;
		}

		public static void Release<T>(T element, GenericCachedCollection<T> collection) where T : GenericCacheElement
		{
			if (collection != null)
				element.DecrementReferenceCount();

			// Removal waits for the last reference: a count of 2 drops to 1 and the element stays,
			// and the next release drops it to 0 and removes it.
			if (collection != null && element.referenceCount <= 0)
				collection.Remove(element);
		}

		internal static void SetCollection<T>(GenericCachedCollection<T> newCollection, ref GenericCachedCollection<T> collection, ref T element)
			where T : GenericCacheElement
		{
			if (collection != newCollection)
			{
				GenericCacheElement.BeforeSet<T>(collection, ref element, true);

				collection = newCollection;

				GenericCacheElement.AfterSet<T>(collection, ref element);
			}
		}

		#endregion Methods

		#region Public Members

		public abstract Object Clone(Workbook workbook);

		public abstract bool HasSameData(GenericCacheElement otherElement);

		#endregion Public Members

		#region Protected Members

		protected void ResetReferenceCount()
		{
			this.referenceCount = 0;
		}

		#endregion Protected Members

		#region Properties

		public Int32 ReferenceCount { get { return this.referenceCount; } }

		#endregion Properties
	}
}
