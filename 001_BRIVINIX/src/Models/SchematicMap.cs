namespace BRIVINIX.Models
{
    /// <summary>
    /// One item of the schematic map between two plazas, in road order.
    /// </summary>
    public class SchematicMap
    {
        public string Type { get; set; }
        public string Abbre { get; set; }
        public string TollName { get; set; }
        public string KMLocation { get; set; }
        public string Filename { get; set; }
        public string IncidentType { get; set; }
        public string IncidentTypeCode { get; set; }
        public string IncidentBody { get; set; }
    }
}
