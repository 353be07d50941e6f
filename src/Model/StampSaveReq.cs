/*
 * Request body for stamp saving and coupon use: brand, branch, POS and order identifiers, the
 * customer's phone, totals as strings, and the goods lines.
 */
using System;
using System.Collections.Generic;

namespace CyroTo.Model
{
    public class StampSaveReq
    {
        public String brand_id { get; set; }
        public String branch_id { get; set; }
        public String pos_no { get; set; }
        public String order_no { get; set; }
        public String conf_no { get; set; }

        /// <summary>
        /// Carries the coupon number when MemberViewPage sends a coupon use.
        /// </summary>
        public String barcode_no { get; set; }


        public String hp { get; set; }
        public String total_product_cnt { get; set; }
        public String total_price { get; set; }
        public IList<CartGood> goods { get; set; } 


    }

    
}
