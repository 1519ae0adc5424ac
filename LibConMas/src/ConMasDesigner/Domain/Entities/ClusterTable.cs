/*
 * Holds a named table of scan clusters as columns of cells, and can rebuild its rows by turning
 * the columns sideways so that row i gathers cell i of every column, in column order.
 * ColorDefinition pairs an id and a name with an RGB triple kept in the ColorUnitValues struct,
 * whose text form is the three numbers joined by commas.
 */
using System.Collections.Generic;
using System.Linq;
using LibConMas;

namespace ConMasDesigner.Domain.Entities
{
    public class ClusterTable
    {
        public class Cell
        {
            public int SheetNo { get; set; }
            public int Index { get; set; }
            public string Name { get; set; } = null;
        }
        public class Column
        {
            public string Name { get; set; }
            public int Index { get; set; }
            public string Key { get; set; }
            public string ColumnType { get; set; }
            public string ClusterType { get; set; }
            public List<Cell> Cells { get; set; }
        }
        public class Row
        {
            public int Index { get; set; }
            public string Name { get; set; }
            public List<Cell> Cells { get; set; }
        }
        public string TableName { get; set; }
        public int? TableIndex { get; set; }
        public List<Column> Columns { get; set; }
        public List<Row> Rows { get; set; }
        /// <summary>
        /// Columns must not be null, and every column needs at least as many cells as the first
        /// one, or the indexer throws. With two columns of three cells each, Rows becomes three
        /// rows of two cells. When Columns is empty the method returns early and leaves Rows as it
        /// was.
        /// </summary>
        public void GenerateRows()
        {
            if (Columns.Count == 0)
            {
                return;
            }
            var firstCol = Columns.First();

            Dictionary<int, Row> rows = new Dictionary<int, Row>();
            for (int i = 0; i < firstCol.Cells.Count; i++)
            {
                if (!rows.ContainsKey(i))
                {
                    rows[i] = new Row();
                    rows[i].Cells = Columns.Select(col => col.Cells[i]).ToList();
                }
            }
            Rows = Enumerable.Range(0, rows.Count).Select(i => rows[i]).ToList();
        }
    }
    public class ColorDefinition
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public ColorUnitValues RGB { get; set; }
    }
    public struct ColorUnitValues
    {
        public int R;
        public int G;
        public int B;

        public ColorUnitValues(int r, int g, int b)
        {
            R = r;
            G = g;
            B = b;
        }

        /// <summary>
        /// 数値を定義ファイルから持ってくる類のものではないので、StringsSourceに入れる必要はないかと思う。
        /// 大きなところでは表示の必要はないので入れてない
        /// </summary>
        public override string ToString()
        {
            // R=255, G=128, B=0 gives "255,128,0", with no spaces.
            return $"{R},{G},{B}";
        }
    }
}
