/*
 * Runs LoadParts on a real form against the temporary model and checks what the two grids show.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CS_Model_Communication_Tool.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void OpenPairsInputRowsWithModelRows()
        {
            string path;
            TestModel.Open(out path);
            string parts = Path.GetTempFileName();
            // GUID 9 has no model object, so only second and first should appear, in file order.
            File.WriteAllText(parts, @"<Parts>
  <Part GUID='00000000-0000-0000-0000-000000000002' Name='second' />
  <Part GUID='00000000-0000-0000-0000-000000000009' Name='none' />
  <Part GUID='00000000-0000-0000-0000-000000000001' Name='first' />
</Parts>");

            using (MainForm form = new MainForm())
            {
                form.LoadParts(parts);

                Assert.Equal(new[] { "second", "first" }, form.InputGrid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[5].Value));
                Assert.Equal(new object[] { 2, 1 }, form.ModelGrid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[2].Value));
                // Expected cells for beam 1: null because the model has no order number, an empty
                // Selection, and weight 20.4 shown as 20.0.
                Assert.Equal(
                    new object[] { null, "00000000-0000-0000-0000-000000000001", 1, "A/1", "p1", "B1", "", 3, 100.0, 400.0, 1.5, 2.0, 250.0, "S235", 20.0 },
                    form.ModelGrid.Rows[1].Cells.Cast<DataGridViewCell>().Select(cell => cell.Value));
            }
        }
    }
}
