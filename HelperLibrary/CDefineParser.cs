using System;
using System.IO;
using System.Collections.Generic;

namespace HelperLibrary
{
    /// <summary>
    /// A parser for #define XXX nn
    /// </summary>
    public class CDefineParser
    {
        /// <summary>
        /// Compared against the directive text the parser returns after the '#', so a line like
        /// "#define X 5" matches while "#ifdef" does not.
        /// </summary>
        private const string cDefineStr = "define";
        private const string SpaceKey = " ";
        private const int NrOfDefineTerms = 3;
        private const int PosOfNumber = 2;

        /// <summary>
        /// States of the define recogniser: wait for a define directive, then an identifier, then
        /// an integer value.
        /// </summary>
        private enum eStates
        {
            PreProcessorCmd,
            Identifier,
            Value
        } ;

        private bool mIsOpen;
        private TextReader mFile;

        private Logger mLog;
        private Parser mParser;
        private eStates mCurrentState;

        public CDefineParser()
        {
            mLog = Logger.Instance;
            mIsOpen = false;
        }

        /// <summary>
        /// Opend die angegebene Datei
        /// </summary>
        /// <param name="FileName">Dateiname</param>
        /// <returns>erfoglt oder nicht</returns>
        public bool OpenFile(string FileName)
        {
            if (mIsOpen)
            {
                mLog.Log("CDefineParser: Trying to open a file, while allready a file is open", Logger.LogLevel.WARNING);
                return false;
            }
            try
            {
                mFile = new StreamReader(FileName);
                // The parser reads from the same reader that CloseFile later closes, so the parser
                // must not be used after CloseFile.
                mParser = new Parser(ref mFile);
            }
            catch (Exception e)
            {
                mLog.Log(e.Message, Logger.LogLevel.ERROR);
                mIsOpen = false;
                return false;
            }
            mIsOpen = true;
            return true;
        }

        /// <summary>
        /// Parses die #define xxx nn - Anweisungen und schreibt sie in die
        ///  angegebene Liste
        /// </summary>
        /// <param name="DefineConstants">Liste mit StringValuePairs</param>
        public void ParseFile(ref List<StringValuePair> DefineConstants)
        {
            if (!mIsOpen)
            {
                throw new LoggedException("CDefineParser: FileNotOpen");
            }
            string identString = "";
            // Each term moves the state machine one step; a define whose value is not an integer
            // adds nothing, and a new define directive restarts at the identifier.
            while (mParser.NextTerm())
            {
                switch (mCurrentState)
                {
                    case (eStates.PreProcessorCmd):
                        if (mParser.IsPreProcessCmd && (mParser.ParsedPreprocessorCmd == cDefineStr))
                        {
                            mCurrentState = eStates.Identifier;
                        }
                        break;
                    case (eStates.Identifier):
                        if (mParser.IsIdentifier)
                        {
                            identString = mParser.ParsedIdentifier;
                            mCurrentState = eStates.Value;
                        }
                        else
                        {
                            // Any non-identifier after the directive drops the define and waits
                            // for the next directive.
                            mCurrentState = eStates.PreProcessorCmd;
                        }
                        break;
                    case (eStates.Value):
                        // Hex values like 0x1F and decimal values both arrive as integers; a value
                        // with a '.' is parsed as a double and drops the define.
                        if (mParser.IsInteger)
                        {
                            DefineConstants.Add(new StringValuePair(identString, mParser.ParsedInteger));
                            mCurrentState = eStates.PreProcessorCmd;

                        }
                        else if (mParser.IsPreProcessCmd && (mParser.ParsedPreprocessorCmd == cDefineStr))
                        {
                            mCurrentState = eStates.Identifier;
                        }
                        else
                        {
                            // Any other value drops the define and waits for the next directive.
                            mCurrentState = eStates.PreProcessorCmd;
                        }
                        break;

                }
            }

        }

        /// <summary>
        /// Schließt die angegebene Datei
        /// </summary>
        public void CloseFile()
        {
            if (mIsOpen)
            {
                mFile.Close();
                mIsOpen = false;
            }
        }
    }
}
