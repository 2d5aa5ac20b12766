/*
 * Pairs a numeric id with a description; both are set by the constructor and can still be changed
 * afterwards.
 */
namespace AlphaEntryLogViewer
{
    class PackageType
    {
        public int id { get; set; }
        public string desc { get; set; }

        public PackageType(int _id, string _desc)
        {
            this.id = _id;
            this.desc = _desc;
        }
    }
}
