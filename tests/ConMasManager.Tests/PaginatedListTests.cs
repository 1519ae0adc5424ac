using System.Linq;
using ConMasManager.Models;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>Paging rule the list screens' SQL rests on (OFFSET FromIndex LIMIT ToIndex).</summary>
    public class PaginatedListTests
    {
        [Fact]
        public void PageGivesOffsetAndRowCountAndNeighbours()
        {
            var page = new PaginatedList<int>(25, 2, 10);
            Assert.Equal(20, page.FromIndex);
            Assert.Equal(10, page.ToIndex);
            Assert.Equal(3, page.TotalPages);
            Assert.True(page.HasPreviousPage);
            Assert.False(page.HasNextPage);

            page.SetDataSource(Enumerable.Range(20, 5).AsQueryable());
            Assert.Equal(new[] { 20, 21, 22, 23, 24 }, page.ToArray());

            // From the whole list, the page holds only its own rows.
            var first = new PaginatedList<int>(Enumerable.Range(0, 25).AsQueryable(), 0, 10);
            Assert.Equal(Enumerable.Range(0, 10), first);
            Assert.True(first.HasNextPage);
        }
    }
}
