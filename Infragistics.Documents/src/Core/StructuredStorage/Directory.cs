/*
 * Models a storage directory whose children are kept sorted by EntryNameComparer, and adds or
 * finds files by backslash-separated paths relative to it. AddFile creates any missing directories
 * along the path and registers one new node per created entry with the directory stream. GetFile
 * walks down by matching ever longer path prefixes, ignoring case.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Core.StructuredStorage
{
	internal class Directory : DirectoryEntry
	{
		#region Members

		private List<DirectoryEntry> children;

		#endregion Members

		#region Constructor

		internal Directory(string name, StructuredStorage.DirectoryStream.DirectoryEntryNode node)
			: base(name, node)
		{
			this.children = new List<DirectoryEntry>();
		}

		#endregion Constructor

		#region Public Methods

		#region AddFile

		public File AddFile(string fileName, StructuredStorage.DirectoryStream directoryStream)
		{
			StructuredStorage.DirectoryStream.DirectoryEntryNode node = new StructuredStorage.DirectoryStream.DirectoryEntryNode();
			DirectoryEntry newEntry = null;
			File newFile;

			// For "a\b.txt" the index is 1: directory "a" is found or created and "b.txt" is added
			// inside it recursively.
			int pathIndex = fileName.IndexOf('\\');

			if (pathIndex < 0)
			{
				for (int i = 0; i < this.Children.Count; i++)
				{
					File temp = this.Children[i] as File;

					// An existing file with that name is returned as is, and no node is added.
					if (temp != null && temp.Name == fileName)
						return temp;
				}

				newEntry = newFile = new File(fileName, node);
			}
			else
			{
				string directoryName = fileName.Substring(0, pathIndex);
				for (int i = 0; i < this.Children.Count; i++)
				{
					Directory temp = this.Children[i] as Directory;

					if (temp != null && temp.Name == directoryName)
						return temp.AddFile(fileName.Substring(pathIndex + 1), directoryStream);
				}

				Directory newDirectory = new Directory(directoryName, node);

				// The recursive call registers the deeper entries' nodes before this directory's
				// own node is added below.
				newFile = newDirectory.AddFile(fileName.Substring(pathIndex + 1), directoryStream);

				newEntry = newDirectory;
			}

			newEntry.FirstSectorId = -2;
			newEntry.TimeStampCreation = BitConverter.GetBytes(DateTime.Now.ToFileTime());
			newEntry.TimeStampModification = newEntry.TimeStampCreation;

			node.childProperty = -1;
			node.leftSiblingProperty = -1;
			node.rightSiblingProperty = -1;
			node.color = DirectoryStream.NodeColor.Red;

			node.entry = newEntry;
			newEntry.Parent = this;

			// Inserts before the first child that compares greater, keeping Children in order; a
			// new entry with an equal name goes after the existing ones.
			int index = 0;
			for (; index < this.Children.Count; index++)
			{
				if (EntryNameComparer.Compare(newEntry, this.Children[index]) < 0)
					break;
			}

			this.Children.Insert(index, newEntry);

			directoryStream.DirectoryEntryNodes.Add(node);

			return newFile;
		}

		#endregion AddFile

		#region GetFile

		public File GetFile(string currentPath, string fileName)
		{
			for (int i = 0; i < children.Count; i++)
			{
				DirectoryEntry entry = children[i];

				// Below the top level, currentPath ends with a backslash, so entryName is the
				// child's full path from the root directory.
				string entryName = currentPath + entry.Name;

				Directory directory = entry as Directory;

				if (directory != null)
				{
					if (fileName.StartsWith(entryName + '\\', Infragistics.Documents.Core.StringUtilities.StringComparisonInvariantCultureIgnoreCase))
						return directory.GetFile(entryName + '\\', fileName);
				}
				else
				{
					if (string.Equals(entryName, fileName, Infragistics.Documents.Core.StringUtilities.StringComparisonInvariantCultureIgnoreCase))
						return (File)entry;
				}
			}

			return null;
		}

		#endregion GetFile

		#endregion Public Methods

		#region Public Properties

		public List<DirectoryEntry> Children
		{
			get { return this.children; }
		} 

		#endregion Public Properties
	}
}
