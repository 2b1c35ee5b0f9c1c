/*
 * Checks DataPart's two sources of values: reading a Part element through an XmlReader, and
 * turning its fields into the fifteen grid cells.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using CS_BlindAtributes;
using Xunit;

namespace CS_Model_Communication_Tool.Tests
{
    public class DataPartTests
    {
        [Fact]
        public void ReadsPartElementIntoTypedColumnsAndBlindAttributes()
        {
            XmlReader reader = XmlReader.Create(new StringReader(
                "<Part OrderNumber='x' GUID='g' ID='7' Class='2' Zmin='1.5' Name='N' Weight='12.6' Paint='red' Coat='zinc' />"));
            reader.ReadToFollowing("Part");

            CultureInfo culture = CultureInfo.CurrentCulture;
            // German culture uses a comma as its decimal separator, so the expected 1.5 and 13.0
            // show the attributes are read independently of the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            DataPart part = new DataPart(reader);
            CultureInfo.CurrentCulture = culture;
            // Adding a second Paint after reading still leaves Paint=red in the list, as the last
            // assertion expects.
            part.BlindAtributes.AddNewAtribut(new BlindAtributes.BlindAtribute("Paint", "blue"));

            // OrderNumber "x" is not a number and stays null.
            Assert.Null(part.OrderNumber);
            // Weight 12.6 comes back rounded to 13.0.
            Assert.Equal(new object[] { "g", 7, 2, 1.5, "N", 13.0 }, new object[] { part.GUID, part.ID, part.ClassPart, part.BottomLevel, part.Name, part.Weight });
            // Attributes without a column of their own are kept as blind attributes, in document
            // order.
            Assert.Equal(new[] { "Paint=red", "Coat=zinc" }, part.BlindAtributes.atributies.Select(atribut => atribut.name + "=" + atribut.value));
        }

        [Fact]
        public void GetRowDataFollowsGridColumnOrder()
        {
            DataPart part = new DataPart
            {
                OrderNumber = 1, GUID = "g", ID = 2, Assembly = "A", PartAssembly = "PA", Name = "N", Selection = "S", ClassPart = 3,
                BottomLevel = 4, TopLevel = 5, COGX = 6, COGY = 7, COGZ = 8, Material = "M", Weight = 9
            };

            Assert.Equal(new object[] { 1, "g", 2, "A", "PA", "N", "S", 3, 4.0, 5.0, 6.0, 7.0, 8.0, "M", 9.0 }, part.GetRowData());
            // A part with ID -1 shows fifteen empty cells.
            Assert.Equal(Enumerable.Repeat<object>(string.Empty, 15), new DataPart { ID = -1 }.GetRowData());
        }
    }
}
