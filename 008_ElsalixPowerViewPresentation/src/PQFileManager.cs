/*
 * Saves one PQData, wrapped in a PQDataFile, as XML and can also zip the result. SaveToFile
 * serializes and by default records the path as the data's FileName. The temp-file variants pass
 * false, so the data keeps its current file name. The zip variants save first, compress to the
 * path plus ".zip" through SimpleZip, and delete the unzipped file only once the zip exists.
 */
namespace Elsalix.PowerView.Presentation
{
    using System.IO;

    using ICSharpCode.SharpZipLib.Zip;

    using PQ;

    using Common;

    using SysIO = System.IO;

    public class PQFileManager
    {
        private readonly IPQSerializer<PQDataFile> _serializer;
        private readonly PQDataFile _pqDataFile;

        public PQFileManager(PQData pqData)
        {
            _pqDataFile = new PQDataFile(pqData);
            _serializer = new PQDataFileSerializer();
        }

        public IPQSerializer<PQDataFile> Serializer
        {
            get { return _serializer; }
        }

        public void SaveToFile(string fileName)
        {
            SaveToFile(fileName, true);
        }

        public void SaveToFile(string fileName, bool updatePqDataFileName)
        {
            _serializer.XmlSerialize(fileName, _pqDataFile);

            // Runs only after serialization returns, so an exception while writing leaves the
            // recorded file name unchanged.
            if (updatePqDataFileName)
            {
                _pqDataFile.PQData.FileName = fileName;
            }
        }

        public string SaveToTempFile()
        {
            // The temporary path comes from UserFolders, with "PQData" as its base and the
            // application's file extension.
            string tempFilePath = UserFolders.GetTemporaryPQDataFilePath("PQData", Localization.ApplicationFileTypeExtension);
            
            SaveToFile(tempFilePath,false);
            
            return tempFilePath;
        }

        public string SaveToTempFile(string tempFilePath)
        {
            SaveToFile(tempFilePath, false);

            return tempFilePath;
        }

        public string SaveToTempZipFile(string tempFilePath)
        {
            SaveToTempFile(tempFilePath);
            return CreateZipFileAndDeleteOriginal(tempFilePath);
        }

        public string SaveToTempZipFile()
        {
            string tempFilePath = SaveToTempFile();
            return CreateZipFileAndDeleteOriginal(tempFilePath);
        }

        public string CreateZipFile(string tempFilePath)
        {
            // Example: "C:\tmp\a.pqd" is compressed to "C:\tmp\a.pqd.zip". The path returned is
            // whatever SimpleZip reports.
            return SimpleZip.CompressSingleFile(tempFilePath, tempFilePath + ".zip");
        }

        public string CreateZipFileAndDeleteOriginal(string tempFilePath)
        {
            string zipFilePath = CreateZipFile(tempFilePath);

            // The original is kept when no zip was produced, so the saved data is not lost.
            if (SysIO.File.Exists(zipFilePath))
            {
                SysIO.File.Delete(tempFilePath);
            }

            return zipFilePath;
        }
    }
}
