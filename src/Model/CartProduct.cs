/*
 * Extends Product with a line number, a quantity and a line total.
 */
namespace CyroTo.Model
{
    public class CartProduct : Product
    {
        public int no { get; set; }
        public int count { get; set; }
        public int totalprice { get; set; }
    }
}
