/*
 * Extends the cached element with its own collection and workbook, so release and lookup need no
 * collection argument. BeforeSetEx releases the element from the collection it records and clones
 * it when other owners still hold it, which keeps a pending change private. AfterSetEx then finds
 * or adds the result in a collection and counts the reference. SetCollectionEx chains the two when
 * the target collection differs. Setting Collection adopts the collection's workbook when none is
 * set, and changing Workbook runs OnWorkbookChanged.
 */
using System;

namespace Infragistics.Documents.Excel
{
	internal abstract class GenericCacheElementEx : GenericCacheElement
	{
		#region Member Variables

		private IGenericCachedCollectionEx collection;
		private Workbook workbook;

		private Boolean isFrozen;

		#endregion Member Variables

		#region Constructor

		public GenericCacheElementEx(Workbook workbook)
		{
			this.workbook = workbook;
		}

		#endregion Constructor

		#region Methods

		public virtual void OnAddedToRootCollection(IGenericCachedCollectionEx collection)
		{
			this.Collection = collection;
		}

		public virtual void OnRemovedFromRootCollection()
		{
			this.Collection = null;
		}

		public static void AfterSetEx<T>(GenericCachedCollection<T> collection, ref T element)
			where T : GenericCacheElementEx
		{
			element = GenericCacheElementEx.FindExistingOrAddToCacheEx<T>(element, collection);
		}

		public static GenericCachedCollection<T> BeforeSetEx<T>(ref T element, Boolean willModifyElement)
			where T : GenericCacheElementEx
		{
			GenericCachedCollection<T> collection = ReleaseEx<T>(element);

			if (willModifyElement)
			{
				// Checked after the release. A count of 3 becomes 2 and the element is cloned; a
				// count of 1 becomes 0, the element leaves the collection and is changed in place.
				if (element.ReferenceCount > 0)
					element = (T)element.Clone();
			}

			return collection;
		}

		public Object Clone()
		{
			// Unlike the base helper, which clones with a null workbook, this clone keeps the
			// element's own workbook.
			return this.Clone(this.Workbook);
		}

		internal static T FindExistingOrAddToCacheEx<T>(T newElement, GenericCachedCollection<T> collection)
			where T : GenericCacheElementEx
		{
			T existing;

			if (collection == null)
			{
				if (newElement.ReferenceCount <= 0)
					existing = newElement;
				else
					existing = (T)newElement.Clone();
			}
			else
			{
				// An element already recorded as belonging to this collection is reused without a
				// lookup, but it still gains a reference.
				if (newElement.collection == collection)
				{
					existing = newElement;
				}
				else
				{
					collection.FindOrAdd(newElement, out existing);
				}

				existing.IncrementReferenceCount();
			}

			return existing;
		}

		public static GenericCachedCollection<T> ReleaseEx<T>(T element)
			where T : GenericCacheElementEx
		{
			// The as cast yields null when the recorded collection is not a
			// GenericCachedCollection<T>, and then nothing is released or removed.
			GenericCachedCollection<T> collection = element.Collection as GenericCachedCollection<T>;

			if (collection != null)
				element.DecrementReferenceCount();

			if (collection != null && element.ReferenceCount <= 0)
				collection.Remove(element);

			return collection;
		}

		internal static void SetCollectionEx<T>(GenericCachedCollection<T> newCollection, ref T element)
			where T : GenericCacheElementEx
		{
			GenericCachedCollection<T> collection = element.Collection as GenericCachedCollection<T>;

			if (collection != newCollection)
			{
				GenericCacheElementEx.BeforeSetEx<T>(ref element, true);

				collection = newCollection;

				GenericCacheElementEx.AfterSetEx<T>(collection, ref element);
			}
		}

		internal void SetWorkbookInternal(Workbook value, Boolean resetStyle)
		{
			// Returns early so that OnWorkbookChanged runs only when the workbook really changes.
			if (this.workbook == value)
				return;

			this.workbook = value;

			this.OnWorkbookChanged(resetStyle);
		}

		#endregion Methods

		#region Public Members

		public abstract void CopyValues(GenericCacheElement element);

		#endregion Public Members

		#region Private/Internal Members

		protected abstract void VerifyCanSetValue();

		#endregion Private/Internal Members

		#region Properties

		public IGenericCachedCollectionEx Collection
		{
			get { return this.collection; }
			protected set
			{
				this.collection = value;

				// Only fills an empty workbook; an element created with a workbook keeps it.
				if (this.collection != null && this.Workbook == null)
					this.Workbook = this.collection.Workbook;
			}
		}

		public Boolean IsFrozen
		{
			get { return this.isFrozen; }
			protected set { this.isFrozen = value; }
		}

		public Workbook Workbook
		{
			get { return this.workbook; }
			protected set
			{
				this.SetWorkbookInternal(value, true);
			}
		}

		#endregion Properties
	}
}
