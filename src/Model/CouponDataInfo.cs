using System;

namespace CyroTo.Model
{
    /// <summary>
    /// Coupon row for the member view, where CPN_STAT holds a display label rather than the raw
    /// code. That page fills only CPN_NO, AVAL_TERM_END_DT, CPN_STAT, CPN_NM, GUID_TXT, CONF_NO and
    /// CONF_DTIME.
    /// </summary>
    public class CouponDataInfo
    {
        public String CPN_NO { get; set; }  
        public String AVAL_TERM_STRT_DT { get; set; }  
        public String AVAL_TERM_END_DT { get; set; }  
        public String CPN_STAT { get; set; }  // 쿠폰 상태  [IF:신규발행 UF:사용완료 IC:발행취소]
        public String REG_DTIME { get; set; }  // 등록일시 
        public String MOD_DTIME { get; set; }  // 수정일시 
        public String TRAC_NO { get; set; }  
        public String CPN_USE_YN { get; set; }  // 쿠폰 사용 여부 
        public long CPN_BASE_SN { get; set; }  
        public String CPN_NM { get; set; }  
        public String GUID_TXT { get; set; }  
        public String CPN_TP { get; set; }  // 쿠폰 유형  [0:정액 1:정률]
        public String DSCNT_SCT { get; set; } // 할인 구분  [0:금액 1:퍼센트]
        public decimal DSCNT_AMT { get; set; }  
        public int DDAY { get; set; }  
        public int CPN_TRADE_CNT { get; set; }  
        public String IF_CPN_REG_ID { get; set; }  // 쿠폰 발행 ID 
        public String IF_CPN_MEMO { get; set; }  // 쿠폰 발행 메모 
        public String IC_CPN_REG_ID { get; set; }  // 쿠폰 취소 ID 
        public String IC_CPN_MEMO { get; set; }  // 쿠폰 취소 메모 
        public String CONF_NO { get; set; }  // 승인번호 
        public String CONF_DTIME { get; set; }  // 승인일시
    }
 
}
