/*
 * Reads and writes whole text files. A bare file name is taken inside the game's persistent data
 * folder, the one place on the phone the game may write to.
 */
using System.IO;
using UnityEngine;

namespace CustomET
{
    public static class FileTool
    {
        /// <summary>
        /// The file's text.
        /// </summary>
        public static string ReadFile(string path)
        {
            return File.ReadAllText(Path.Combine(Application.persistentDataPath, path));
        }

        /// <summary>
        /// Creates the file, or replaces its text when it exists.
        /// </summary>
        public static void createORwriteFile(string path, string content)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, path), content);
        }
    }
}
