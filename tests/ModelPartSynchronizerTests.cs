/*
 * Tests ModelPartSynchronizer on the two beams and the grid of TestModel. The tests check how
 * sorting one list moves the other lists with it, how ResetPositions rebuilds positions, and how
 * the write methods change the model file and the model rows. The Load helper pairs input rows
 * with model objects by position, not by GUID.
 */
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Tekla.Structures.Model;
using Xunit;

namespace CS_Model_Communication_Tool.Tests
{
    public class ModelPartSynchronizerTests
    {
        /// <summary>
        /// A synchronizer holding every object of the model and the input rows in the same order
        /// </summary>
        private static ModelPartSynchronizer Load(Model model, params DataPart[] inputParts)
        {
            // Unlike MainForm.LoadParts, nothing is matched or dropped here, so the grid object
            // stays at index 2.
            ModelPartSynchronizer synchronizer = new ModelPartSynchronizer(model);
            ModelObjectEnumerator modelObjects = model.GetModelObjectSelector().GetAllObjects();
            while (modelObjects.MoveNext())
            {
                synchronizer.ModelObjects.Add(modelObjects.Current);
                synchronizer.ModelPartData.Add(new DataPart(modelObjects.Current));
            }
            synchronizer.InputPartData.AddRange(inputParts);
            return synchronizer;
        }

        [Fact]
        public void SortInputPartsByWeightColumnCarriesModelRowsAlong()
        {
            string path;
            // The input rows start paired with model IDs 1, 2 and 3.
            ModelPartSynchronizer synchronizer = Load(TestModel.Open(out path), new DataPart { Weight = 2, OrderNumber = 2 }, new DataPart { Weight = 3 }, new DataPart { Weight = 1, OrderNumber = 1 });

            // The row without an order number sorts first, giving weights 3, 1, 2 beside model IDs
            // 2, 3, 1.
            synchronizer.SortInputParts(ModelPartSynchronizer.SortColumn.OrderNumber, SortOrder.Ascending);
            Assert.Equal(new double?[] { 3, 1, 2 }, synchronizer.InputPartData.Select(part => part.Weight));

            // 14 is the index of the grid's Weight column, which MainForm casts to a SortColumn.
            synchronizer.SortInputParts((ModelPartSynchronizer.SortColumn)14, SortOrder.Ascending);
            Assert.Equal(new double?[] { 1, 2, 3 }, synchronizer.InputPartData.Select(part => part.Weight));
            // After the first sort, weights 1, 2, 3 sat beside IDs 3, 1, 2, so ModelObjects and
            // ModelPartData follow that order.
            Assert.Equal(new[] { 3, 1, 2 }, synchronizer.ModelObjects.Select(modelObject => modelObject.Identifier.ID));
            Assert.Equal(new int?[] { 3, 1, 2 }, synchronizer.ModelPartData.Select(part => part.ID));

            synchronizer.SortInputParts((ModelPartSynchronizer.SortColumn)14, SortOrder.Descending);
            Assert.Equal(new double?[] { 3, 2, 1 }, synchronizer.InputPartData.Select(part => part.Weight));
            // Descending reverses the pairs: weights 3, 2, 1 with IDs 2, 1, 3.
            Assert.Equal(new int?[] { 2, 1, 3 }, synchronizer.ModelPartData.Select(part => part.ID));
        }

        [Fact]
        public void SortModelPartsCarriesInputRowsAlong()
        {
            string path;
            ModelPartSynchronizer synchronizer = Load(TestModel.Open(out path), new DataPart { Name = "1" }, new DataPart { Name = "2" }, new DataPart { Name = "3" });

            // The model names are B1, B2 and an empty name for the grid, so descending puts the
            // empty name last.
            synchronizer.SortModelParts(ModelPartSynchronizer.SortColumn.Name, SortOrder.Descending);
            Assert.Equal(new[] { "B2", "B1", "" }, synchronizer.ModelPartData.Select(part => part.Name));
            Assert.Equal(new[] { 2, 1, 3 }, synchronizer.ModelObjects.Select(modelObject => modelObject.Identifier.ID));
            Assert.Equal(new[] { "2", "1", "3" }, synchronizer.InputPartData.Select(part => part.Name));

            synchronizer.SortModelParts(ModelPartSynchronizer.SortColumn.Name, SortOrder.Ascending);
            // Ascending gives the names "", B1, B2, so the inputs beside IDs 3, 1, 2 come out 3,
            // 1, 2.
            Assert.Equal(new[] { "3", "1", "2" }, synchronizer.InputPartData.Select(part => part.Name));
        }

        [Fact]
        public void ResetPositionsStartsAnewOnEachCallAndKeepsModelObjects()
        {
            string path;
            ModelPartSynchronizer synchronizer = Load(TestModel.Open(out path), new DataPart(), new DataPart());

            synchronizer.ResetPositions();
            // The second call replaces the positions instead of adding two more.
            synchronizer.ResetPositions();

            Assert.Equal(new[] { 0, 1 }, synchronizer.PartPositions.Select(position => position.Index));
            Assert.Equal(3, synchronizer.ModelObjects.Count);
        }

        [Fact]
        public void WritesEachPartIntoTheModelFileAndSkipsGrids()
        {
            string path;
            // The input rows line up with the two beams and the grid, in that order.
            ModelPartSynchronizer synchronizer = Load(TestModel.Open(out path),
                new DataPart { Assembly = "A1", OrderNumber = 7, Weight = 21.6 },
                new DataPart { Assembly = "A2", OrderNumber = 8, Weight = 9 },
                new DataPart { Assembly = "A3", OrderNumber = 9, Weight = 1 });

            Assert.True(synchronizer.WriteAssemblyProperty("USER_ASSEMBLY"));
            Assert.True(synchronizer.WriteOrderNumberProperty("USER_ORDER"));
            Assert.True(synchronizer.WriteWeightProperty("USER_WEIGHT"));

            XElement[] modelObjects = XDocument.Load(path).Root.Elements().ToArray();
            // Weight 21.6 is written as 22, a whole number.
            Assert.Equal(new[] { "A1", "7", "22" }, new[] { "USER_ASSEMBLY", "USER_ORDER", "USER_WEIGHT" }.Select(name => (string)modelObjects[0].Attribute(name)));
            Assert.Equal("A2", (string)modelObjects[1].Attribute("USER_ASSEMBLY"));
            // The grid keeps only GUID and ID: grids are skipped even when an input row lines up
            // with them.
            Assert.Equal(2, modelObjects[2].Attributes().Count());
            // The first beam's model row takes on the written order number and weight.
            Assert.Equal(new object[] { 7, 22.0 }, new object[] { synchronizer.ModelPartData[0].OrderNumber, synchronizer.ModelPartData[0].Weight });
        }

        [Fact]
        public void WritesReturnFalseWhenTheModelRefuses()
        {
            string path;
            ModelPartSynchronizer synchronizer = Load(TestModel.Open(out path),
                new DataPart { OrderNumber = 7, Weight = 5 }, new DataPart(), new DataPart());

            // An empty property name makes SetUserProperty return false, and each write method
            // passes that on.
            Assert.False(synchronizer.WriteAssemblyProperty(string.Empty));
            Assert.False(synchronizer.WriteOrderNumberProperty(string.Empty));
            Assert.False(synchronizer.WriteWeightProperty(string.Empty));

            // Nothing was written, so the first model row keeps what was read: no order number,
            // and weight 20.4 as 20.0.
            Assert.Equal(new object[] { null, 20.0 }, new object[] { synchronizer.ModelPartData[0].OrderNumber, synchronizer.ModelPartData[0].Weight });
        }
    }
}
