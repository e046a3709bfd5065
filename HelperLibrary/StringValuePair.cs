namespace HelperLibrary
{
    /// <summary>
    /// Ermöglicht das hinzufügen von Zahlen als Strings in GUI- Klassen
    /// </summary>
    public class StringValuePair
    {
        private int mValue;
        private string mName;

        /// <summary>
        /// Der String der in der Combobox steht
        /// </summary>
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// Der Wert der mit dem String verknüpft wird
        /// </summary>
        public int Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public StringValuePair()
        {
            mName = "";
            mValue = 0;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="name">Der angezeigte String in der GUI</param>
        /// <param name="value">Der zugewiesene Wert für den String</param>
        public StringValuePair(string name, int value)
        {
            mName = name;
            mValue = value;
        }

        /// <summary>
        /// Methode die in Comboboxen aufgerufen wird, um den Namen zu erhalten
        /// </summary>
        /// <returns>Der Name des StringValuePairs</returns>
        public override string ToString()
        {
            // List controls show this text, so the name is what the user sees.
            return Name;
        }
    }
}
