using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
    /// <summary>
    /// Packs one file into a new zip archive, as the program's "send data" and memory dump
    /// features need. The library itself has no single call for this.
    /// </summary>
    public static class SimpleZip
    {
        /// <summary>
        /// Writes sourceFile into zipFile (replacing it) under its own file name; returns zipFile.
        /// </summary>
        public static string CompressSingleFile(string sourceFile, string zipFile)
        {
            using (FileStream output = File.Create(zipFile))
            using (ZipOutputStream zipStream = new ZipOutputStream(output))
            using (FileStream input = File.OpenRead(sourceFile))
            {
                zipStream.SetLevel(9);

                ZipEntry entry = new ZipEntry(Path.GetFileName(sourceFile));
                entry.DateTime = File.GetLastWriteTime(sourceFile);
                entry.Size = input.Length;
                zipStream.PutNextEntry(entry);

                input.CopyTo(zipStream);
                zipStream.CloseEntry();
            }
            return zipFile;
        }
    }
}
