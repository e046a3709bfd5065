/*
 * Reads a text file in two parts: a first line holding a date, then data lines that each add two
 * hex bytes to a list. OpenFile must come first, because parseFile throws a LoggedException unless
 * a file is open. CloseFile releases the reader. The three methods share the reader, the open flag
 * and the file name, which appears in error messages. Any format error throws a LoggedException,
 * and bytes read before the error stay in the list.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace HelperLibrary
{
    /// <summary>
    /// Parser for proto-bootloader
    /// </summary>
    public class HexFileParser
    {
        // Hex-File Values
        private const int cYearPos  = 0;
        /// <summary>
        /// The date field is read in year, month, day order.
        /// </summary>
        private const int cMonthPos = 1;
        private const int cDayPos   = 2;

        private const string cDateDescSeperator = " ";
        private const string cDateValSeperator = "/";
        /// <summary>
        /// The first line must split on single spaces into exactly three parts, and the date is the
        /// third.
        /// </summary>
        private const int cDateDescNr = 3;
        private const int cDatePos = 2;
        private const int cNrOfVal = 3;

        private const int cYearOffset = 0;
        /// <summary>
        /// On each data line the first field is skipped, and the bytes come from the second and
        /// third.
        /// </summary>
        private const int cFirstBytePos = 1;
        private const int cSecBytePos = 2;
        private const string cByteSeperator = " ";

        private bool mIsOpen;
        private TextReader mFile;
        private Logger mLog;
        private string mFileName;

        public HexFileParser()
        {
            mIsOpen = false;
            mLog = Logger.Instance;
        }

        /// <summary>
        /// Opend die angegebene Datei
        /// </summary>
        /// <param name="FileName">Dateiname</param>
        /// <returns>erfoglt oder nicht</returns>
        public bool OpenFile(string FileName)
        {
            mFileName = FileName;
            // Closes any file already open, so OpenFile can switch files. The name is stored
            // first, so later messages name this file even if opening fails.
            CloseFile();
            try
            {
                mFile = new StreamReader(FileName);
            }
            catch (Exception e)
            {
                // An open failure is logged and reported as false, not thrown.
                mLog.Log(e.Message, Logger.LogLevel.ERROR);
                mIsOpen = false;
                return false;
            }
            mIsOpen = true;
            return true;
        }

        /// <summary>
        /// Parst erst die erste Zeile mit dem Datum
        /// Dann holt er sich die Daten raus
        /// </summary>
        public void parseFile(ref Date date, ref List<byte> data)
        {
            if (!mIsOpen)
            {
                throw new LoggedException("HexFileParser: FileNotOpen");
            }
            // erste Zeile erstmal rausholen
            string dateStr = mFile.ReadLine();

            // Datum splitten
            string[] dateSplit = (dateStr ?? "").Split(cDateDescSeperator.ToCharArray());
            // A missing first line becomes an empty string, which splits into one part and fails
            // here.
            if (dateSplit.Length != cDateDescNr)
            {
                throw new LoggedException("Wrong Format: " + mFileName);
            }

            // Datum einzeln splitten
            string[] dateSplitVal = dateSplit[cDatePos].Split(cDateValSeperator.ToCharArray());
            if (dateSplitVal.Length != cNrOfVal)
            {
                throw new LoggedException("Wrong Format: " + mFileName);
            }

            // Datum konvertieren
            date.Year = int.Parse(dateSplitVal[cYearPos]);
            // The values pass through the Date setters, so a month or day out of range throws. The
            // year is already set by then, leaving the date partly changed.
            date.Month = int.Parse(dateSplitVal[cMonthPos]);
            date.Day = int.Parse(dateSplitVal[cDayPos]);

            // Daten holen
            string data_str;
            // Reads to the end of the file. Each accepted line adds exactly two bytes, in file
            // order.
            while ((data_str = mFile.ReadLine()) != null)
            {
                string[] dataSplit = data_str.Split(cByteSeperator.ToCharArray());
                // Lines are split on single spaces, so an empty line, doubled spaces or a trailing
                // space give the wrong count and throw.
                if (dataSplit.Length == 3)
                {
                    // Parsed as hex, so "1F" gives 31. A value above FF throws.
                    data.Add( byte.Parse(dataSplit[cFirstBytePos], System.Globalization.NumberStyles.HexNumber));
                    data.Add(byte.Parse(dataSplit[cSecBytePos], System.Globalization.NumberStyles.HexNumber));
                }
                else
                {
                    throw new LoggedException("WrongFormat: " + mFileName);
                }
            }
        }

        /// <summary>
        /// Schließt die angegebene Datei
        /// </summary>
        public void CloseFile()
        {
            // Does nothing when no file is open. parseFile does not close the file itself.
            if (mIsOpen)
            {
                mFile.Close();
                mIsOpen = false;
            }
        }
    }
}
