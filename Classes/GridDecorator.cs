using System.Web.UI.WebControls;

/// <summary>
/// Grid layout helpers.
/// </summary>
public class GridDecorator
{
    /// <summary>
    /// Merges each cell with the equal cells right below it into one cell spanning those rows, so
    /// that a category is shown once over its test types.
    /// </summary>
    public static void MergeRows(GridView gridView)
    {
        for (int rowIndex = gridView.Rows.Count - 2; rowIndex >= 0; rowIndex--)
        {
            GridViewRow row = gridView.Rows[rowIndex];
            GridViewRow nextRow = gridView.Rows[rowIndex + 1];
            for (int i = 0; i < row.Cells.Count; i++)
            {
                if (row.Cells[i].Text == nextRow.Cells[i].Text)
                {
                    row.Cells[i].RowSpan = nextRow.Cells[i].RowSpan < 2 ? 2 : nextRow.Cells[i].RowSpan + 1;
                    nextRow.Cells[i].Visible = false;
                }
            }
        }
    }
}
