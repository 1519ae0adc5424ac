/*
 * Wraps an integer position in a shared string table as an immutable reference object.
 */
namespace Infragistics.Documents.Excel.Serialization
{
    internal class StringElementIndex
    {
        public readonly int IndexInSharedStringTable;

        public StringElementIndex(int indexInSharedStringTable)
        {
            this.IndexInSharedStringTable = indexInSharedStringTable;
        }
    }
}
