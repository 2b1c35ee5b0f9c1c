/*
 * Keeps three lists in step by index: ModelObjects holds Tekla model objects, ModelPartData the
 * data read from them, and InputPartData the data to write. Entry i of each list must therefore
 * describe the same part. Sorting one data list reorders the other two to follow it, matching
 * entries by GUID after AttachModelObjects has linked each data entry to its model object. The
 * Write methods copy one input value per part into a user property of its model object, skip
 * grids, and commit the model once at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using CS_Model_Communication_Tool;

/// <summary>
/// Keeps model objects, part data of the model and input part data in step
/// </summary>
class ModelPartSynchronizer
{
    /// <summary>
    /// Sortable properties
    /// </summary>
    public enum SortColumn
    {
        /// <summary>
        /// The numbers follow the grid column order.
        /// </summary>
        OrderNumber = 0,
        Guid = 1,
        Id = 2,
        Assembly = 3,
        PartAssembly = 4,
        Name = 5,
        Selection = 6,
        ClassPart = 7,
        BottomLevel = 8,
        TopLevel = 9,
        CogX = 10,
        CogY = 11,
        CogZ = 12,
        Material = 13,
        Weight = 14
    }

    /// <summary>
    /// Position of a part in the list
    /// </summary>
    public class PartPosition
    {
        public int Index;
        public int Mark;

        public PartPosition()
        {
            Index = 0;
            Mark = -1;
        }

        public PartPosition(int index)
        {
            Index = index;
            Mark = -1;
        }
    }

    /// <summary>
    /// Column used when part data is compared
    /// </summary>
    public static SortColumn CurrentSortColumn;

    public List<DataPart> ModelPartData;

    public List<ModelObject> ModelObjects;

    public List<PartPosition> PartPositions;

    public List<DataPart> InputPartData;

    public List<int> SelectedIndexes;

    private Model model;

    /// <summary>
    /// Default constructor
    /// </summary>
    /// <param name="model">Model to write the properties to</param>
    public ModelPartSynchronizer(Model model)
    {
        this.PartPositions = new List<PartPosition>();
        this.model = model;
        this.ModelObjects = new List<ModelObject>();
        this.SelectedIndexes = new List<int>();
        this.InputPartData = new List<DataPart>();
        this.ModelPartData = new List<DataPart>();
    }

    /// <summary>
    /// This empties PartPositions, then adds one entry per input part.
    /// </summary>
    public void ResetPositions()
    {
        int index = 0;
        this.PartPositions.Clear();
        while (index < this.InputPartData.Count)
        {
            this.PartPositions.Add(new PartPosition(index));
            index++;
        }
    }

    /// <summary>
    /// A linear search that compares GUID strings exactly. It returns the first matching index, or
    /// -1 when nothing matches or the list is empty.
    /// </summary>
    public int FindModelObjectIndex(string GUID)
    {
        for (int i = 0; i < ModelObjects.Count; i++)
        {
            if (GUID == ModelObjects[i].Identifier.GUID.ToString())
                return i;
        }
        return -1;
    }

    public bool WriteAssemblyProperty(string nameProperty)
    {
        // Stays true only if every non-grid object accepts the write. One failure makes it false,
        // but the loop still writes the remaining parts.
        bool result = true;
        for (int i = 0; i < this.ModelObjects.Count; i++)
        {
            // InputPartData[i] is read for every non-grid index, so the input list must be at
            // least as long as ModelObjects. Only the model changes here; ModelPartData keeps its
            // old Assembly.
            if (this.ModelObjects[i].GetType() != typeof(Grid) && !this.ModelObjects[i].SetUserProperty(nameProperty, this.InputPartData[i].Assembly))
            {
                result = false;
            }
        }
        // Changes are committed once after all writes, even when some of them failed.
        this.model.CommitChanges();
        return result;
    }

    public bool WriteOrderNumberProperty(string nameProperty)
    {
        bool result = true;
        for (int i = 0; i < this.ModelObjects.Count; i++)
        {
            if (this.ModelObjects[i].GetType() != typeof(Grid))
            {
                // A null order number is written to the model as 0, while the model data copy
                // below receives the null itself.
                if (this.ModelObjects[i].SetUserProperty(nameProperty, this.InputPartData[i].OrderNumber.GetValueOrDefault()))
                {
                    // The model data copy is updated only when the write succeeded, so it keeps
                    // matching what the model holds.
                    this.ModelPartData[i].OrderNumber = this.InputPartData[i].OrderNumber;
                }
                else
                {
                    result = false;
                }
            }
        }
        this.model.CommitChanges();
        return result;
    }

    public bool WriteWeightProperty(string nameProperty)
    {
        bool result = true;
        for (int i = 0; i < this.ModelObjects.Count; i++)
        {
            if (this.ModelObjects[i].GetType() != typeof(Grid))
            {
                // The input weight is already whole from the setter; a null weight is written as
                // 0.0.
                if (this.ModelObjects[i].SetUserProperty(nameProperty, this.InputPartData[i].Weight.GetValueOrDefault()))
                {
                    this.ModelPartData[i].Weight = this.InputPartData[i].Weight;
                }
                else
                {
                    result = false;
                }
            }
        }
        this.model.CommitChanges();
        return result;
    }

    public void KeepMatchedParts()
    {
        List<DataPart> sortedData = new List<DataPart>(this.ModelPartData.Count);
        List<ModelObject> sortedObjects = new List<ModelObject>(this.ModelObjects.Count);
        // The outer loop follows InputPartData, so the new lists come out in input order. A model
        // object no input part matches is dropped, and one matched by several input parts is added
        // once per match.
        foreach (DataPart dataPart in InputPartData)
        {
            for (int i = 0; i < this.ModelObjects.Count; i++)
            {
                // Needs dataPart.Part to be set, which AttachModelObjects does before either sort.
                if (dataPart.Part.Identifier.GUID == this.ModelObjects[i].Identifier.GUID)
                {
                    sortedObjects.Add(ModelObjects[i]);
                    sortedData.Add(ModelPartData[i]);
                }
            }
        }
        ModelObjects = sortedObjects;
        ModelPartData = sortedData;
    }

    public void KeepMatchedInputParts()
    {
        List<DataPart> sortedData = new List<DataPart>(this.InputPartData.Count);
        List<ModelObject> sortedObjects = new List<ModelObject>(this.ModelObjects.Count);
        // Mirrors KeepMatchedParts: it walks the sorted model data and takes the input entry at
        // the old index of the matching object, so InputPartData ends up in model order.
        foreach (DataPart dataPart in ModelPartData)
            for (int i = 0; i < this.ModelObjects.Count; i++)
                if (dataPart.Part.Identifier.GUID == this.ModelObjects[i].Identifier.GUID)
                {
                    sortedObjects.Add(ModelObjects[i]);
                    sortedData.Add(InputPartData[i]);
                }
        ModelObjects = sortedObjects;
        InputPartData = sortedData;
    }

    public void SortModelParts(SortColumn column, System.Windows.Forms.SortOrder order)
    {
        if (this.ModelPartData.Count > 0)
        {
            // Must run before the sort, while index i of all three lists still names the same
            // part. After sorting, Part is the only link back to the other lists.
            AttachModelObjects();
            CurrentSortColumn = column;
            // List.Sort uses DataPart.CompareTo with the column just set. The sort is not stable,
            // so parts with equal keys may change places.
            this.ModelPartData.Sort();
            // Descending order is produced by reversing the ascending result.
            if (order == System.Windows.Forms.SortOrder.Descending)
                this.ModelPartData.Reverse();
            KeepMatchedInputParts();
        }
    }

    public void SortInputParts(SortColumn column, System.Windows.Forms.SortOrder order)
    {
        AttachModelObjects();
        CurrentSortColumn = column;
        this.InputPartData.Sort();
        if (order == System.Windows.Forms.SortOrder.Descending)
            this.InputPartData.Reverse();
        KeepMatchedParts();
    }

    /// <summary>
    /// Links both part data lists to the model object at the same index
    /// </summary>
    private void AttachModelObjects()
    {
        for (int i = 0; i < ModelObjects.Count; i++)
        {
            InputPartData[i].Part = ModelObjects[i];
            ModelPartData[i].Part = ModelObjects[i];
        }
    }
}
