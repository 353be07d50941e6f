/*
 * Groups the brand, branch, POS, order and coupon identifiers as strings for one coupon request.
 */
using System;

namespace CyroTo.Model
{
    public class CouponInfoRequest
    {
        public String brand_id { get; set; }
        public String branch_id { get; set; }
        public String pos_no { get; set; }
        public String order_no { get; set; }
        public String coupon_no { get; set; }
    }
   
}
