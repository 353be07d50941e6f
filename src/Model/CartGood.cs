/*
 * Holds one goods line for a stamp or coupon request: code, name, price, count, total.
 */
using System;

namespace CyroTo.Model
{
    public class CartGood 
    {
        public int no { get; set; }
        public String code { get; set; }
        public String name { get; set; }
        public int price { get; set; }
        public int count { get; set; }
        public int totalprice { get; set; }
    }
}
