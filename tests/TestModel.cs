using System;
using System.IO;
using Tekla.Structures.Model;
using Xunit;

// Every test points TEKLA_MODEL at a file of its own, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CS_Model_Communication_Tool.Tests
{
    /// <summary>
    /// A model opened on a temporary file
    /// </summary>
    static class TestModel
    {
        /// <summary>
        /// Two beams and a grid
        /// </summary>
        public const string Text = @"<Model>
  <Beam GUID='00000000-0000-0000-0000-000000000001' ID='1' ASSEMBLY_POS='A/1' PART_POS='p1' NAME='B1' CLASS='3'
    BOTTOM_LEVEL_UNFORMATTED='100' TOP_LEVEL_UNFORMATTED='400' COG_X='1.5' COG_Y='2' COG_Z='250' MATERIAL='S235' WEIGHT='20.4' />
  <Beam GUID='00000000-0000-0000-0000-000000000002' ID='2' NAME='B2' WEIGHT='10' />
  <Grid GUID='00000000-0000-0000-0000-000000000003' ID='3' />
</Model>";

        /// <summary>
        /// Writes the model to a temporary file and opens it
        /// </summary>
        /// <param name="path">The model file</param>
        public static Model Open(out string path)
        {
            path = Path.GetTempFileName();
            File.WriteAllText(path, Text);
            Environment.SetEnvironmentVariable("TEKLA_MODEL", path);
            return new Model();
        }
    }
}
