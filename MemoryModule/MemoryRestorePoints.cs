/*
 * Keeps a current memory configuration and a history list of earlier restore points, and saves or
 * loads the whole set as XML. Store moves a copy of the current entry into the history before the
 * new one becomes current. Restore swaps a chosen history entry with the current one.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using HelperLibrary;

namespace MemoryModule
{
    public class MemoryRestorePoints
    {
        public List<RestorePoint> restorePoints = new List<RestorePoint>();
        public readonly object MemoryRestoreLock = new object();
        public RestorePoint CurrentMemoryConfig;

        public static MemoryRestorePoints LoadRestorePoints(string FileName)
        {
            if (!File.Exists(FileName))
                throw new LoggedException("LoadRestorePoints: File doesn't exist");
            XmlSerializer xmlserializer = new XmlSerializer(typeof(MemoryRestorePoints));
            using (TextReader textReader = new StreamReader(FileName))
            {
                return (MemoryRestorePoints)xmlserializer.Deserialize(textReader);
            }
        }

        public void StoreRestorePoints(string FileName)
        {
            XmlSerializer xmlserializer = new XmlSerializer(typeof(MemoryRestorePoints));
            using (TextWriter textWriter = new StreamWriter(FileName))
            {
                xmlserializer.Serialize(textWriter, this);
            }
        }

        public void Restore(RestorePoint restorePoint)
        {
            // RestorePoint does not override Equals, so the argument must be the same object held
            // in the list.
            if (!restorePoints.Remove(restorePoint))
                throw new LoggedException("Could not restore configuration, because restorepoint was not found");

            // CurrentMemoryConfig must be set here, because the copy constructor reads its Mem.
            restorePoints.Add(new RestorePoint(CurrentMemoryConfig));
            CurrentMemoryConfig = restorePoint;
        }

        public void Store(RestorePoint restorePoint)
        {
            // On the first Store there is no current entry, so nothing goes into the history.
            if (CurrentMemoryConfig != null)
                restorePoints.Add(new RestorePoint(CurrentMemoryConfig));
            CurrentMemoryConfig = restorePoint;
        }
    }
}
