/*
 * Describes one table column by its number, key, display name and type name.
 */
using System;

public class TableColumn
{
    public int No { get; set; }
    public string Key { get; set; }
    public string Name { get; set; }
    public string Type { get; set; }
}
