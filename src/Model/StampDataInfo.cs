using System;

namespace CyroTo.Model
{
    /// <summary>
    /// Stamp history row. REG_DTIME is built from STP_CONF_NO as yyyy-MM-dd HH:mm:ss rather than
    /// read from the reply.
    /// </summary>
    public class StampDataInfo
    {
        public long IDX { get; set; }
        public String STP_CONF_NO { get; set; }  
        public String ORD_NO { get; set; }  
        public int REQ_STP { get; set; } // 요청 스탬프 
        public String CNCL_YN { get; set; }  // 취소 여부
        public String MEMO { get; set; }  // 메모 
        public String REG_DTIME { get; set; }  // 등록일시
        public String REG_ID { get; set; }  // 등록자 ID 
        public String MOD_DTIME { get; set; }  // 변경일시 [yyyyMMddHHmmss]
        public String MOD_ID { get; set; }  // 변경자 ID 
    }
}
