namespace AlphaEntryLogViewer
{
    /// <summary>
    /// Pairs an entry's id with its name.
    /// </summary>
    class Entry
    {
        public int id { get; set; }
        public string name { get; set; }

        /// <summary>
        /// Both values are stored as given, with no checks.
        /// </summary>
        public Entry(int _id, string _name)
        {
            this.id = _id;
            this.name = _name;
        }
    }
}
