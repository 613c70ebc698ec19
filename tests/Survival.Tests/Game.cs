using System.IO;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Survival.Tests
{
    /// <summary>
    /// The example's scene, opened with saves in a new folder.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// A new temp folder on each call keeps one test's saves out of the next.
        /// </summary>
        public static Scene Open()
        {
            return Scene.Open(Directory.CreateTempSubdirectory("survival").FullName);
        }
    }
}
