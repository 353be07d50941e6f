/*
 * Holds a product's code, its name and an integer price.
 */
using System;

namespace CyroTo.Model
{
    public class Product
    {
        public String code { get; set; }
        public String name { get; set; }
        public int price { get; set; }
    }
}
