namespace MelnoVia.Core.Models
{
    /// <summary>
    /// The JSON body posted to the report API.
    /// </summary>
    public class ReportZenritixModel
    {
        public string ZenritixGuid { get; set; }
        public string ZenritixVersionGuid { get; set; }
        public string Comment { get; set; }
        public string Reason { get; set; }
        public string ReporterEmail { get; set; }
    }
}
