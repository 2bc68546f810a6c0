/*
 * Builds paths to the test data files in the Data folder next to the test assembly.
 */
using System;
using System.IO;

namespace StruXmlImport.Tests
{
    static class TestFiles
    {
        public static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        public static string Model { get { return Data("model.struxml"); } }
    }
}
