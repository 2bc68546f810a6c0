using System;
using System.IO;

namespace StruXmlImport.Tests
{
    /// <summary>
    /// Opens a new, empty model folder in the Tekla Structures stand-in for one test.
    /// </summary>
    sealed class TeklaModelFolder : IDisposable
    {
        public string Path { get; private set; }

        public TeklaModelFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "model-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            Environment.SetEnvironmentVariable(global::Tekla.Structures.Model.Model.ModelFolderVariable, Path);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(global::Tekla.Structures.Model.Model.ModelFolderVariable, null);
            Directory.Delete(Path, true);
        }
    }
}
