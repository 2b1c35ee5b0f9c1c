/*
 * Holds one part's properties as nullable values, so a missing or unreadable property stays
 * distinct from zero. It fills them either from the attributes of an XML element or from report
 * properties of a Tekla model object. Attributes whose names it does not recognise are kept by
 * name in a BlindAtributes collection. CompareTo orders parts by whichever column
 * ModelPartSynchronizer.CurrentSortColumn names, so that static field must be set before a list of
 * parts is sorted. GetRowData turns the part into one grid row, with its fields in the same order
 * as the SortColumn numbers.
 */
using System;
using System.Globalization;
using System.Linq;
using Tekla.Structures.Model;
using System.Xml;
using CS_BlindAtributes;
namespace CS_Model_Communication_Tool
{
    /// <summary>
    /// Single part of model
    /// </summary>
    public class DataPart : IComparable<DataPart>
    {
        #region Varibles

        /// <summary>
        /// Holds a value already rounded to a whole number by the Weight setter, since every path
        /// in this class writes through that setter.
        /// </summary>
        private double? weight;
        private string assembly;
        /// <summary>
        /// Collects every XML attribute the reader constructor has no case for. The model object
        /// constructor leaves it empty.
        /// </summary>
        private BlindAtributes blindAtributes;
        private double? bottomLevel;
        private int? classPart;
        private double? cogx;
        private double? cogy;
        private double? cogz;
        private string guid;
        private int? id;
        private string material;
        private string name;
        private int? orderNumber;
        /// <summary>
        /// Never read from XML. It is set by the model object constructor, or later by
        /// ModelPartSynchronizer so that sorted lists can be matched by GUID.
        /// </summary>
        private ModelObject part;
        private string partAssembly;
        private string selection;
        private double? topLevel;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DataPart()
        {
            // Strings start empty and numbers start null. The other constructors only overwrite
            // what they manage to read, so every property they skip or fail on keeps this value.
            this.Part = null;
            this.OrderNumber = null;
            this.ID = null;
            this.GUID = string.Empty;
            this.Assembly = string.Empty;
            this.PartAssembly = string.Empty;
            this.Name = string.Empty;
            this.Selection = string.Empty;
            this.ClassPart = null;
            this.BottomLevel = null;
            this.TopLevel = null;
            this.COGX = null;
            this.COGY = null;
            this.COGZ = null;
            this.Material = string.Empty;
            this.Weight = null;
            // A fresh empty collection, so the XML constructor can add unknown attributes to it
            // without a null check.
            this.BlindAtributes = new BlindAtributes();
        }

        /// <summary>
        /// Constructor with XML node reader
        /// </summary>
        /// <param name="reader">XML node reader</param>
        public DataPart(XmlReader reader) : this()
        {
            // Walks every attribute of the element the reader is on. When no attribute is left,
            // MoveToNextAttribute returns false and the reader stays on the last attribute, so a
            // caller reading further must move back to the element first.
            while (reader.MoveToNextAttribute())
            {
                // Attribute names are matched exactly, case included, so "guid" would not set GUID
                // and would land in BlindAtributes instead.
                switch (reader.Name)
                {
                    case "OrderNumber":
                        // A value int.Parse rejects, such as "12a" or an empty string, is
                        // swallowed here. OrderNumber then stays null instead of the whole row
                        // failing. The integer fields parse with the machine's current culture.
                        try
                        {
                            this.OrderNumber = int.Parse(reader.Value);
                        }
                        catch
                        {
                        }
                        break;
                    case "GUID":
                        try
                        {
                            this.GUID = reader.Value;
                        }
                        catch
                        {
                        }
                        break;
                    case "ID":
                        try
                        {
                            this.ID = int.Parse(reader.Value);
                        }
                        catch
                        {
                        }
                        break;
                    case "Assembly":
                        try
                        {
                            this.Assembly = reader.Value;
                        }
                        catch
                        {
                        }
                        break;
                    case "PartAssembly":
                        try
                        {
                            this.PartAssembly = reader.Value;
                        }
                        catch
                        {
                        }
                        break;
                    case "Name":
                        try
                        {
                            this.Name = reader.Value;
                        }
                        catch
                        {
                        }
                        break;
                    case "Selection":
                        try
                        {
                            this.Selection = reader.Value;
                        }
                        catch
                        {
                        }
                        break;
                    case "Class":
                        try
                        {
                            // The XML attribute is named Class, but the value is stored in
                            // ClassPart.
                            this.ClassPart = int.Parse(reader.Value);
                        }
                        catch
                        {
                        }
                        break;
                    case "Zmin":
                        try
                        {
                            // Numbers are read with a point as decimal separator on any machine.
                            // A failure leaves the level null.
                            this.BottomLevel = double.Parse(reader.Value, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        break;
                    case "Zmax":
                        try
                        {
                            // A TopLevel that fails to parse stays null on its own; BottomLevel
                            // read from Zmin is unaffected.
                            this.TopLevel = double.Parse(reader.Value, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        break;
                    case "CenterGravityX":
                        try
                        {
                            // The three centre of gravity coordinates parse independently, so one
                            // bad value nulls only that axis. For example, X="1.5" with Y="abc"
                            // gives COGX 1.5 and COGY null.
                            this.COGX = double.Parse(reader.Value, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        break;
                    case "CenterGravityY":
                        try
                        {
                            this.COGY = double.Parse(reader.Value, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        break;
                    case "CenterGravityZ":
                        try
                        {
                            this.COGZ = double.Parse(reader.Value, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        break;
                    case "Material":
                        try
                        {
                            this.Material = reader.Value;
                        }
                        catch
                        {
                        }
                        break;
                    case "Weight":
                        try
                        {
                            // Goes through the Weight setter, so "12.5" is stored as 12 and
                            // "1234.7" as 1235.
                            this.Weight = double.Parse(reader.Value, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        break;
                    default:
                        // Every other attribute is kept as its name and raw text. AddNewAtribut
                        // ignores a second attribute with a name already in the collection, so the
                        // first one read is kept.
                        this.BlindAtributes.AddNewAtribut(new BlindAtributes.BlindAtribute(reader.Name, reader.Value));
                        break;
                }
            }
        }

        /// <summary>
        /// Constructor with model object
        /// </summary>
        /// <param name="modelObject">Model object from Tekla Model</param>
        public DataPart(ModelObject modelObject) : this()
        {
            // Keeps the model object itself, so later code can match parts by it and write values
            // back to it.
            this.Part = modelObject;
            // The GUID is kept as text, the same form FindModelObjectIndex compares against.
            this.GUID = modelObject.Identifier.GUID.ToString();
            this.ID = modelObject.Identifier.ID;
            // Text properties go through ReportText, so a property the model lacks gives an empty
            // string rather than null.
            this.Assembly = ReportText(modelObject, "ASSEMBLY_POS");
            this.PartAssembly = ReportText(modelObject, "PART_POS");
            this.Name = ReportText(modelObject, "NAME");
            // CLASS is read as an int and stored only when the read succeeds; otherwise ClassPart
            // stays null from the default constructor.
            int classPart = 0;
            if (modelObject.GetReportProperty("CLASS", ref classPart))
                this.ClassPart = classPart;
            // Numeric properties go through ReportNumber, so a missing level gives null rather
            // than 0.
            this.BottomLevel = ReportNumber(modelObject, "BOTTOM_LEVEL_UNFORMATTED");
            this.TopLevel = ReportNumber(modelObject, "TOP_LEVEL_UNFORMATTED");
            this.COGX = ReportNumber(modelObject, "COG_X");
            this.COGY = ReportNumber(modelObject, "COG_Y");
            this.COGZ = ReportNumber(modelObject, "COG_Z");
            this.Material = ReportText(modelObject, "MATERIAL");
            // Rounded by the setter, just as on the XML path. OrderNumber, Selection and
            // BlindAtributes are not read here and keep their defaults.
            this.Weight = ReportNumber(modelObject, "WEIGHT");
        }

        /// <summary>
        /// Text report property of model object, empty when the model has none
        /// </summary>
        private static string ReportText(ModelObject modelObject, string name)
        {
            string value = string.Empty;
            // The bool result of the call is not checked; the caller gets whatever value holds
            // afterwards.
            modelObject.GetReportProperty(name, ref value);
            return value;
        }

        /// <summary>
        /// Number report property of model object, null when the model has none
        /// </summary>
        private static double? ReportNumber(ModelObject modelObject, string name)
        {
            double value = 0.0;
            // The bool result decides between the number and null, which keeps a real 0.0 apart
            // from a property the model does not have.
            if (modelObject.GetReportProperty(name, ref value))
                return value;
            return null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Assembly number of part
        /// </summary>
        public string Assembly
        {
            get { return assembly; }
            set { assembly = value; }
        }

        /// <summary>
        /// All of part user defined attributes (BlindAttributes)
        /// </summary>
        public BlindAtributes BlindAtributes
        {
            get { return blindAtributes; }
            set { blindAtributes = value; }
        }

        /// <summary>
        /// Low elevation of part
        /// </summary>
        public double? BottomLevel
        {
            get { return bottomLevel; }
            set { bottomLevel = value; }
        }

        /// <summary>
        /// Class number of part
        /// </summary>
        public int? ClassPart
        {
            get { return classPart; }
            set { classPart = value; }
        }
        
        /// <summary>
        /// Center of gravity in the Ox axis
        /// </summary>
        public double? COGX
        {
            get { return cogx; }
            set { cogx = value; }
        }
        
        /// <summary>
        /// Center of gravity in the Oy axis
        /// </summary>
        public double? COGY
        {
            get { return cogy; }
            set { cogy = value; }
        }
        
        /// <summary>
        /// Center of gravity in the Oz axis
        /// </summary>
        public double? COGZ
        {
            get { return cogz; }
            set { cogz = value; }
        }

        /// <summary>
        /// GUID of part
        /// </summary>
        public string GUID
        {
            get { return guid; }
            set { guid = value; }
        }

        /// <summary>
        /// ID number of part
        /// </summary>
        public int? ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Material used to create part
        /// </summary>
        public string Material
        {
            get { return material; }
            set { material = value; }
        }

        /// <summary>
        /// Name of part
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Order number of part
        /// </summary>
        public int? OrderNumber
        {
            get { return orderNumber; }
            set { orderNumber = value; }
        }

        /// <summary>
        /// Object of model
        /// </summary>
        public ModelObject Part
        {
            get { return part; }
            set { part = value; }
        }

        /// <summary>
        /// Assembly mark attribut
        /// </summary>
        public string PartAssembly
        {
            get { return partAssembly; }
            set { partAssembly = value; }
        }
        
        /// <summary>
        /// Selection no. attribut
        /// </summary>
        public string Selection
        {
            get { return selection; }
            set { selection = value; }
        }
        
        /// <summary>
        /// High elevation of part
        /// </summary>
        public double? TopLevel
        {
            get { return topLevel; }
            set { topLevel = value; }
        }
        
        /// <summary>
        /// Mass of part
        /// </summary>
        public double? Weight
        {
            get { return weight; }
            set
            {
                // Math.Round with zero digits sends halves to the even neighbour: 2.5 becomes 2,
                // 3.5 becomes 4 and 7.6 becomes 8. A null is stored unchanged.
                if (value.HasValue)
                    weight = Math.Round(value.Value, 0);
                else
                    weight = value;
            }
        }

        #endregion

        /// <summary>
        /// Compare to DataPart by the current sort column
        /// </summary>
        /// <param name="other">DataPart to compare</param>
        /// <returns>CompareTo value</returns>
        public int CompareTo(DataPart other)
        {
            // The column comes from a static field, not from either part, so all comparisons in
            // one sort use the same column, and sorts by different columns must not run at once.
            // String columns use string.Compare, which is culture-sensitive and puts a null string
            // before any other.
            ModelPartSynchronizer.SortColumn column = ModelPartSynchronizer.CurrentSortColumn;
            // A null value sorts before any value of its column.
            if (column == ModelPartSynchronizer.SortColumn.OrderNumber) return Nullable.Compare(this.OrderNumber, other.OrderNumber);
            else if (column == ModelPartSynchronizer.SortColumn.Guid) return string.Compare(this.GUID, other.GUID);
            else if (column == ModelPartSynchronizer.SortColumn.Id) return Nullable.Compare(this.ID, other.ID);
            else if (column == ModelPartSynchronizer.SortColumn.Assembly) return string.Compare(this.Assembly, other.Assembly);
            else if (column == ModelPartSynchronizer.SortColumn.PartAssembly) return string.Compare(this.PartAssembly, other.PartAssembly);
            else if (column == ModelPartSynchronizer.SortColumn.Name) return string.Compare(this.Name, other.Name);
            else if (column == ModelPartSynchronizer.SortColumn.Selection) return string.Compare(this.Selection, other.Selection);
            else if (column == ModelPartSynchronizer.SortColumn.ClassPart) return Nullable.Compare(this.ClassPart, other.ClassPart);
            else if (column == ModelPartSynchronizer.SortColumn.BottomLevel) return Nullable.Compare(this.BottomLevel, other.BottomLevel);
            else if (column == ModelPartSynchronizer.SortColumn.TopLevel) return Nullable.Compare(this.TopLevel, other.TopLevel);
            else if (column == ModelPartSynchronizer.SortColumn.CogX) return Nullable.Compare(this.COGX, other.COGX);
            else if (column == ModelPartSynchronizer.SortColumn.CogY) return Nullable.Compare(this.COGY, other.COGY);
            else if (column == ModelPartSynchronizer.SortColumn.CogZ) return Nullable.Compare(this.COGZ, other.COGZ);
            else if (column == ModelPartSynchronizer.SortColumn.Material) return string.Compare(this.Material, other.Material);
            else if (column == ModelPartSynchronizer.SortColumn.Weight)
            {
                // Numbers are compared by value, not by a rounded difference, so values that
                // differ by less than 0.5 still order correctly.
                return Nullable.Compare(this.Weight, other.Weight);
            }
            else
            {
                // A column with no case makes every pair compare equal, so the sort decides their
                // order.
                return 0;
            }
        }

        /// <summary>
        /// Data of object as object array
        /// </summary>
        /// <returns>Array of object</returns>
        public object[] GetRowData()
        {
            // The row is blank strings only when GUID is empty and ID is exactly -1. A null ID
            // counts as not equal to -1, so a default part with an empty GUID still returns its
            // nulls. The fields are in SortColumn order, OrderNumber at 0 through Weight at 14.
            return GUID != string.Empty || ID != -1 ? new object[]
            {
                this.OrderNumber,
                this.GUID,
                this.ID,
                this.Assembly,
                this.PartAssembly,
                this.Name,
                this.Selection,
                this.ClassPart,
                this.BottomLevel,
                this.TopLevel,
                this.COGX,
                this.COGY,
                this.COGZ,
                this.Material,
                this.Weight
            } : new object[]
            {
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty
            };
        }
    }
}
