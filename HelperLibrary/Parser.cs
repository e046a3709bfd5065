using System;
using System.Globalization;
using System.IO;

namespace HelperLibrary
{
    /// <summary>
    /// A simple c-parser.
    /// </summary>
    public class Parser
    {
        /// <summary>
        /// The scanner is a cursor over one line at a time: mCurrentLine is the line and
        /// mCurrentChar the position in it.
        /// </summary>
        private TextReader mFileStream;
        private string mCurrentLine;
        private int mCurrentChar;
        /// <summary>
        /// When true, the next NextTerm call reads a fresh line before analysing.
        /// </summary>
        private bool mLineScanned;
            
        private string  mParsedString;
        private string  mParsedComment;
        private char    mParsedSpecialChar;
        private string  mParsedPreProcessorCmd;
        private string  mParsedIdentifier;
        private double  mParsedDouble;
        private int     mParsedInteger;

        /// <summary>
        /// true if string was parsed
        /// </summary>
        private bool mIsString;

        /// <summary>
        /// true if comment string was parsed
        /// </summary>
        private bool mIsComment;

        /// <summary>
        /// true if special char was parsed
        /// </summary>
        private bool mIsSpecialChar;

        /// <summary>
        /// true if preprocessor cmd was parsed  
        /// </summary>
        private bool mIsPreProcessorCmd;

        /// <summary>
        /// true if an identifier was parsed
        /// </summary>
        private bool mIsIdentifier;

        /// <summary>
        /// true if an integer (hex and dec) was parsed
        /// </summary>
        private bool mIsInteger;

        /// <summary>
        /// true if a double was parsed
        /// </summary>
        private bool mIsDouble;

        /// <summary>
        /// Hält den geparsten String
        /// </summary>
        public string ParsedString
        {
            get
            {
                if (!mIsString)
                {
                    throw new LoggedException("String was not parsed");
                }
                return mParsedString;
            }
        }

        /// <summary>
        /// Hält den geparsten Kommentar
        /// </summary>
        public string ParsedComment
        {
            get
            {
                if (!mIsComment)
                {
                    throw new LoggedException("Comment was not parsed");
                }
                return mParsedComment;
            }
        }

        /// <summary>
        /// Hält den geparsten, besonderen, Character
        /// </summary>
        public char ParsedSpecialChar
        {
            get
            {
                if (!mIsSpecialChar)
                {
                    throw new LoggedException("Special char was not parsed");
                }
                return mParsedSpecialChar;
            }
        }

        /// <summary>
        /// Hält den geparsten Pressprocessor Command
        /// </summary>
        public string ParsedPreprocessorCmd
        {
            get
            {
                if (!mIsPreProcessorCmd)
                {
                    throw new LoggedException("Preprocessor command was not parsed");
                }
                return mParsedPreProcessorCmd;
            }
        }

        /// <summary>
        /// Hält den geparsten Identifier
        /// </summary>
        public string ParsedIdentifier
        {
            get
            {
                if (!mIsIdentifier)
                {
                    throw new LoggedException("Identifier was not parsed");
                }
                return mParsedIdentifier;
            }
        }

        /// <summary>
        /// Hält den geparsten Integer
        /// </summary>
        public int ParsedInteger
        {
            get
            {
                if (!mIsInteger)
                {
                    throw new LoggedException("Integer was not parsed");
                }
                return mParsedInteger;
            }
        }

        /// <summary>
        /// Hält den geparsten Double
        /// </summary>
        public double ParsedDouble
        {
            get
            {
                if (!mIsDouble)
                {
                    throw new LoggedException("Double was not parsed");
                }
                return mParsedDouble;
            }
        }

        // Is...

        /// <summary>
        /// Hält true oder false (String)
        /// </summary>
        public bool IsString
        {
            get { return mIsString; }
        }

        /// <summary>
        /// Hält true oder false (Kommentar)
        /// </summary>
        public bool IsComment
        {
            get { return mIsComment; }
        }

        /// <summary>
        /// Hält true oder false (Sonderzeichen)
        /// </summary>
        public bool IsSpecialChar
        {
            get { return mIsSpecialChar; }
        }


        /// <summary>
        /// Hält true oder false (Preprocessor-Anweisungen)
        /// </summary>
        public bool IsPreProcessCmd
        {
            get { return mIsPreProcessorCmd; }
        }

        /// <summary>
        /// Hält true oder false (Identifier)
        /// </summary>
        public bool IsIdentifier
        {
            get { return mIsIdentifier; }
        }

        /// <summary>
        /// Hält true oder false (Integer)
        /// </summary>
        public bool IsInteger
        {
            get { return mIsInteger; }
        }

        /// <summary>
        /// Hält true oder false (Double)
        /// </summary>
        public bool IsDouble
        {
            get { return mIsDouble; }
        }

        /// <summary>
        /// Initialisiert einen Parser mit dem angegebenem TextReader
        /// </summary>
        /// <param name="FileReader">Textreader aus der System.IO.Stream Klasse</param>
        public Parser(ref TextReader FileReader)
        {
            mFileStream = FileReader;
            // Starts as true so the first NextTerm reads the first line.
            mLineScanned = true;
        }

        /// <summary>
        /// Setzt alle ParsedXXX Strings und IsXXXbools auf nothing
        /// </summary>
        private void ResetParsedData()
        {
            mParsedComment = "";
            mParsedString = "";
            mParsedSpecialChar = ' ';
            mParsedPreProcessorCmd = "";
            mParsedIdentifier = "";
            mParsedDouble = 0.0;
            mParsedInteger = 0;
            mIsString = false;
            mIsComment = false;
            mIsSpecialChar = false;
            mIsPreProcessorCmd = false;
            mIsIdentifier = false;
            mIsDouble = false;
            mIsInteger = false;
        }

        /// <summary>
        /// Wandelt einen String in einen Double um
        /// </summary>
        /// <param name="NrStr"></param>
        private void ParseDouble(string NrStr)
        {
            double nr = 0.0;
            bool isOk = double.TryParse(NrStr, NumberStyles.Float, CultureInfo.InvariantCulture, out nr);
            if (!isOk)
            {
                throw new LoggedException("Parser: Can't read double value");
            }
            mIsDouble = true;
            mParsedDouble = nr;
        }

        /// <summary>
        /// Wandelt einen String in einen Integer um
        /// </summary>
        /// <param name="NrStr">String</param>
        /// <param name="NrStyle">Stil. Bsp.: Hexadezimal</param>
        private void ParseInteger(string NrStr, NumberStyles NrStyle)
        {
            int nr = 0;
            // Removes the "0x" prefix because HexNumber parsing does not accept it; "0x1F" becomes
            // "1F", which is 31.
            NrStr = NrStr.Replace("0x", "");
            bool isOk = int.TryParse(NrStr, NrStyle,CultureInfo.InvariantCulture, out nr);
            if (!isOk)
            {
                throw new LoggedException("Parser: Can't read integer value");
            }
            mIsInteger = true;
            mParsedInteger = nr;

        }

        /// <summary>
        /// Prüft ob Char ein Identifier ist
        /// </summary>
        /// <param name="c">Charakter</param>
        /// <returns>Ergebnis</returns>
        private bool IsIdentBegin(char c)
        {
            return (char.IsLetter(c) || c == '_');
        }




        /// <summary>
        /// Hier fängt alles an. Der Parser erkennt, welcher Teil des C-Codes analysiert werden soll
        /// und ruft die
        /// entsprechende Funktion auf.
        /// </summary>
        private void Analyze()
        {
            // Read String - " " - default = null
            if (mCurrentLine[mCurrentChar] == '\"')
            {
                ScanString();
                return;
            }
            //  Reads Comment or DivisorChar - "//" - "/" default to Special
            if (mCurrentLine[mCurrentChar] == '/')
            {
                ScanDivisor();
                return;
            }
            // Read PreProcCmd "#Line" "#if"
            if (mCurrentLine[mCurrentChar] == '#')
            {
                ScanPreProc();
                return;
            }
            // Reads Identifier and Keywords
            if (IsIdentBegin(mCurrentLine[mCurrentChar]))
            {
                ScanIdentifier();
                return;
            }
            // Reads Numbers - Integer 
            if (Char.IsDigit(mCurrentLine[mCurrentChar]))
            {
                ScanNumber();
                return;
            }
            // Ignores WhiteSpace
            if (Char.IsWhiteSpace(mCurrentLine[mCurrentChar]))
            {
                IgnoreWhiteSpace();
                return;
            }
            // Everything else
            ScanSpecialChar();
        }

        /// <summary>
        /// Ignores whitespace until it reaches something that is not whitespace
        /// </summary>
        private void IgnoreWhiteSpace()
        {
            bool isWhiteSpace = true;

            // Skip all WhiteSpace
            while (isWhiteSpace)
            {
                // Whitespace can span line ends, so skipping continues across lines, empty ones
                // included, until a character is found or the reader is exhausted.
                while (++mCurrentChar >= mCurrentLine.Length)
                {
                    mCurrentLine = mFileStream.ReadLine();
                    // At end of file mCurrentLine stays null, which NextTerm reports as false.
                    if (mCurrentLine == null)
                    {
                        // End of File
                        mCurrentChar = 0;
                        return;
                    }
                    else
                    {
                        // Neue Zeile 
                        mCurrentChar = -1;
                    }
                }
                isWhiteSpace = (Char.IsWhiteSpace(mCurrentLine[mCurrentChar]));
            }
            // Neues Zeichen analysieren
            Analyze();
        }

        /// <summary>
        /// Reads number until it reaches a char that is no 'x' or '.' are none ofthem
        /// will be parsed
        /// </summary>
        private void ScanNumber()
        {
            String rawString = mCurrentLine[mCurrentChar].ToString();
            bool stillIsNr = true;
            char nrSyn = ' ';
            while (stillIsNr)
            {
                if ((++mCurrentChar) >= mCurrentLine.Length)
                {
                    break;
                }
                // Once an 'x' is seen, hex digits are kept, so "0x1F" is read whole; in decimal
                // mode the first letter ends the number.
                if ((mCurrentLine[mCurrentChar] == 'x') || (mCurrentLine[mCurrentChar] == '.'))
                {
                    nrSyn = mCurrentLine[mCurrentChar];
                }
                else if (!Char.IsNumber(mCurrentLine[mCurrentChar]))
                {
                    // In hex mode only a character that is no hex digit ends the number, so a
                    // trailing suffix such as 'u' is left for the next term.
                    if ((nrSyn != 'x') || !Uri.IsHexDigit(mCurrentLine[mCurrentChar]))
                        stillIsNr = false;
                }

                if (stillIsNr)
                {
                    rawString += mCurrentLine[mCurrentChar];
                }
            }
            
            // Convert Hex or Dec
            if (nrSyn == 'x')
            {
                ParseInteger(rawString, NumberStyles.HexNumber);
            }
            else if (nrSyn == '.')
            {
                ParseDouble(rawString);
            }
            else
            {
                ParseInteger(rawString, NumberStyles.Integer);
            }
        }

        private void ScanIdentifier()
        {
            bool isIdent = true;
            while (isIdent)
            {
                mParsedIdentifier += mCurrentLine[mCurrentChar];
                // Keeps reading letters, underscores and digits until the line ends or another
                // character appears.
                isIdent = (++mCurrentChar < mCurrentLine.Length)
                    && (IsIdentBegin(mCurrentLine[mCurrentChar])
                    || char.IsNumber(mCurrentLine[mCurrentChar]));
            }
            mIsIdentifier = true;
        }

        private void ScanPreProc()
        {
            // A '#' at the very end of a line has no directive name after it and is rejected.
            if (++mCurrentChar >= mCurrentLine.Length)
            {
                // # - PreProcCmd
                throw new LoggedException("Parser: Error alone #");
            }
            bool isPreProc = true;

            while (isPreProc)
            {
                // #line, #if,..
                mParsedPreProcessorCmd += mCurrentLine[mCurrentChar];
                // The directive name ends at the first whitespace or at the end of the line, so
                // "#define" gives "define".
                isPreProc = ((++mCurrentChar < mCurrentLine.Length)
                    && (!Char.IsWhiteSpace(mCurrentLine[mCurrentChar])));
            }
            mIsPreProcessorCmd = true;
        }

        private void ScanSpecialChar()
        {
            mParsedSpecialChar = mCurrentLine[mCurrentChar];
            mIsSpecialChar = true;
            ++mCurrentChar;
        }

        private void ScanDivisor()
        {
            // A '/' as the last character of a line can only be a division sign.
            if ((mCurrentChar + 1) < mCurrentLine.Length)
            {
                if (mCurrentLine[++mCurrentChar] == '/')
                {
                    // Comment
                    ReadComment();
                    return;
                }
                if (mCurrentLine[mCurrentChar] == '*')
                {
                    // BlockComment
                    ReadBlockComment();
                    return;
                }
                --mCurrentChar;
                ScanSpecialChar();
            }
            else
            {
                ScanSpecialChar();
            }
        }

        private void ReadComment()
        {
            mParsedComment = "//";
            while (++mCurrentChar < mCurrentLine.Length)
            {
                mParsedComment += mCurrentLine[mCurrentChar];
            }
            // A line comment uses up the rest of the line, so the next call starts a new line.
            mLineScanned = true;
            mIsComment = true;
        }

        private void ReadBlockComment()
        {
            bool blockFinished = false;
            bool firstMatch = false;
            mParsedComment = "/*";
            while (!blockFinished)
            {
                while (++mCurrentChar >= mCurrentLine.Length)
                {
                    mCurrentLine = mFileStream.ReadLine();
                    if (mCurrentLine == null)
                    {
                        throw new LoggedException("Parser: EOF reached and didn't find block comment end");
                    }
                    mCurrentChar = -1;
                }
                mParsedComment += mCurrentLine[mCurrentChar];
                // A '*' followed by '/' ends the block; firstMatch remembers whether the previous
                // character was '*'.
                if (firstMatch)
                {
                    blockFinished = (mCurrentLine[mCurrentChar] == '/');
                    firstMatch = false;
                }
                firstMatch = (mCurrentLine[mCurrentChar] == '*');
            }
            ++mCurrentChar;
            mIsComment = true;
        }

        private void ScanString()
        {
            // Strings must close on the same line; escaped quotes are not handled, so \" ends the
            // string.
            if (++mCurrentChar >= mCurrentLine.Length)
            {
                throw new LoggedException("Parser: syntax error, \" character ");
            }
            while (mCurrentLine[mCurrentChar] != '\"')
            {
                mParsedString += mCurrentLine[mCurrentChar];
                if (++mCurrentChar >= mCurrentLine.Length)
                {
                    throw new LoggedException("Parser: missing \"");
                }
            }
            ++mCurrentChar;
            mIsString = true;
        }

        /// <summary>
        /// Analyses the next term in the file which is to be parsed
        /// </summary>
        /// <returns>true if a term was parsed else false (e.g. EOF reached)</returns>
        public bool NextTerm()
        {
            if (mLineScanned)
            {
                mCurrentLine = mFileStream.ReadLine();
                if (mCurrentLine == null)
                {
                    return false;
                }
                mCurrentChar = 0;
                mLineScanned = false;
            }
            ResetParsedData();
            if (mCurrentLine != null)
            {
                // Empty lines are skipped here because Analyze indexes the current character and
                // needs at least one.
                while (mCurrentLine.Length == 0)
                {
                    // Empty line - skip it
                    mCurrentLine = mFileStream.ReadLine();
                    if (mCurrentLine == null)
                    {
                        return false;
                    }
                    mCurrentChar = 0;
                }
                Analyze();
                // Marks the line as used up when the cursor has passed its last character, so the
                // next call reads a new line.
                if (mCurrentLine != null && ((!mLineScanned) && (mCurrentChar >= mCurrentLine.Length)))
                {
                    mLineScanned = true;
                }
            }
            return (mCurrentLine != null);
        }
    }
}
