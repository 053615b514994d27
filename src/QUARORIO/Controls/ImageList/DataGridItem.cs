/*
 * Builds grid rows whose six cells are fixed at construction. The two-argument constructor chooses
 * a layout by row type, and useTextCell makes the first cell a text cell or an image cell. Group
 * rows carry an image cell in second place, where simple rows carry text; every other cell is a
 * text cell.
 */
namespace QUARORIO.Controls.ImageList
{
    using System.Windows.Forms;

    public class DataGridItem : DataGridViewRow
    {
        public DataGridItem()
        {

        }


        /// <summary>
        /// A row type other than GroupRow or SimpleRow matches neither case and leaves the row with
        /// no cells, as the parameterless constructor does.
        /// </summary>
        public DataGridItem(DataGridRowType dataGridRowType, bool useTextCell)
        {
            switch (dataGridRowType)
            {
                case DataGridRowType.GroupRow:
                    MakeGroupRow(useTextCell);
                    break;
                case DataGridRowType.SimpleRow:
                    MakeSimpleRow(useTextCell);
                    break;
            }
        }

        private void MakeGroupRow(bool useTextCell)
        {
            if (useTextCell)
            {
                this.Cells.Add(new DataGridViewTextBoxCell());
            }
            else
            {
                this.Cells.Add(new DataGridViewImageCell());
            }

            // This second cell is the only image cell beyond the first; the four that follow are
            // text cells, as in simple rows.
            this.Cells.Add(new DataGridViewImageCell());
            this.Cells.Add(new DataGridViewTextBoxCell());
            this.Cells.Add(new DataGridViewTextBoxCell());

            this.Cells.Add(new DataGridViewTextBoxCell());
            
            this.Cells.Add(new DataGridViewTextBoxCell());
        }

        private void MakeSimpleRow(bool useTextCell)
        {
            if (useTextCell)
            {
                this.Cells.Add(new DataGridViewTextBoxCell());
            }
            else
            {
                this.Cells.Add(new DataGridViewImageCell());
            }

            this.Cells.Add(new DataGridViewTextBoxCell());
            this.Cells.Add(new DataGridViewTextBoxCell());

            this.Cells.Add(new DataGridViewTextBoxCell());
            this.Cells.Add(new DataGridViewTextBoxCell());
            this.Cells.Add(new DataGridViewTextBoxCell());
        }
    }
}
