/*
 * Plain mutable holder pairing a column index and indent with a cell definition and arbitrary
 * content.
 */
namespace NationalInstruments.FuseControls
{
public class FuseTableCellDataItem
{
    public int ColumnIndex {get; set;}
    public double CellIndent {get; set;}
    public FuseTableCellDefinition CellDefinition {get; set;}
    public object Content {get; set;}
}
}
