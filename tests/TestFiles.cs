using System;
using System.IO;

namespace StruXmlImport.Tests
{
    static class TestFiles
    {
        public static string Model { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "model.struxml"); } }
    }
}
