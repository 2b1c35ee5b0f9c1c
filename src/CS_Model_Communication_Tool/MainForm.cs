/*
 * Loads input parts from an XML file, pairs each with the model object of the same GUID, and shows
 * both lists side by side in two read-only grids. The form owns one Model and one
 * ModelPartSynchronizer, whose lists are the only source of rows. Loading, sorting and writing a
 * property each change those lists first and then rebuild both grids through ShowParts. Sorting is
 * done on the lists, not by the grids, so an input row stays beside its model row. The three write
 * buttons pass the text box content as the property name.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Tekla.Structures.Model;
namespace CS_Model_Communication_Tool
{
    /// <summary>
    /// Main window: input parts beside the parts of the open model
    /// </summary>
    class MainForm : Form
    {
        /// <summary>
        /// XML attribute names of the columns, in the order of DataPart.GetRowData
        /// </summary>
        private static readonly string[] columnNames =
        {
            "OrderNumber", "GUID", "ID", "Assembly", "PartAssembly", "Name", "Selection", "Class", "Zmin", "Zmax",
            "CenterGravityX", "CenterGravityY", "CenterGravityZ", "Material", "Weight"
        };

        /// <summary>
        /// Rows come from the synchronizer's InputPartData and are rebuilt by ShowParts.
        /// </summary>
        internal readonly DataGridView InputGrid;

        /// <summary>
        /// Rows come from the synchronizer's ModelPartData, in the same order as the input rows
        /// they pair with.
        /// </summary>
        internal readonly DataGridView ModelGrid;

        private Model model;
        private ModelPartSynchronizer synchronizer;
        private TextBox propertyName;
        /// <summary>
        /// -1 means no column has been sorted yet, so the first click on any column sorts
        /// ascending; both grids share this state.
        /// </summary>
        private int sortedColumn = -1;
        private SortOrder sortOrder;

        /// <summary>
        /// Default constructor
        /// </summary>
        public MainForm()
        {
            // The model opens here, and the synchronizer gets this same instance, so its writes go
            // to the model the form reads.
            this.model = new Model();
            this.synchronizer = new ModelPartSynchronizer(this.model);
            this.InputGrid = this.CreateGrid();
            this.ModelGrid = this.CreateGrid();
            this.propertyName = new TextBox();
            Button open = new Button { Text = "Open...", AutoSize = true };
            open.Click += (sender, e) => this.OpenParts();
            Button writeAssembly = new Button { Text = "Write assembly", AutoSize = true };
            // An empty text box makes each write return false, which shows the "Not every part"
            // message.
            writeAssembly.Click += (sender, e) => this.ShowWritten(this.synchronizer.WriteAssemblyProperty(this.propertyName.Text));
            Button writeOrderNumber = new Button { Text = "Write order number", AutoSize = true };
            writeOrderNumber.Click += (sender, e) => this.ShowWritten(this.synchronizer.WriteOrderNumberProperty(this.propertyName.Text));
            Button writeWeight = new Button { Text = "Write weight", AutoSize = true };
            writeWeight.Click += (sender, e) => this.ShowWritten(this.synchronizer.WriteWeightProperty(this.propertyName.Text));
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { open, this.propertyName, writeAssembly, writeOrderNumber, writeWeight });
            SplitContainer grids = new SplitContainer { Dock = DockStyle.Fill };
            grids.Panel1.Controls.Add(this.InputGrid);
            grids.Panel2.Controls.Add(this.ModelGrid);
            // The Fill container is added before the Top panel, so docking gives the panel its
            // strip and the grids the rest.
            this.Controls.Add(grids);
            this.Controls.Add(buttons);
            this.Text = "Model Communication Tool";
            this.Width = 1200;
            this.Height = 600;
        }

        /// <summary>
        /// Reads the input parts of an XML file and matches them against the model
        /// </summary>
        /// <param name="fileName">XML file with Part elements</param>
        internal void LoadParts(string fileName)
        {
            // Clears the old input rows, so a second file replaces the first instead of adding to
            // it.
            this.synchronizer.InputPartData.Clear();
            using (XmlReader reader = XmlReader.Create(fileName))
            {
                // ReadToFollowing finds each Part element at any depth, and the DataPart
                // constructor reads the element the reader stands on.
                while (reader.ReadToFollowing("Part"))
                    this.synchronizer.InputPartData.Add(new DataPart(reader));
            }
            // Rebuilds one position per input row just read, with Index 0, 1, and so on, so it
            // must come after the input list is filled.
            this.synchronizer.ResetPositions();
            // Model lists are refilled in enumeration order, so ModelObjects[i] and
            // ModelPartData[i] describe the same object.
            this.synchronizer.ModelObjects.Clear();
            this.synchronizer.ModelPartData.Clear();
            ModelObjectEnumerator modelObjects = this.model.GetModelObjectSelector().GetAllObjects();
            while (modelObjects.MoveNext())
            {
                this.synchronizer.ModelObjects.Add(modelObjects.Current);
                this.synchronizer.ModelPartData.Add(new DataPart(modelObjects.Current));
            }
            foreach (ModelPartSynchronizer.PartPosition position in this.synchronizer.PartPositions)
            {
                DataPart inputPart = this.synchronizer.InputPartData[position.Index];
                // Mark becomes the index in ModelObjects of the object with this row's GUID, or -1
                // when the model has none.
                position.Mark = this.synchronizer.FindModelObjectIndex(inputPart.GUID);
                if (position.Mark != -1)
                    inputPart.Part = this.synchronizer.ModelObjects[position.Mark];
            }
            // Drops input rows that found no object; in the form test, GUIDs 2, 9 and 1 leave the
            // rows second and first.
            this.synchronizer.InputPartData.RemoveAll(inputPart => inputPart.Part == null);
            // After this the form test expects model rows with IDs 2 and 1 beside those input
            // rows, and the grid object is no longer shown.
            this.synchronizer.KeepMatchedParts();
            this.ShowParts();
        }

        /// <summary>
        /// Grid of fifteen columns that sorts its list on a header click
        /// </summary>
        private DataGridView CreateGrid()
        {
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            foreach (string columnName in columnNames)
                grid.Columns[grid.Columns.Add(columnName, columnName)].SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.ColumnHeaderMouseClick += this.SortParts;
            return grid;
        }

        private void OpenParts()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "XML files (*.xml)|*.xml" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    this.LoadParts(dialog.FileName);
            }
        }

        /// <summary>
        /// Sorts the list of the clicked grid by the clicked column, ascending first and descending next
        /// </summary>
        private void SortParts(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Clicking the same column again after an ascending sort gives descending, and any
            // other click gives ascending. Because the state is shared, the same column index
            // clicked in the other grid also counts as "again".
            this.sortOrder = e.ColumnIndex == this.sortedColumn && this.sortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            this.sortedColumn = e.ColumnIndex;
            // The column index is cast straight to SortColumn, so the enum has to follow the order
            // of columnNames. The list that is not clicked is reordered along with the sorted one.
            if (sender == this.InputGrid)
                this.synchronizer.SortInputParts((ModelPartSynchronizer.SortColumn)e.ColumnIndex, this.sortOrder);
            else
                this.synchronizer.SortModelParts((ModelPartSynchronizer.SortColumn)e.ColumnIndex, this.sortOrder);
            this.ShowParts();
        }

        private void ShowWritten(bool written)
        {
            MessageBox.Show(this, written ? "Every part was written." : "Not every part was written.");
            // The grids are refreshed after the message because a write can change the values of
            // the model rows.
            this.ShowParts();
        }

        private void ShowParts()
        {
            ShowRows(this.InputGrid, this.synchronizer.InputPartData);
            ShowRows(this.ModelGrid, this.synchronizer.ModelPartData);
        }

        private static void ShowRows(DataGridView grid, List<DataPart> parts)
        {
            // Rows are rebuilt, not updated, so the grid always shows the current list order.
            grid.Rows.Clear();
            foreach (DataPart part in parts)
                grid.Rows.Add(part.GetRowData());
        }
    }
}
