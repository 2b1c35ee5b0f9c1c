using System;
using System.Collections.Generic;
using Tekla.Structures.Model;
using System.Windows.Forms;
namespace CS_BlindAtributes
{
    /// <summary>
    /// Class for blind attributes
    /// </summary>
    public class BlindAtributes
    {
        private List<BlindAtribute> atributeList;

        /// <summary>
        /// List of atributes
        /// </summary>
        public List<BlindAtribute> atributies
        {
            get { return atributeList; }
            protected set { atributeList = value; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public BlindAtributes()
        {
            // Starts empty rather than null, so AddNewAtribut can call Exists without a null
            // check.
            atributies = new List<BlindAtribute>();
        }

        /// <summary>
        /// Add new attribute
        /// </summary>
        /// <param name="atribut">Blindattribute</param>
        public void AddNewAtribut(BlindAtribute atribut)
        {
            // Duplicate names are dropped silently: the first attribute added under a name wins
            // and later values for that name are lost. The match is exact and case-sensitive.
            if (!atributies.Exists(m => m.name == atribut.name)) atributies.Add(atribut);//test if blind atribute exists
        }
        /// <summary>
        /// Single blind attribute
        /// </summary>
        public class BlindAtribute : IComparable<BlindAtribute>
        {
            /// <summary>
            /// Name of property
            /// </summary>
            public string name { get; set; }

            /// <summary>
            /// Value of property
            /// </summary>
            public string value { get; set; }

            /// <summary>
            /// Default construvtor
            /// </summary>
            public BlindAtribute() : this(string.Empty, string.Empty)
            {
            }

            /// <summary>
            /// Constructor filling name and value of attribute
            /// </summary>
            /// <param name="nameAttribute">Name of attribute</param>
            /// <param name="valueAttribute">Value of attribute</param>
            public BlindAtribute(string nameAttribute, string valueAttribute)
            {
                name = nameAttribute;
                value = valueAttribute;
            }

            /// <summary>
            /// Campares to BlindAtribute
            /// </summary>
            /// <param name="other">BlindAtribute to compare</param>
            /// <returns>CompareTo value</returns>
            public int CompareTo(BlindAtribute other)
            {
                // Orders by name only, so two attributes with the same name and different values
                // compare as equal. string.Compare uses the current culture, and a null name sorts
                // before any string.
                return string.Compare(this.name, other.name);
            }
        }
    }
}
