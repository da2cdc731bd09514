/*
 * CSV splitting keeps a quoted cell containing a comma whole; the grid is indexed column, then
 * row.
 */
using Xunit;

public class TableTests
{
    [Fact]
    public void CsvGridReadsAQuotedCellWithACommaAsOneCell()
    {
        var grid = CSVReader<RecycleData>.SplitCsvGrid("id,a,b\n4109,\"{0} a minute, {1} a tap\",2\n");

        Assert.Equal("{0} a minute, {1} a tap", grid[1, 1]);
        Assert.Equal("2", grid[2, 1]);
    }
}
