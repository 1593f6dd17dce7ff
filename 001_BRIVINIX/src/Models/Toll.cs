namespace BRIVINIX.Models
{
    /// <summary>
    /// A toll plaza as the toll API returns it.
    /// </summary>
    public class Toll
    {
        public string PlazaAbbre { get; set; }
        public string PlazaName { get; set; }
        public string Lat { get; set; }
        public string Long { get; set; }
    }
}
