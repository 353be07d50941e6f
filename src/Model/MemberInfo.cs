/*
 * Holds one member row: serial number, phone, display name and memo.
 */
namespace CyroTo.Model
{
    public class MemberInfo
    {
        public long MbrSn { get; set; }
        public string Cell { get; set; }
        public string Name { get; set; }
        public string Memo { get; set; }
    }
}
