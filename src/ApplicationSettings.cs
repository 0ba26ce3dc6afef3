using System;
using System.IO;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Chemins des fichiers et dossiers de l'application et adresses du portail de mise à jour.
    /// Le constructeur crée les dossiers dans lesquels le programme écrit.
    /// </summary>
    public class ApplicationSettings
    {
        public static string SystemDirPath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Product_Configuration_Tool");
        private static string CommonDirPath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Product_Configuration_Tool");
        public static string ConfigIniFilePath { get; } = Path.Combine(SystemDirPath, "Config.ini");
        public static string CommonConfigIniFilePath { get; } = Path.Combine(CommonDirPath, "Config.ini");
        public static string FileConfigDirPath { get; } = Path.Combine(SystemDirPath, "FileConfig");
        public static string TempDirPath { get; } = Path.Combine(SystemDirPath, "Temp");
        public static string CommonTempDirPath { get; } = Path.Combine(CommonDirPath, "Temp");
        // The update archive is extracted into CommonTempDirPath, meta.xml at its root.
        public static string ContentDirPath { get; } = CommonTempDirPath;
        public static string MyDocumentsDirPath { get; } = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        public static string LogFilePath { get; } = Path.Combine(SystemDirPath, "LOG.csv");
        public static string DebugFilePath { get; } = Path.Combine(SystemDirPath, "DEBUG.txt");
        public static string ProjectDatabaseVersion { get; } = "1";

        // Portail de mise à jour : DrupalUrl et SchedulerUrl sont relatives à DispatcherlUrl.
        public static string DispatcherlUrl { get; } = "https://update.example/";
        public static string DrupalUrl { get; } = "installation/register";
        public static string SchedulerUrl { get; } = "software/update";
        public static int WaitingDuration { get; } = 10000;
        public static int MaxTries { get; } = 3;

        public ApplicationSettings()
        {
            foreach (string dir in new[] { SystemDirPath, FileConfigDirPath, TempDirPath, CommonTempDirPath })
            {
                Directory.CreateDirectory(dir);
            }
        }
    }
}
