/*
 * Extends vCalAddress with the DIR and SENT-BY parameters for vCalendar.
 */
namespace BRIRENEX.vFormats
{
    public class vOrganizer : vCalAddress
    {
        public string DirectoryEntry { get; set; }
        public string SentBy { get; set; }

        public override void Encode(vCalenderVersion version)
        {
            // The base encode runs first, so CN, DELEGATED-FROM and CUTYPE are set along with the
            // two added parameters.
            base.Encode(version);
            Params["DIR"].Value = DirectoryEntry;
            Params["SENT-BY"].Value = SentBy;
        }
        
        public override void Decode(vCalenderVersion version)
        {
            base.Decode(version);
            DirectoryEntry = Params["DIR"].Value;
            SentBy = Params["SENT-BY"].Value;
        }
    }
}
