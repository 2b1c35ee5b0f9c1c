// Stand-in for Tekla Structures and its API assembly, not the real product: only the members that
// the program calls. The open model is the XML file named by the environment variable TEKLA_MODEL,
// one element per model object (Grid for a grid, any other name for a part) whose attributes are
// GUID, ID and the object's properties by name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Tekla.Structures
{
    /// <summary>
    /// Identifier of a model object
    /// </summary>
    public class Identifier
    {
        public Guid GUID { get; set; }

        public int ID { get; set; }
    }
}

namespace Tekla.Structures.Model
{
    /// <summary>
    /// The open model, loaded from the file named by TEKLA_MODEL
    /// </summary>
    public class Model
    {
        private readonly string path;
        private readonly XDocument document;
        private readonly List<ModelObject> objects;

        public Model()
        {
            this.path = Environment.GetEnvironmentVariable("TEKLA_MODEL");
            this.document = XDocument.Load(this.path);
            this.objects = this.document.Root.Elements()
                .Select(element => element.Name == "Grid" ? new Grid(element) : new ModelObject(element))
                .ToList();
        }

        /// <summary>
        /// Writes all objects back to the model file
        /// </summary>
        public bool CommitChanges()
        {
            this.document.Save(this.path);
            return true;
        }

        public ModelObjectSelector GetModelObjectSelector()
        {
            return new ModelObjectSelector(this.objects);
        }
    }

    /// <summary>
    /// Selects objects of the model
    /// </summary>
    public class ModelObjectSelector
    {
        private readonly List<ModelObject> objects;

        internal ModelObjectSelector(List<ModelObject> objects)
        {
            this.objects = objects;
        }

        public ModelObjectEnumerator GetAllObjects()
        {
            return new ModelObjectEnumerator(this.objects.GetEnumerator());
        }
    }

    /// <summary>
    /// Enumerates selected model objects
    /// </summary>
    public class ModelObjectEnumerator
    {
        private IEnumerator<ModelObject> objects;

        internal ModelObjectEnumerator(IEnumerator<ModelObject> objects)
        {
            this.objects = objects;
        }

        public ModelObject Current
        {
            get { return this.objects.Current; }
        }

        public bool MoveNext()
        {
            return this.objects.MoveNext();
        }
    }

    /// <summary>
    /// One object of the model, kept as an element of the model file
    /// </summary>
    public class ModelObject
    {
        private readonly XElement element;

        internal ModelObject(XElement element)
        {
            this.element = element;
            this.Identifier = new Identifier
            {
                GUID = Guid.Parse((string)element.Attribute("GUID")),
                ID = (int)element.Attribute("ID")
            };
        }

        public Identifier Identifier { get; private set; }

        public bool SetUserProperty(string name, string value)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            this.element.SetAttributeValue(name, value);
            return true;
        }

        public bool SetUserProperty(string name, int value)
        {
            return this.SetUserProperty(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public bool SetUserProperty(string name, double value)
        {
            return this.SetUserProperty(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public bool GetReportProperty(string name, ref string value)
        {
            XAttribute attribute = this.element.Attribute(name);
            if (attribute == null)
            {
                return false;
            }
            value = attribute.Value;
            return true;
        }

        public bool GetReportProperty(string name, ref int value)
        {
            string text = null;
            int number;
            if (!this.GetReportProperty(name, ref text) || !int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return false;
            }
            value = number;
            return true;
        }

        public bool GetReportProperty(string name, ref double value)
        {
            string text = null;
            double number;
            if (!this.GetReportProperty(name, ref text) || !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return false;
            }
            value = number;
            return true;
        }
    }

    /// <summary>
    /// A grid of the model
    /// </summary>
    public class Grid : ModelObject
    {
        internal Grid(XElement element) : base(element)
        {
        }
    }
}
