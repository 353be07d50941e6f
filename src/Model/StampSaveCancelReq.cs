/*
 * Identifies a stamp or coupon cancellation by order number or by confirmation number.
 */
using System;

namespace CyroTo.Model
{
    public class StampSaveCancelReq
    {
        public String order_no { get; set; }  // 주문번호
        public String conf_no { get; set; }  // 승인번호
    }
}
