using System.IO;

namespace RoboTools
{
    public static class GeneralTools
    {
        /// <summary>Replaces every character not allowed in a file name.</summary>
        public static string ReplaceInvalidFileChars(string fileName, char replacement)
        {
            foreach (char c in Path.GetInvalidFileNameChars()) {
                fileName = fileName.Replace(c, replacement);
            }
            return fileName;
        }
    }
}
