/*
 * Pairs an order number with its list of cart products.
 */
using System;
using System.Collections.Generic;

namespace CyroTo.Model
{
    public class OrderInfo
    {
        public String orderno { get; set; }
        public  IList<CartProduct> cartproducts { get; set; }
    }
}
